/*
 * Holds game-wide constants and persistent settings in one static class. These are version-derived
 * multiplayer strings, a pool of display names, stage progress, the multiplayer player name, a
 * play counter, and the enums that label robot parts, weapons, owners, damage, missions, sides, UI
 * sounds and clips. The stage, name and counter properties have no backing field. Each get reads
 * PlayerPrefs and each set writes it, so values survive restarts and every reader sees the latest
 * write.
 */
using UnityEngine;

public static class CData
{
    /// <summary>
    /// Static initializers run in textual order, so GameVer must stay above MultiVer and
    /// MultiRoomName. With "v4" they become "RWWv4" and "AWESOMEv4". If GameVer were moved below
    /// them, it would still be null when they are built, and both would lack the suffix.
    /// </summary>
    public static string GameVer = "v4";
    /// <summary>
    /// Changing GameVer changes both derived strings together, so builds with different GameVer
    /// values produce different MultiVer and MultiRoomName values.
    /// </summary>
    public static string MultiVer = "RWW" + GameVer;
    public static string MultiRoomName = "AWESOME" + GameVer;

    /// <summary>
    /// Fixed pool of display-name strings, so an index into it must lie in 0..Length-1. Several
    /// entries are variants of one name in other spellings or scripts. Some contain spaces, slashes
    /// or parentheses, so the entries are not limited to plain ASCII words.
    /// </summary>
    public static string[] MultiCPUName = new string[]{
        "Aadhya",
        "Aarav",
        "Abdallah",
        "Abdel-Rahman",
        "Adam",
        "Agustín",
        "Ahmed",
        "Ai",
        "Aleksandar",
        "Alexander (Александр)",
        "Ali",
        "Althea",
        "Alysha",
        "Amanda",
        "Amar",
        "Amelia",
        "Amir-Ali",
        "An",
        "Ananya",
        "Anastasia (Анастасия)",
        "Andrei",
        "Ane",
        "Anna",
        "Anya",
        "Aria",
        "Aron",
        "Artem (Артём",
        "Artem (Артем)",
        "Artem Артем",
        "Artyom",
        "Ashraqat",
        "Aya",
        "Ayzere (Айзeрe)",
        "Ben",
        "Bence",
        "Beshoi",
        "Bi",
        "Bilal",
        "Bo",
        "Cai",
        "Camila",
        "Charlie",
        "Charlotte",
        "Cheng",
        "Chia-hao",
        "Chiara",
        "Chloe",
        "Cooper",
        "Dalal",
        "Dan",
        "Daniel",
        "David",
        "Davit",
        "De",
        "Deven",
        "Doha",
        "Dong",
        "Dunja",
        "Eden",
        "Elias",
        "Eliška",
        "Elsa",
        "Emilia/Emilija",
        "Emilija",
        "Emily",
        "Emma",
        "Ethan",
        "Fadi",
        "Fajr",
        "Fang",
        "Farah",
        "Farida",
        "Fatemeh",
        "Fatima",
        "Fatin",
        "Fatma",
        "Fatoumata",
        "Feng",
        "Florencia",
        "Francesco",
        "Gabriel",
        "Gabrielle",
        "Gamalat",
        "Gamila",
        "Gang",
        "George",
        "Georgi (Георги)",
        "Georgios (Γεώργιος)",
        "Giorgi გიორგი",
        "Guo",
        "Habib",
        "Habiba",
        "Halim",
        "Hamza",
        "Hana",
        "Hanna",
        "Hanna Анна Ганна",
        "Hasnaa",
        "Hassan",
        "Heikapu",
        "Hina",
        "Hinano",
        "Hiro",
        "Hiroto",
        "Hong",
        "Hosna",
        "Hosniya",
        "Hugo",
        "Hui",
        "Hussein",
        "Ibrahim",
        "Ioane",
        "Irene",
        "Isabella",
        "Ivaana",
        "Jack",
        "Jakub",
        "James",
        "James/Jamie",
        "Jayden",
        "Jian",
        "Jie",
        "Jing",
        "John",
        "John Paul",
        "Jonas",
        "Juan",
        "Kang",
        "Karim",
        "Katrín",
        "Khaled",
        "Kirollos",
        "Laia",
        "Lamija",
        "Lan",
        "Lana",
        "Léa",
        "Lena",
        "Li",
        "Liam",
        "Lian",
        "Liang",
        "Louise",
        "Luca/Luka",
        "Lucas",
        "Lucas/Lukas",
        "Lucía",
        "Luis",
        "Luka",
        "Luke/Luca/Lucas",
        "Madison",
        "Maeva",
        "Maha",
        "Mahmoud",
        "Malak",
        "Malik",
        "Mamadou",
        "Manua",
        "Manuel",
        "Marama",
        "Marc",
        "Mareva",
        "Maria",
        "María",
        "Maria (Μαρία)",
        "María del Carmen",
        "Maria Мария",
        "Mariam",
        "Mariami მარიამი",
        "Mariana",
        "Marie",
        "Marija",
        "Marina",
        "Mark",
        "Markel",
        "Martina",
        "Marwa",
        "Mary",
        "Maryam",
        "Maryam مريم",
        "Matas",
        "Mathéo",
        "Maui",
        "Maxim",
        "Maxim Максим",
        "Mehdi",
        "Mehmet",
        "Mia",
        "Miguel",
        "Mina",
        "Min-joon",
        "Moana",
        "Moea",
        "Moeata",
        "Mohamed",
        "Mohamed محمد",
        "Mohammad",
        "Mohammed",
        "Muhamad",
        "Muhammad",
        "Murad",
        "Mustafa",
        "Na",
        "Nada",
        "Naranbaatar",
        "Nareh (Նարե)",
        "Nathan",
        "Ni",
        "Nikau",
        "Nikola",
        "Ning",
        "No. 1",
        "Noa",
        "Nóa",
        "Noah",
        "Noam",
        "Noel",
        "Nor",
        "Nora/Norah",
        "Odval",
        "Oliver",
        "Olivia",
        "Omar",
        "Peng",
        "Peter",
        "Pierre",
        "Poema",
        "Qian",
        "Qiong",
        "Ramón",
        "Rasmus",
        "Reem",
        "Rimas",
        "Roberts",
        "Rókur",
        "Rowan",
        "Ruby",
        "Sahar",
        "Salma",
        "Santiago",
        "Sara",
        "Sára",
        "Sebastián",
        "Selim",
        "Sem",
        "Seo-yeon",
        "Sevinj",
        "Shahd",
        "Shaimaa",
        "Shan",
        "Shu",
        "Shu-fen",
        "Sofia",
        "Sofía",
        "Sofija",
        "Sofiya",
        "Sofiya (София)",
        "Sofya (София",
        "Somchai",
        "Sophia",
        "Stevenson",
        "Suha",
        "Sumayah",
        "Taha",
        "Tamatoa",
        "Tao",
        "Tapuarii",
        "Tareq",
        "Tarita",
        "Tehei",
        "Teiki",
        "Teiva",
        "Tess",
        "Teura",
        "Teva",
        "Thiago",
        "Tiare",
        "Ting",
        "Titaina",
        "Titaua",
        "Tobias",
        "Vaea",
        "Viktoria (Виктория)",
        "Villiam",
        "Wei",
        "Wen",
        "Widelene",
        "William",
         "Xia",
        "Xian",
        "Ximena",
        "Yan",
        "Yassin",
        "Yerasyl (Ерacыл)",
        "Yong",
        "Youssef",
        "Yuina",
        "Yun",
        "Yusif",
        "Yusuf",
        "Zahra",
        "Zeynep",
        "Zhen",
    };

