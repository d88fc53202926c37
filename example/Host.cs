// The engine's part: the scenes "intro", "single", "multi" and "test", and the prefabs that the
// game loads from Resources. Art and sound are blank placeholders: named clips with a length.
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Only records builders: each scene builder runs when Engine.Load names it, and each prefab
    /// builder is kept for Resources.Load to hand out.
    /// </summary>
    public static void Register()
    {
        Engine.Scene("intro", Intro);
        Engine.Scene("single", () => Battle("single"));
        Engine.Scene("multi", () => Battle("multi"));
        Engine.Scene("test", () => Battle("test"));
        Resources.Register("UI/IntroSingleRow", IntroSingleRow);
        Resources.Register("Robot/Robot1", () => Robot("Robot1", CData.ROBOT_WEAPON.Machinegun));
        Resources.Register("Robot/Robot2", () => Robot("Robot2", CData.ROBOT_WEAPON.Minigun));
        Resources.Register("UI/DamageEffect", DamageEffect);
        Resources.Register("Sound/Speaker", () => new GameObject("Speaker").AddComponent<AudioSource>().gameObject);
        Resources.Register("Particles/Missile", Missile);
        // The foreach variable is fresh on each pass, so each lambda keeps its own name, not the
        // last one.
        foreach (string name in new[] { "ArmExplosion", "LegsExplosion", "RobotExplosion", "FxRocketImpact" })
            Resources.Register("Particles/" + name, () => Effect(name));
        // These two get no ParticleLifeController, unlike the four above, so nothing here gives
        // them a lifetime.
        foreach (string name in new[] { "FxMinigunImpact", "FxMinigunMuzzle" })
            Resources.Register("Particles/" + name, () => new GameObject(name));
    }

    /// <summary>"Type#N": the N-th live object with that component; else a path as GameObject.Find takes it.</summary>
    public static GameObject Target(string name)
    {
        // Example: "RobotController#1" gives the object of the second live RobotController, while
        // a name with no # splits into one element and goes to GameObject.Find.
        string[] p = name.Split('#');
        if (p.Length == 1) return GameObject.Find(name);
        // The type is looked up by full name in the assembly that holds GameManager.
        System.Type type = typeof(GameManager).Assembly.GetType(p[0]);
        // An unknown type name yields an empty array, so every index then returns null.
        Object[] all = type == null ? new Object[0] : Object.FindObjectsOfType(type);
        int n = int.Parse(p[1]);
        // The found type must be a Component for this cast, and an index at or past the count
        // gives null.
        return n < all.Length ? ((Component)all[n]).gameObject : null;
    }

    static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

    /// <summary>The object at this path, made with its missing parents.</summary>
    static GameObject Node(string path)
    {
        // An existing object is returned as is, so calls with the same path share one object.
        GameObject g = GameObject.Find(path);
        if (g != null) return g;
        // Example: for "UI Root/Message/Title" with nothing built, this makes "Title" and recurses
        // on "UI Root/Message", then on "UI Root". There the cut is -1, so the whole path becomes
        // the name and no parent is set.
        int cut = path.LastIndexOf('/');
        g = new GameObject(path.Substring(cut + 1));
        if (cut > 0) g.transform.parent = Node(path.Substring(0, cut)).transform;
        return g;
    }
    /// <summary>
    /// Because Node reuses objects, a second Add on one path puts another component on the same
    /// object, which the sprite-and-button pairs below rely on.
    /// </summary>
    static T Add<T>(string path) where T : Component, new() { return Node(path).AddComponent<T>(); }
    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static UIButton Button(string path, MonoBehaviour target, string method)
    {
        var b = Add<UIButton>(path);
        // The method is looked up by name only when the click runs, so the string must match a
        // method of target exactly.
        b.onClick.Add(new EventDelegate(target, method));
        return b;
    }

    /// <summary>A button with a sprite that shrinks while pressed.</summary>
    static ButtonTouchAnimation PressButton(string path, int width, int height)
    {
        var s = Add<UISprite>(path);
        s.width = width;
        s.height = height;
        return s.gameObject.AddComponent<ButtonTouchAnimation>();
    }

    static void Intro()
    {
        Node("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
        Add<AudioSource>("Main Camera/BGM_Speaker").clip = Clip("intro_bgm", 120f);
        Add<AudioSource>("Main Camera/Button_Speaker");
        var intro = Add<IntroManager>("IntroManager");
        intro.play_clip = Clip("play_btn");
        intro.normal_clip = Clip("normal_btn");
        intro.error_clip = Clip("error_btn");
        intro.singlePanel_gm = Add<UIWidget>("UI Root/MainMenu_panel/Single").gameObject;
        Add<UIGrid>("UI Root/MainMenu_panel/Single/Scroll View/Grid");
        intro.multiPanel_gm = Add<UIWidget>("UI Root/MainMenu_panel/Multi").gameObject;
        // The multi panel starts fully transparent while the single panel keeps the default alpha
        // of 1.
        intro.multiPanel_gm.GetComponent<UIWidget>().alpha = 0f;
        var multi = intro.multiPanel_gm.AddComponent<IntroMultiPanel>();
        multi.name_input = Add<UIInput>("UI Root/MainMenu_panel/Multi/Name_Input");
        Button("UI Root/MainMenu_panel/Multi/Play_btn", multi, "touchPlay");
        // PressButton and Button share this path, so one object carries the sprite, the touch
        // animation and the UIButton.
        PressButton("UI Root/MainMenu_panel/Single_btn", 200, 80);
        Button("UI Root/MainMenu_panel/Single_btn", intro, "touchSinglePlay");
        PressButton("UI Root/MainMenu_panel/Multi_btn", 200, 80);
        Button("UI Root/MainMenu_panel/Multi_btn", intro, "toucheMultiPlay");
        intro.loadingPanel_gm = Node("UI Root/Loading_panel");
        intro.loadingPanel_gm.SetActive(false);

        var message = Add<IntroMessageHandler>("UI Root/Message");
        message.title_lbl = Add<UILabel>("UI Root/Message/Title");
        // Both message buttons call back into the handler itself, and their labels are child
        // objects of the buttons.
        message.btn1 = Button("UI Root/Message/Btn1", message, "touchedBtn1");
        message.btn1_lbl = Add<UILabel>("UI Root/Message/Btn1/Label");
        message.btn2 = Button("UI Root/Message/Btn2", message, "touchedBtn2");
        message.btn2_lbl = Add<UILabel>("UI Root/Message/Btn2/Label");
    }

    static GameObject IntroSingleRow()
    {
        var g = new GameObject("IntroSingleRow");
        var row = g.AddComponent<IntroSingleRow>();
        // Each call makes a separate row whose click calls that row's own play method.
        g.AddComponent<UIButton>().onClick.Add(new EventDelegate(row, "play"));
        row.lock_lbl = Child(g, "Lock").AddComponent<UILabel>();
        row.name_lbl = Child(g, "Name").AddComponent<UILabel>();
        row.rate_slider = Child(g, "Rate").AddComponent<UISlider>();
        return g;
    }

    /// <summary>The arena with its HUD: "single" for the campaign, "multi" for the network battle, "test" for TestGameManager.</summary>
    static void Battle(string kind)
    {
        // Only "single" counts here, so "test" gets gameType Multi and the multi-style HUD, menu
        // and result panel below. It does not get the status panel or MultiManager, which only
        // "multi" adds.
        bool single = kind == "single";
        GameObject camera = Node("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<UserCamera>();
        // The world camera starts at (0, 20, -150), and the kill zone below sits 15 units ahead of
        // it along z.
        camera.transform.position = new Vector3(0, 20, -150);
        var uiCamera = Add<Camera>("UI Root/Camera");
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 400f;
        // These empty containers exist up front so lookups of these paths find them.
        Node("UI Root/Particle_Panel");
        Node("Particles");
        Node("Robots");
        Node("Sounds");

        var gm = Add<GameManager>("GameManager");
        gm.gameObject.AddComponent<ADSetter>();
        gm.gameType = single ? GameManager.GameType.Single : GameManager.GameType.Multi;
        gm.bgm_clips = new[] { Clip("bgm1", 120f), Clip("bgm2", 120f), Clip("bgm3", 120f) };
        gm.legoff_clip = Clip("legs_off");
        gm.headoff_clip = Clip("head_off");
        gm.bodyoff_clip = Clip("body_off");
        gm.armoff_clip = Clip("arm_off");
        gm.die_clip = Clip("die");
        gm.enermyArmLegsOff_clip = Clip("voice_arm_legs_off");
        gm.enermyDown1_clip = Clip("voice_enemy_down1");
        gm.enermyDown2_clip = Clip("voice_enemy_down2");
        gm.headShot_clip = Clip("voice_headshot");
        gm.teamHurt1_clip = Clip("voice_team_hurt1");
        gm.teamHurt2_clip = Clip("voice_team_hurt2");
        gm.menu_clip = Clip("menu");
        // The completion clip lasts 3 s, the background tracks 120 s, and the other clips keep the
        // 1 s default.
        gm.complete_clip = Clip("complete", 3f);

        const string hud = "UI Root/User_Panel/";
        Add<UIPanel>("UI Root/User_Panel").alpha = 0f;
        Add<UISprite>(hud + "Missile1_btn");
        Button(hud + "Missile1_btn", gm, "fireLeftMissile");
        Add<UISprite>(hud + "Missile2_btn");
        Button(hud + "Missile2_btn", gm, "fireRightMissile");
        var slider = Add<UISlider>(hud + "ShootSlider");
        // The value is set before onChange gets its delegate, so this start value of 0.5 fires no
        // fireSliding call.
        slider.value = 0.5f;
        slider.onChange.Add(new EventDelegate(gm, "fireSliding"));
        var fire = PressButton(hud + "Fire_btn", 200, 200);
        fire.pressDownEvt = new EventDelegate(gm, "fire");
        fire.pressUpEvt = new EventDelegate(gm, "fireStop");
        Button(hud + "Boost_btn", gm, "boostOn");
        Button(hud + "Menu_btn", gm, "enableMenu");
        Add<UILabel>(hud + "Combo_Label");
        Add<UILabel>(hud + "Special_Label");
        // Single play gets a timer on top, while the other kinds get an enemy label and a union
        // label.
        foreach (string top in single ? new[] { "Timer_Label" } : new[] { "Enermy_Label", "Union_Label" })
            Add<UILabel>(hud + "Top/" + top);
        foreach (string reticle in new[] { "Reticle_Left", "Reticle_Right", "Reticle_Missile" })
            Add<UISprite>(hud + reticle);
        gm.uiHead_sprite = Add<UISprite>(hud + "Parts/Head");
        gm.uiBody_sprite = Add<UISprite>(hud + "Parts/Body");
        gm.uiLeftArm_sprite = Add<UISprite>(hud + "Parts/LeftArm");
        gm.uiRightArm_sprite = Add<UISprite>(hud + "Parts/RightArm");
        gm.uiLeg_sprite = Add<UISprite>(hud + "Parts/Legs");

        Add<UISprite>("UI Root/MissionTitle").alpha = 0f;
        Add<UILabel>("UI Root/MissionTitle/Label").gameObject.AddComponent<TypewriterEffect>();

        gm.menu_panel = Add<UIPanel>("UI Root/Menu_panel");
        gm.menu_panel.alpha = 0f;
        Button("UI Root/Menu_panel/Resume_btn", gm, "menuResume");
        Button("UI Root/Menu_panel/Main_btn", gm, "menuMain");
        // Restart calls menuRestart in the campaign and menuMultiRestart in the other kinds.
        Button("UI Root/Menu_panel/Restart_btn", gm, single ? "menuRestart" : "menuMultiRestart");
        Button("UI Root/Menu_panel/Exit_btn", gm, "menuExit");

        var result = Add<UIPanel>("UI Root/Result_panel");
        result.alpha = 0f;
        Button("UI Root/Result_panel/Main_btn", gm, "menuMain");
        if (single)
        {
            var panel = result.gameObject.AddComponent<SingleGameResultPanel>();
            panel.complete_sprite = Add<UISprite>("UI Root/Result_panel/Complete");
            panel.failed_sprite = Add<UISprite>("UI Root/Result_panel/Failed");
            panel.nextStage_sprite = Add<UISprite>("UI Root/Result_panel/Next_btn");
            Button("UI Root/Result_panel/Next_btn", panel, "goNextMission");
            foreach (UISprite sprite in new[] { panel.complete_sprite, panel.failed_sprite, panel.nextStage_sprite })
                sprite.gameObject.SetActive(false);
            Button("UI Root/Result_panel/Restart_btn", gm, "menuRestart");
        }
        else
        {
            // The other kinds hand the same panel to GameManager instead of a
            // SingleGameResultPanel.
            gm.multiGameResult_panel = result;
            Add<UILabel>("UI Root/Result_panel/RESULT/Label");
            Button("UI Root/Result_panel/Restart_btn", gm, "menuMultiRestart");
        }

        var killZone = Add<SphereCollider>("KillZone");
        killZone.radius = 10f;
        // With radius 10 at z = -135, the kill zone spans z from -145 to -125.
        killZone.transform.position = new Vector3(0, 0, -135);
        killZone.gameObject.AddComponent<DestroyTouchedAll>();

        if (kind == "multi")
        {
            Add<UIPanel>("UI Root/Status_Panel");
            Add<UILabel>("UI Root/Status_Panel/Status/Label").gameObject.AddComponent<TypewriterEffect>();
            Button("UI Root/Status_Panel/Back_btn", gm, "menuMain");
            Add<MultiManager>("MultiManager");
        }
        if (kind == "test") Add<TestGameManager>("TestGameManager");
    }

    /// <summary>
    /// A robot facing +z: five parts on its Rigidbody, a gun under each arm turned in to cross the
    /// other at gun range, two missile launchers on the body at head height, and a walking model.
    /// </summary>
    static GameObject Robot(string name, CData.ROBOT_WEAPON gun)
    {
        var g = new GameObject(name);
        var body = g.AddComponent<Rigidbody>();
        body.mass = 10f;
        body.drag = 4f;
        var rc = g.AddComponent<RobotController>();
        // The body part is kept so the two missile launchers can hang on it below.
        GameObject torso = Part(g, CData.ROBOT_COMPONENT.Body, 0, 4.5f, 1.5f, 600f);
        Part(g, CData.ROBOT_COMPONENT.Head, 0, 6.8f, 0.8f, 100f);
        // RobotController moves the robot only while legs_gm is active, so a lost legs part stops
        // it walking.
        rc.legs_gm = Part(g, CData.ROBOT_COMPONENT.Legs, 0, 1.5f, 1.5f, 200f);
        // Example: with the arms 2.8 to each side and gunRange 25, atan2(2.8, 25) is about 6.4
        // degrees. gunRange is read here at build time, so a later change does not re-aim the
        // guns.
        float toeIn = Mathf.Atan2(2.8f, rc.gunRange) * Mathf.Rad2Deg;
        // The left gun, at x -2.8, turns +toeIn toward +x, and the right one, at +2.8, turns
        // -toeIn, so their lines cross.
        rc.left_weapon = Weapon(Part(g, CData.ROBOT_COMPONENT.LeftArm, -2.8f, 4.5f, 1.2f, 200f), gun, 0, 0, toeIn);
        rc.right_weapon = Weapon(Part(g, CData.ROBOT_COMPONENT.RightArm, 2.8f, 4.5f, 1.2f, 200f), gun, 0, 0, -toeIn);
        // The launchers sit 2.3 above the body part at 4.5, which gives 6.8, the head's height.
        rc.topLeft_weapon = Weapon(torso, CData.ROBOT_WEAPON.Missile, -0.5f, 2.3f, 0);
        rc.topRight_weapon = Weapon(torso, CData.ROBOT_WEAPON.Missile, 0.5f, 2.3f, 0);
        GameObject model = Child(g, "Model");
        // RCInit finds the Animator through RobotAnimationEvent, so both must sit on this one
        // Model object.
        model.AddComponent<RobotAnimationEvent>();
        model.AddComponent<AudioSource>().clip = Clip("foot", 0.3f);
        var walk = model.AddComponent<Animator>();
        walk.eventName = "makeFootSound";
        walk.eventEvery = 0.8f;
        // The walk animation starts off, and RobotController sets it on only while the robot
        // walks.
        walk.enabled = false;
        return g;
    }

    static GameObject Part(GameObject robot, CData.ROBOT_COMPONENT component, float x, float y, float radius, float health)
    {
        // Each part must be a direct child of the robot, since RobotHitChecker looks for
        // RobotController on its parent.
        GameObject g = Child(robot, component.ToString(), x, y);
        g.AddComponent<SphereCollider>().radius = radius;
        var checker = g.AddComponent<RobotHitChecker>();
        checker.component = component;
        // RobotHitChecker copies health_max into its current health in Awake, so this value counts
        // only if set before the component wakes.
        checker.health_max = health;
        return g;
    }

    static RobotWeapon Weapon(GameObject parent, CData.ROBOT_WEAPON kind, float x, float y, float yaw)
    {
        GameObject g = Child(parent, kind.ToString(), x, y, 0.5f);
        g.transform.localEulerAngles = new Vector3(0, yaw, 0);
        // The clip is named after the weapon kind in lower case: "missile" lasts 1 s and the guns'
        // clips last 10 s.
        g.AddComponent<AudioSource>().clip = Clip(kind.ToString().ToLower(), kind == CData.ROBOT_WEAPON.Missile ? 1f : 10f);
        if (kind != CData.ROBOT_WEAPON.Missile) g.AddComponent<Animator>();
        var weapon = g.AddComponent<RobotWeapon>();
        weapon.weapon = kind;
        return weapon;
    }

    static GameObject Missile()
    {
        var g = new GameObject("Missile");
        g.AddComponent<Rigidbody>();
        var col = g.AddComponent<SphereCollider>();
        col.radius = 0.3f;
        col.isTrigger = true;
        g.AddComponent<MissileWeapon>();
        return g;
    }

    static GameObject Effect(string name)
    {
        var g = new GameObject(name);
        g.AddComponent<ParticleLifeController>().lifeSec = 1.5f;
        return g;
    }

    static GameObject DamageEffect()
    {
        var label = new GameObject("DamageEffect").AddComponent<UILabel>();
        var effect = label.gameObject.AddComponent<DamageEffect>();
        effect.c1 = new Color(1f, 1f, 0.4f);
        effect.c2 = new Color(1f, 0.6f, 0f);
        effect.c3 = new Color(1f, 0.4f, 0.4f);
        effect.c4 = new Color(0.6f, 0f, 0f);
        return label.gameObject;
    }
}
