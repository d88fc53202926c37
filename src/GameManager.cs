/*
 * Runs one battle scene and is reached through the static instance property. Awake finds cameras,
 * HUD widgets and scene containers by hierarchy path, loads prefabs from Resources, starts
 * background music and builds a pool of ten AudioSources. In Single mode, Start runs
 * beginSingleStage, which shows the mission title, starts one generateCPU spawner per side, spawns
 * the player's robot and then polls with gameTimer and checkSingleGameOver. The public
 * beginMultiStage instead spawns robots through PhotonNetwork and starts three polling loops. The
 * loops share game_status: setting it to 2 ends them, and every robot count comes from a fresh
 * scan by checkLeftSide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : Photon.MonoBehaviour {

    private GameObject armExplosion_gm;
    private GameObject legsExplosion_gm;
    private GameObject headExplosion_gm;
    private GameObject bodyExplosion_gm;

    /// <summary>
    /// Awake reads this to decide which top-bar labels to look up, and Start reads it to decide
    /// whether to run the single stage; Multi play starts only through beginMultiStage.
    /// </summary>
    public enum GameType
    {
        Single, Multi
    }

    public Transform particles_tr;
    public Camera main_camera;
    public Camera ui_camera;

    private GameObject robot1_prefab;
    private GameObject robot2_prefab;
    private GameObject damageEffect_prefab;

    /// <summary>
    /// Awake reads this value, so a Multi scene needs it set on the component before the scene
    /// loads; otherwise the multiplayer labels are never looked up.
    /// </summary>
    public GameType gameType = GameType.Single;
    public int game_status = 0;     // 0:delay, 1:play, 2:gameover

    /// <summary>
    /// Unity's overloaded == makes this compare equal to null once the player's robot GameObject is
    /// destroyed, and both game-over pollers rely on that.
    /// </summary>
    private GameObject user_gm;
    public RobotController user_rc;

    public Transform robotRoom_tr;
    public Transform particleRoom_tr;
    public Transform particleUIRoom_tr;
    public Transform soundRoom_tr;

    public UILabel combo_lbl;
    public UILabel special_lbl;
    public UILabel time_lbl;
    public UILabel enermyCnt_lbl;
    public UILabel unionCnt_lbl;

    private UserCamera userCamera;
    private UISlider shoot_slider;


    public UISprite uiHead_sprite;
    public UISprite uiBody_sprite;
    public UISprite uiLeftArm_sprite;
    public UISprite uiRightArm_sprite;
    public UISprite uiLeg_sprite;
    public UISprite uiMissileLeft_sprite;
    public UISprite uiMissileRight_sprite;

    /// <summary>
    /// Seconds counted by gameTimer while game_status is 1; WaitForSeconds uses scaled time, so the
    /// count stops while the pause menu sets timeScale to 0.
    /// </summary>
    private int time_sec;

    public UIPanel menu_panel;
    private SingleGameResultPanel singleGameResultPanel;
    public UIPanel multiGameResult_panel;

    public AudioClip legoff_clip;
    public AudioClip headoff_clip;
    public AudioClip bodyoff_clip;
    public AudioClip armoff_clip;

    public AudioClip die_clip;
    public AudioClip enermyArmLegsOff_clip;
    public AudioClip enermyDown1_clip;
    public AudioClip enermyDown2_clip;
    public AudioClip headShot_clip;
    public AudioClip teamHurt1_clip;
    public AudioClip teamHurt2_clip;
    public AudioClip menu_clip;
    public AudioClip complete_clip;
    


    /// <summary>
    /// Awake picks one slot with Random.Range(0, 3), whose integer upper bound is exclusive, so all
    /// three slots must be filled.
    /// </summary>
    public AudioClip[] bgm_clips = new AudioClip[3];

    /// <summary>
    /// Pool of ten scene speakers built in Awake; playSFX borrows the first idle one.
    /// </summary>
    private List<AudioSource> speakers;

    public int user_destroyed_cnt = 0;

    
    /// <summary>
    /// Lazy lookup: the first access searches the scene and caches the result, and a destroyed
    /// cached object compares equal to null, which triggers a new search.
    /// </summary>
    private static GameManager _instance = null;
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }


    /* MULTI GAME */
    private int multi_enermy_cnt = 0;
    /// <summary>
    /// Cached by checkMultiRobotsCnt every 2 seconds; checkMultiAlone reads these cached values
    /// instead of scanning again.
    /// </summary>
    private int multi_union_cnt = 0;


    /* SINGLE GAME */
    private CData.SingleMissionType stageMissionType;

    /// <summary>
    /// single_*_cnt is how many robots a side spawns over the whole stage; single_*_cur_cnt is how
    /// many generateCPU has spawned so far, and equal values mean that side has finished spawning.
    /// </summary>
    private int single_enemy_cnt = 0;
    private int single_enemy_cur_cnt = 0;
    private int single_union_cnt = 0;
    private int single_union_cur_cnt = 0;

    /// <summary>
    /// Number of enemy legs, arms or heads the player must destroy; it stays 0 on KillThemAll
    /// stages, which never read it.
    /// </summary>
    private int need_destroyed_component =0;


    /// <summary>
    /// Every lookup below goes by hierarchy path, so renaming or moving one of these objects makes
    /// GetComponent run on null and throw here.
    /// </summary>
    void Awake()
    {
        main_camera = Camera.main;
        // Forces a 16:10 projection whatever the screen shape.
        main_camera.aspect = 16f / 10f;

        Application.targetFrameRate = 60;

        // Counts scenes played; both result screens show an interstitial when this is a positive
        // multiple of 3, for example on the 3rd, 6th and 9th game.
        CData.playGameCnt++;


        ui_camera = GameObject.Find("UI Root/Camera").GetComponent<Camera>();

        singleGameResultPanel = GameObject.Find("UI Root/Result_panel").GetComponent<SingleGameResultPanel>();

        

        uiMissileLeft_sprite = GameObject.Find("UI Root/User_Panel/Missile1_btn").GetComponent<UISprite>();
        uiMissileRight_sprite = GameObject.Find("UI Root/User_Panel/Missile2_btn").GetComponent<UISprite>();


        shoot_slider = GameObject.Find("UI Root/User_Panel/ShootSlider").GetComponent<UISlider>();
        

        particles_tr = GameObject.Find("Particles").GetComponent<Transform>();

        armExplosion_gm = Resources.Load("Particles/ArmExplosion") as GameObject;
        legsExplosion_gm = Resources.Load("Particles/LegsExplosion") as GameObject;
        headExplosion_gm = Resources.Load("Particles/ArmExplosion") as GameObject;
        bodyExplosion_gm = Resources.Load("Particles/RobotExplosion") as GameObject;
        


        combo_lbl = GameObject.Find("UI Root/User_Panel/Combo_Label").GetComponent<UILabel>();
        special_lbl = GameObject.Find("UI Root/User_Panel/Special_Label").GetComponent<UILabel>();

        particleUIRoom_tr = GameObject.Find("UI Root/Particle_Panel").GetComponent<Transform>();


        userCamera = GameObject.Find("Camera").GetComponent<UserCamera>();


        // Only the labels for the current mode are looked up and the others stay null, so
        // gameTimer needs Single and checkMultiRobotsCnt needs Multi.
        if (gameType == GameType.Single)
        {
            time_lbl = GameObject.Find("UI Root/User_Panel/Top/Timer_Label").GetComponent<UILabel>();
        }
        else if (gameType == GameType.Multi)
        {
            enermyCnt_lbl = GameObject.Find("UI Root/User_Panel/Top/Enermy_Label").GetComponent<UILabel>();
            unionCnt_lbl = GameObject.Find("UI Root/User_Panel/Top/Union_Label").GetComponent<UILabel>();

        }


        robotRoom_tr = GameObject.Find("Robots").GetComponent<Transform>();
        particleRoom_tr = GameObject.Find("Particles").GetComponent<Transform>();
        soundRoom_tr = GameObject.Find("Sounds").GetComponent<Transform>();
        
        robot1_prefab = Resources.Load("Robot/Robot1") as GameObject;
        robot2_prefab = Resources.Load("Robot/Robot2") as GameObject;
        damageEffect_prefab = Resources.Load("UI/DamageEffect") as GameObject;

        


        // The integer overload of Random.Range excludes 3, giving index 0, 1 or 2.
        int bgm_rand = Random.Range(0, 3);
        AudioSource bgm_speaker = GameObject.Find("Camera").GetComponent<AudioSource>();
        bgm_speaker.volume = 0.1f;
        bgm_speaker.clip = bgm_clips[bgm_rand];
        bgm_speaker.Play();




        // Ten speakers caps the number of sound effects that can overlap; further requests in
        // playSFX are dropped.
        GameObject speaker_prefab = Resources.Load("Sound/Speaker") as GameObject;

        speakers = new List<AudioSource>(10);

        for (int i = 0; i < 10; i++)
        {
            GameObject tmp_speaker = Instantiate(speaker_prefab, Vector3.zero, Quaternion.identity) as GameObject;

            tmp_speaker.transform.parent = soundRoom_tr;
            tmp_speaker.name = "Speaker";

            speakers.Add(tmp_speaker.GetComponent<AudioSource>());
        }
    }


	// Use this for initialization
	void Start () {

        // Multi play does not start here; beginMultiStage is public and is not started anywhere in
        // this class.
        if (gameType == GameType.Single)
        {
            StartCoroutine(beginSingleStage());
        }    
	}


    /// <summary>
    /// Waits 1.5 seconds, shows the HUD, then puts the player on the side with fewer robots, with
    /// ties going to Union. For example, 2 Union and 3 Enermy robots give a Union Robot1 at z =
    /// -100, while 3 and 2 give an Enermy Robot2 at z = 100, turned 180 degrees to face the other
    /// side.
    /// </summary>
    public IEnumerator beginMultiStage()
    {
        yield return new WaitForSeconds(1.5f);

        GameObject.Find("UI Root/User_Panel").GetComponent<UIPanel>().alpha = 1f;

        int cnt_enemy = checkLeftSide(CData.SIDE.Enermy);
        int cnt_union = checkLeftSide(CData.SIDE.Union);

        if (cnt_union <= cnt_enemy)
        {
            // PhotonNetwork.Instantiate takes the prefab's Resources path rather than a loaded
            // object, and the last argument is the network group 0.
            user_gm = PhotonNetwork.Instantiate("Robot/Robot1", new Vector3(0, 0, -100), Quaternion.identity, 0);


            user_rc = user_gm.GetComponent<RobotController>();
            user_rc.RCInit(CData.ROBOT_OWNER.MultiHumanMine, CData.SIDE.Union);
        }
        else
        {
            Quaternion qt = Quaternion.identity;
            qt.eulerAngles = new Vector3(0, 180, 0);
            user_gm = PhotonNetwork.Instantiate("Robot/Robot2", new Vector3(0, 0, 100), qt, 0);
            user_rc = user_gm.GetComponent<RobotController>();
            user_rc.RCInit(CData.ROBOT_OWNER.MultiHumanMine, CData.SIDE.Enermy);
        }

        user_gm.transform.parent = robotRoom_tr;

        game_status = 1;

        // These three loops run in parallel. Only checkMultiGameOver stops, when game_status
        // reaches 2; the other two loop forever until the scene unloads.
        StartCoroutine(checkMultiRobotsCnt());
        StartCoroutine(checkMultiAlone());
        StartCoroutine(checkMultiGameOver());

        yield return null;
    }

    /// <summary>
    /// Every 2 seconds it rescans both sides, caches the counts for checkMultiAlone and shows them
    /// with the "n0" format, which adds digit grouping for the current culture and no decimals.
    /// </summary>
    IEnumerator checkMultiRobotsCnt()
    {
        
        while (true)
        {

            multi_enermy_cnt = checkLeftSide(CData.SIDE.Enermy);
            multi_union_cnt = checkLeftSide(CData.SIDE.Union);


            enermyCnt_lbl.text = multi_enermy_cnt.ToString("n0");
            unionCnt_lbl.text = multi_union_cnt.ToString("n0");


            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// Every 2 seconds, while fewer than 6 robots exist in total, it adds one networked CPU robot
    /// to the weaker side, with ties again going to Union. For example, 2 Union and 3 Enermy robots
    /// add a Union bot, and the room fills by one robot per tick up to 6.
    /// </summary>
    IEnumerator checkMultiAlone()
    {
        while (true)
        {

            if ( (multi_union_cnt + multi_enermy_cnt) < 6)
            {
                if (multi_union_cnt <= multi_enermy_cnt)
                {

                    GameObject tmp_gm = PhotonNetwork.Instantiate("Robot/Robot1", new Vector3(0, 0, -100), Quaternion.identity, 0);
                    tmp_gm.transform.parent = robotRoom_tr;
                    RobotController tmp_rc = tmp_gm.GetComponent<RobotController>();
                    tmp_rc.RCInit(CData.ROBOT_OWNER.MultiCPU, CData.SIDE.Union);

                }
                else if (multi_union_cnt > multi_enermy_cnt)
                {

                    Quaternion qt = Quaternion.identity;
                    qt.eulerAngles = new Vector3(0, 180, 0);
                    

                    GameObject tmp_gm = PhotonNetwork.Instantiate("Robot/Robot2", new Vector3(0, 0, 100), qt, 0);
                    tmp_gm.transform.parent = robotRoom_tr;
                    RobotController tmp_rc = tmp_gm.GetComponent<RobotController>();
                    tmp_rc.RCInit(CData.ROBOT_OWNER.MultiCPU, CData.SIDE.Enermy);
                }
            }

            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// Checks every 5 seconds, so the result can appear up to 5 seconds after the player's robot is
    /// destroyed; it calls multiGameOver once and then exits.
    /// </summary>
    IEnumerator checkMultiGameOver()
    {
        while (game_status < 2)
        {

            if (user_gm == null)
            {
                multiGameOver();
                break;
            }


            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// Sets game_status to 2, which ends the multiplayer game-over loop, writes the kill count into
    /// the result label and shows the panel by raising its alpha.
    /// </summary>
    public void multiGameOver()
    {
        if (CData.playGameCnt > 0 &&  CData.playGameCnt % 3 == 0)
        {
            // ADSetter is looked up on the same GameObject as this manager.
            instance.gameObject.GetComponent<ADSetter>().showInterstitial();

        }

        game_status = 2;

        GameObject.Find("UI Root/Result_panel/RESULT/Label").GetComponent<UILabel>().text = "KILLED " + user_destroyed_cnt.ToString("n0") + " BODY(s)";
        multiGameResult_panel.alpha = 1f;

    }

    /// <summary>
    /// The stage in CData.curStage sets the mission type, the number of robots per side and the
    /// title text, and unlisted stages fall back to 10 against 10 KillThemAll. The timeline is:
    /// title hidden for 1 second, title shown with the typewriter restarted, then 2 seconds later
    /// the HUD appears and spawning starts. After 2 more seconds the title hides, the player spawns
    /// and play begins.
    /// </summary>
    IEnumerator beginSingleStage()
    {
        UISprite title_sprite = GameObject.Find("UI Root/MissionTitle").GetComponent<UISprite>();
        UILabel title_lbl = title_sprite.GetComponentInChildren<UILabel>();
        TypewriterEffect te = title_sprite.GetComponentInChildren<TypewriterEffect>();

        string msg = string.Empty;

        switch (CData.curStage)
        {
            case CData.SingleStages.Newbie:
                stageMissionType = CData.SingleMissionType.KillThemAll;
                single_union_cnt = 5;
                single_enemy_cnt = 4;
                msg = "KILL THEM ALL";
                break;

            case CData.SingleStages.Novice:
                stageMissionType = CData.SingleMissionType.KillThemAll;
                single_union_cnt = 12;
                single_enemy_cnt = 12;
                msg = "KILL THEM ALL";
                break;

            case CData.SingleStages.Rookie:
                stageMissionType = CData.SingleMissionType.KillThemAll;
                single_union_cnt = 12;
                single_enemy_cnt = 15;
                msg = "KILL THEM ALL";
                break;

            case CData.SingleStages.Beginner:
                stageMissionType = CData.SingleMissionType.TakeLegs;
                single_union_cnt = 12;
                single_enemy_cnt = 15;
                need_destroyed_component = 1;
                // Produces, for example, "TAKE 1 ENEMY'S LEGS" for Beginner.
                msg = "TAKE " + need_destroyed_component + " ENEMY'S LEGS";
                break;

            case CData.SingleStages.Skilled:
                stageMissionType = CData.SingleMissionType.TakeLegs;
                single_union_cnt = 15;
                single_enemy_cnt = 20;
                need_destroyed_component = 3;
                msg = "TAKE " + need_destroyed_component + " ENEMY'S LEGS";
                break;

            case CData.SingleStages.Skillful:
                stageMissionType = CData.SingleMissionType.KillThemAll;
                single_union_cnt = 10;
                single_enemy_cnt = 15;
                msg = "KILL THEM ALL";
                break;

            case CData.SingleStages.Proficient:
                stageMissionType = CData.SingleMissionType.TakeArms;
                single_union_cnt = 10;
                single_enemy_cnt = 15;
                need_destroyed_component = 2;
                msg = "TAKE " + need_destroyed_component + " ENEMY'S ARMS";
                break;

            case CData.SingleStages.Experienced:

                stageMissionType = CData.SingleMissionType.TakeArms;
                single_union_cnt = 15;
                single_enemy_cnt = 20;
                need_destroyed_component = 4;
                msg = "TAKE " + need_destroyed_component + " ENEMY'S ARMS";
                break;

            case CData.SingleStages.Advanced:

                stageMissionType = CData.SingleMissionType.KillThemAll;
                single_union_cnt = 20;
                single_enemy_cnt = 25;
                msg = "KILL THEM ALL";

                break;

            case CData.SingleStages.Senior:

                stageMissionType = CData.SingleMissionType.HeadShot;
                single_union_cnt = 20;
                single_enemy_cnt = 25;
                need_destroyed_component = 5;
                msg = "TAKE " + need_destroyed_component + " ENEMY'S HEADS";

                break;


            case CData.SingleStages.Expert:

                stageMissionType = CData.SingleMissionType.KillThemAll;
                single_union_cnt = 300;
                single_enemy_cnt = 666;
                msg = "KILL THEM ALL";
                break;


            default:
                stageMissionType = CData.SingleMissionType.KillThemAll;
                single_union_cnt = 10;
                single_enemy_cnt = 10;
                msg = "KILL THEM ALL";
                break;
        }


        title_lbl.text = msg;

        title_sprite.alpha = 0f;

        yield return new WaitForSeconds(1f);

        title_sprite.alpha = 1f;

        te.ResetToBeginning();

        yield return new WaitForSeconds(2f);


        GameObject.Find("UI Root/User_Panel").GetComponent<UIPanel>().alpha = 1f;


        // Both sides start spawning before the player exists; checkSingleGameOver is started only
        // after user_gm is set, so its null check means the player was destroyed rather than not
        // yet spawned.
        StartCoroutine(generateCPU(CData.SIDE.Enermy));

        StartCoroutine(generateCPU(CData.SIDE.Union));


        yield return new WaitForSeconds(2f);

        title_sprite.alpha = 0f;



        // Single play uses a local Instantiate; the player spawns at z = -112, behind the first
        // Union CPU row at z = -80.
        user_gm = Instantiate(robot1_prefab, new Vector3(0, 0, -112), Quaternion.identity) as GameObject;
        user_rc = user_gm.GetComponent<RobotController>();
        user_rc.RCInit(CData.ROBOT_OWNER.SingleHuman, CData.SIDE.Union);
        user_gm.transform.parent = robotRoom_tr;

        game_status = 1;

        StartCoroutine(gameTimer());
        StartCoroutine(checkSingleGameOver());
    }

    /// <summary>
    /// Polls every 5 seconds while game_status is below 2. For KillThemAll, losing the player is a
    /// loss, and a win needs every enemy spawned and none left. For the other missions, &amp;&amp;
    /// binds tighter than ||, so a loss is either the player gone or every enemy spawned and none
    /// left; a win is the player's count of destroyed parts reaching need_destroyed_component. The
    /// loss test runs first, so a pass where both hold ends as a loss. Setting game_status to 2
    /// also ends gameTimer.
    /// </summary>
    IEnumerator checkSingleGameOver()
    {
        while (game_status < 2)
        {

            // Counted on every pass, even for missions that use it only in the loss test.
            int left_cnt = checkLeftSide(CData.SIDE.Enermy);

            switch (stageMissionType)
            {
                case CData.SingleMissionType.KillThemAll:

                    if (user_gm == null)
                    {
                        game_status = 2;
                        singleGameResultPanel.init(false);
                    }
                    else if (single_enemy_cnt == single_enemy_cur_cnt && left_cnt == 0)
                    {
                        game_status = 2;
                        singleGameResultPanel.init(true);
                    }
                    break;

                case CData.SingleMissionType.TakeLegs:

                    if (user_gm == null || single_enemy_cnt == single_enemy_cur_cnt && left_cnt == 0)
                    {
                        game_status = 2;
                        singleGameResultPanel.init(false);
                    }
                    else if (user_rc.dest_legs_cnt >= need_destroyed_component)
                    {
                        game_status = 2;
                        singleGameResultPanel.init(true);
                    }
                    break;

                case CData.SingleMissionType.TakeArms:

                    if (user_gm == null || single_enemy_cnt == single_enemy_cur_cnt && left_cnt == 0)
                    {
                        game_status = 2;
                        singleGameResultPanel.init(false);
                    }
                    else if (user_rc.dest_arm_cnt >= need_destroyed_component)
                    {
                        game_status = 2;
                        singleGameResultPanel.init(true);
                    }
                    break;

                case CData.SingleMissionType.HeadShot:

                    if (user_gm == null || single_enemy_cnt == single_enemy_cur_cnt && left_cnt == 0)
                    {
                        game_status = 2;
                        singleGameResultPanel.init(false);
                    }
                    else if (user_rc.dest_head_cnt >= need_destroyed_component)
                    {
                        game_status = 2;
                        singleGameResultPanel.init(true);
                    }
                    break;
            }

            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// Spawns total_cnt robots for one side while keeping at most max_cnt of that side alive: with
    /// 5 present it waits 3 seconds and checks again, otherwise it spawns one and waits 0.1
    /// seconds. Positions sweep x through -20, -10, 10 and 20, skipping 0, then wrap to -20 on a
    /// new row. Union rows step from z = -80 toward -90 and Enermy rows from 100 toward 110.
    /// Example Union order: (-20,-80), (-10,-80), (10,-80), (20,-80), (-20,-90).
    /// </summary>
    IEnumerator generateCPU(CData.SIDE _side)
    {

        int x = -20;
        int z = -80;
        int gnt_cnt = 0;
        // The initial values are Union's, and the Enermy branch overrides them.
        int total_cnt = single_union_cnt;
        int max_cnt = 5;

        GameObject robot_prefab = robot1_prefab;

        Quaternion qt = Quaternion.identity;


        if (_side == CData.SIDE.Enermy)
        {
            x = -20;
            z = 100;
            gnt_cnt = 0;
            total_cnt = single_enemy_cnt;
            max_cnt = 5;
            robot_prefab = robot2_prefab;
            qt.eulerAngles = new Vector3(0, 180, 0);
        }

        



        while (gnt_cnt < total_cnt)
        {

            // For Union this count also includes the player's robot once it has spawned, so the
            // player takes one of the five live Union places.
            int left_cnt = checkLeftSide(_side);

            if (left_cnt < max_cnt)
            {


                GameObject tmp_gm = Instantiate(robot_prefab, new Vector3(x, 0, z), qt) as GameObject;
                RobotController tmp_rc = tmp_gm.GetComponent<RobotController>();

                tmp_rc.RCInit(CData.ROBOT_OWNER.SingleCPU, _side);


                tmp_gm.transform.parent = robotRoom_tr;

                // The shared *_cur_cnt is updated after each spawn so that checkSingleGameOver can
                // tell when spawning is finished.
                gnt_cnt++;
                if (_side == CData.SIDE.Union)
                {
                    single_union_cur_cnt = gnt_cnt;
                }
                else
                {
                    single_enemy_cur_cnt = gnt_cnt;
                }

                x += 10;
                if (x == 0)
                {
                    x += 10;
                }

                if (x > 20)
                {
                    x = -20;
                    if (_side == CData.SIDE.Union)
                    {
                        z -= 10;
                    }
                    else
                        z += 10;
                }
                yield return new WaitForSeconds(0.1f);
            }
            else
                yield return new WaitForSeconds(3f);
        }
    }

    /// <summary>
    /// Counts every active RobotController whose side matches, player robots included, since
    /// FindObjectsOfType returns only active objects. Each call scans the whole scene, and the
    /// pollers and spawners call it every few seconds.
    /// </summary>
    private int checkLeftSide(CData.SIDE _side)
    {

        int left_cnt = 0;

        
        RobotController[] robots = FindObjectsOfType<RobotController>();


        for( int i = 0; i < robots.Length; i ++)
        {
            if (robots[i].side == _side)
            {
                left_cnt++;
            }
        }

        return left_cnt;
    }

    /// <summary>
    /// The loop condition is checked before each 1-second wait. Example: time_sec 125 shows "2:05",
    /// because minutes are floor(125 / 60) = 2 and seconds 125 % 60 = 5, padded to two digits.
    /// </summary>
    IEnumerator gameTimer()
    {
        while (game_status == 1)
        {
            yield return new WaitForSeconds(1f);

            time_sec++;

            string min = Mathf.FloorToInt(time_sec / 60f).ToString();
            string sec = (time_sec % 60).ToString().PadLeft(2, '0');
            
            time_lbl.text = min + ":" + sec;
        }
    }

    //Particle & Object

    public void showSFX(CData.ROBOT_COMPONENT _component, Vector3 _pos, Quaternion _rot)
    {
        // Picks the explosion prefab for the hit component and parents it under Particles. _pos
        // and _rot are then applied as local values in that parent's space, and a component not
        // listed leaves tmp_gm null, so nothing is spawned.
        GameObject tmp_gm = null;

        switch(_component)
        {
            case CData.ROBOT_COMPONENT.Head :
                tmp_gm = Instantiate(headExplosion_gm, Vector3.zero, Quaternion.identity) as GameObject;
                break;
            case CData.ROBOT_COMPONENT.Body :
                tmp_gm = Instantiate(bodyExplosion_gm, Vector3.zero, Quaternion.identity) as GameObject;
                break;
            case CData.ROBOT_COMPONENT.LeftArm :
                tmp_gm = Instantiate(armExplosion_gm, Vector3.zero, Quaternion.identity) as GameObject;
                break;
            case CData.ROBOT_COMPONENT.RightArm :
                tmp_gm = Instantiate(armExplosion_gm, Vector3.zero, Quaternion.identity) as GameObject;
                break;
            case CData.ROBOT_COMPONENT.Legs :
                tmp_gm = Instantiate(legsExplosion_gm, Vector3.zero, Quaternion.identity) as GameObject;
                break;
        }
        

        if (tmp_gm != null)
        {
            tmp_gm.transform.parent = particles_tr;
            tmp_gm.transform.localPosition = _pos;
            tmp_gm.transform.localRotation = _rot;
        }
        

    }

    /// <summary>
    /// Maps a world point into the UI panel in two steps: the main camera turns it into a screen
    /// point, then the UI camera turns that screen point into a world point. InverseTransformPoint
    /// brings the result into the panel's local space.
    /// </summary>
    public void showDamageEffect(CData.ROBOT_OWNER hitter, string txt, Vector3 pos)
    {
        GameObject tmp_gm = Instantiate(damageEffect_prefab, Vector3.zero, Quaternion.identity) as GameObject;


        tmp_gm.transform.parent = particleUIRoom_tr;
        // Starts at zero scale; DamageEffect.init brings it to full size.
        tmp_gm.transform.localScale = Vector3.zero;
        
        Vector3 icPos = main_camera.WorldToScreenPoint(pos); 
        
        icPos = particleUIRoom_tr.InverseTransformPoint(ui_camera.ScreenToWorldPoint(icPos));

        // Random offsets keep several hits on the same spot from stacking; x moves by -50 to 50
        // and y by -20 to 40.
        icPos.x += Random.Range(-50f, 50f);
        icPos.y += Random.Range(-20f, 40f);

        // Sets z to 0 so the popup lies flat on the panel's plane.
        icPos.z = 0f;
        
        tmp_gm.transform.localPosition = icPos; 


        tmp_gm.GetComponent<DamageEffect>().init(hitter, txt);
    }

    /// <summary>
    /// Updates the HUD sprite for one of the player's parts, with the body sprite as the default. A
    /// health of 0 or below hides the sprite through its alpha; otherwise Color.Lerp, which clamps
    /// t to 0..1, blends red to green. For example, 0.5 gives (0.5, 0.5, 0).
    /// </summary>
    public void refreshUserComponentUI(CData.ROBOT_COMPONENT comp, float health_f)
    {

        UISprite tmp_sprite = uiBody_sprite;

        switch (comp)
        {
            case CData.ROBOT_COMPONENT.Head:
                tmp_sprite = uiHead_sprite;
                break;

            case CData.ROBOT_COMPONENT.Body:
                tmp_sprite = uiBody_sprite;
                break;

            case CData.ROBOT_COMPONENT.LeftArm:
                tmp_sprite = uiLeftArm_sprite;
                break;

            case CData.ROBOT_COMPONENT.RightArm:
                tmp_sprite = uiRightArm_sprite;
                break;

            case CData.ROBOT_COMPONENT.Legs:
                tmp_sprite = uiLeg_sprite;
                break;
        }

        if (health_f <= 0f)
        {
            tmp_sprite.alpha = 0f;
        }
        else
        {
            tmp_sprite.color = Color.Lerp(Color.red, Color.green, health_f);
        }
    }

    /// <summary>
    /// The four fire methods and boostOn use SendMessage with a method name on the robot's
    /// GameObject; the null check makes button presses before the player spawns, or after the
    /// player is destroyed, do nothing.
    /// </summary>
    public void fire()
    {
        if (user_rc != null)
        {
            user_rc.SendMessage("fireLeft");
            user_rc.SendMessage("fireRight");
        }
    }

    public void fireStop()
    {
        if (user_rc != null)
        {

            user_rc.SendMessage("fireLeftStop");
            user_rc.SendMessage("fireRightStop");
        }
    }

    public void fireLeftMissile()
    {
        if (user_rc != null)
        {
            user_rc.SendMessage("fireLeftMissile");
        }
    }


    public void fireRightMissile()
    {
        if (user_rc != null)
        {
            user_rc.SendMessage("fireRightMissile");
        }
    }

    /// <summary>
    /// Takes the first idle pooled speaker and silently drops the sound when all ten are playing.
    /// The voice cases choose between two clips 50/50, because Random.Range(0, 2) returns 0 or 1.
    /// </summary>
    public void playSFX(CData.GameClip gameClip, Vector3 pos, float vol)
    {
        AudioSource speaker = null;

        for(int i = 0; i < speakers.Count; i ++)
        {
            if (speakers[i].isPlaying == false)
            {
                speaker = speakers[i];
                break;
            }
        }

        if (speaker == null)
        {
            return;
        }
        
        
        switch(gameClip)
        {
            case CData.GameClip.Arm_off:
                speaker.clip = armoff_clip;
                break;

            case CData.GameClip.Body_off:
                speaker.clip = bodyoff_clip;
                break;

            case CData.GameClip.Head_off:
                speaker.clip = headoff_clip;
                break;

            case CData.GameClip.Legs_off:
                speaker.clip = legoff_clip;
                break;

            case CData.GameClip.Die:
                speaker.clip = die_clip;
                break;

            case CData.GameClip.Menu:
                speaker.clip = menu_clip;
                break;

            case CData.GameClip.Complete:
                speaker.clip = complete_clip;
                break;

            case CData.GameClip.VoiceArmLegsOff:
                speaker.clip = enermyArmLegsOff_clip;
                break;

            case CData.GameClip.VoiceEnermyDown:
                
                if(Random.Range(0, 2) == 0)
                    speaker.clip = enermyDown1_clip;
                else
                    speaker.clip = enermyDown2_clip;

                break;

            case CData.GameClip.VoiceHeadshot:
                speaker.clip = headShot_clip;
                break;

            case CData.GameClip.VoiceTeamHurt:

                if (Random.Range(0, 2) == 0)
                    speaker.clip = teamHurt1_clip;
                else
                    speaker.clip = teamHurt2_clip;

                break;

        }

        // Moves the speaker to pos, so the sound plays from that point in the scene.
        speaker.gameObject.transform.position = pos;
        speaker.volume = vol;
        speaker.Play();

        StartCoroutine(keepDown(speaker));
    }

    /// <summary>
    /// Clears the clip after it has played. WaitForSeconds uses scaled time, so while the game is
    /// paused the clip stays assigned.
    /// </summary>
    IEnumerator keepDown(AudioSource speaker)
    {
        yield return new WaitForSeconds(speaker.clip.length);
        speaker.clip = null;


    }

    public void fireSliding()
    {
        if (user_rc != null)
        {
            // Passes the current slider value to topBow.
            user_rc.topBow(shoot_slider.value);
        }

    }

    public void boostOn()
    {
        if (user_rc != null)
        {
            user_rc.SendMessage("boostOn");
        }
    }

    /// <summary>
    /// timeScale 0 stalls every scaled-time wait in this class, so spawning, polling and the timer
    /// all freeze until menuResume.
    /// </summary>
    public void enableMenu()
    {
        Time.timeScale = 0f;
        menu_panel.alpha = 1f;
    }

    public void menuResume()
    {
        Time.timeScale = 1f;
        menu_panel.alpha = 0f;
    }

    public void menuExit()
    {
        Application.Quit();
    }

    public void menuMain()
    {
        // timeScale is global and survives a scene load, so it is reset to 1 before loading;
        // otherwise the new scene would start frozen.
        Time.timeScale = 1f;
        Application.LoadLevel("intro");
    }

    public void menuRestart()
    {
        Time.timeScale = 1f;
        Application.LoadLevel("single");
    }

    public void menuMultiRestart()
    {
        Time.timeScale = 1f;
        Application.LoadLevel("multi");
    }
}