    #region stage
    /// <summary>
    /// Members are implicit ints from Newbie = 0 up to L = 11 in declaration order. openedStage and
    /// curStage store these ints, so inserting or reordering members would change what
    /// already-saved progress means.
    /// </summary>
    public enum SingleStages
    {
        Newbie,
        Novice,
        Rookie,
        Beginner,
        Skilled,
        Skillful,
        Proficient,
        Experienced,
        Advanced,
        Senior,
        Expert,
        L,
    }
    /// <summary>
    /// Casts the stored int without a range check. A missing key yields 0 (Newbie), and a stored
    /// value above 11 comes back as an enum value that names no member.
    /// </summary>
    public static SingleStages openedStage
    {
        get
        {
            return (SingleStages)PlayerPrefs.GetInt("openedStage", 0);
        }
        set
        {
            // PlayerPrefs holds the write in memory until Unity flushes it on a normal quit or an
            // explicit PlayerPrefs.Save call.
            PlayerPrefs.SetInt("openedStage", (int)value);

        }
    }
    /// <summary>
    /// Uses its own PlayerPrefs key, separate from openedStage, with the same Newbie default and
    /// the same unchecked cast.
    /// </summary>
    public static SingleStages curStage
    {
        get
        {
            return (SingleStages)PlayerPrefs.GetInt("curStage", 0);
        }
        set
        {
            PlayerPrefs.SetInt("curStage", (int)value);

        }
    }
    #endregion


    #region MultiPlayName
    /// <summary>
    /// Returns "Kimchi" until a name has been stored; an assigned value replaces it for all later
    /// reads.
    /// </summary>
    public static string MultiPlayName
    {
        get
        {
            return PlayerPrefs.GetString("MultiPlayName", "Kimchi");
        }
        set
        {
            PlayerPrefs.SetString("MultiPlayName", value);

        }
    }
    #endregion

    #region playGameCnt
    /// <summary>
    /// Integer counter with a default of 0. The setter stores whatever it is given, so
    /// playGameCnt++ performs one PlayerPrefs read followed by one write.
    /// </summary>
    public static int playGameCnt
    {
        get
        {
            return PlayerPrefs.GetInt("playGameCnt", 0);
        }
        set
        {
            PlayerPrefs.SetInt("playGameCnt", value);

        }
    }
    #endregion
    /// <summary>
    /// Members number implicitly from Head = 0 to Legs = 4 in declaration order.
    /// </summary>
    public enum ROBOT_COMPONENT
    {
        Head,
        Body,
        LeftArm,
        RightArm,
        Legs,
    }
    public enum SFX_UI
    {
        play_btn,
        normal_btn,
        error_btn
    }
    public enum ROBOT_OWNER
    {
        SingleCPU,
        SingleHuman,
        MultiHumanMine,
        MultiHumanOther,
        MultiCPU
    }
    /// <summary>
    /// Members name weapon kinds; mounting positions are a separate enum, ROBOT_WEAPON_TYPE.
    /// </summary>
    public enum ROBOT_WEAPON
    {
        Machinegun,
        Minigun,
        Missile
    }
    /// <summary>
    /// These members name positions (Left, Right, TopLeft, TopRight), not weapon kinds.
    /// </summary>
    public enum ROBOT_WEAPON_TYPE
    {
        Left,
        Right,
        TopLeft,
        TopRight
    }
    /// <summary>
    /// None is 0, so a default-initialised ROBOT_DAMAGE_TYPE variable reads as None.
    /// </summary>
    public enum ROBOT_DAMAGE_TYPE
    {
        None,
        ComponentOff,
        Dead
    }



    /// <summary>
    /// single play 미션 종류
    /// </summary>
    public enum SingleMissionType
    {
        KillThemAll,
        TakeArms,
        TakeLegs,
        HeadShot,
    }

    /// <summary>
    /// Union is 0 and Enermy is 1, so a default SIDE value is Union.
    /// </summary>
    public enum SIDE
    {
        Union,
        Enermy
    }

    /// <summary>
    /// Voice-prefixed members come after the others; values run from Arm_off = 0 to VoiceTeamHurt =
    /// 10.
    /// </summary>
    public enum GameClip
    {
        Arm_off,
        Body_off,
        Head_off,
        Legs_off,
        Die,
        Menu,
        Complete,
        VoiceArmLegsOff,
        VoiceHeadshot,
        VoiceEnermyDown,
        VoiceTeamHurt,
    }
}
