/*
 * Checks a single-player stage from start to finish. The areas covered are sounds, mission title,
 * robot counts and spawn point, player controls and the HUD, the reticle, camera follow,
 * footsteps, effect lifetimes, the kill zone and the pause menu. Most tests use StartStage, which
 * waits until the player's robot stands. The camera test loads the scene directly to watch its
 * opening turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SingleTests : GameTest
{
    const string Hud = "UI Root/User_Panel/";

    [Fact]
    public void StageStartsWithItsMissionHudAndRobots()
    {
        CData.openedStage = CData.SingleStages.Novice;
        Do("load intro", "send IntroSingleRow#1 OnClick", "wait 0.1");
        // The stage music plays on "Camera" 0.1 s after the row is clicked.
        Assert.StartsWith("bgm", Heard("Camera"));
        Assert.Equal(10, GameObject.Find("Sounds").GetComponentsInChildren<AudioSource>().Length);
        Assert.Equal("KILL THEM ALL", Get<UILabel>("UI Root/MissionTitle/Label").text);
        Do("wait 5.1");
        Assert.Equal(1f, Get<UIPanel>("UI Root/User_Panel").alpha);
        // The Novice stage spawns 5 enemies and 6 Union robots, the player's included, with the
        // player at z = -112.
        Assert.Equal(5, Robots(CData.SIDE.Enermy).Length);
        Assert.Equal(6, Robots(CData.SIDE.Union).Length);
        Assert.Equal(CData.ROBOT_OWNER.SingleHuman, GM.user_rc.owner);
        Assert.Equal(-112f, GM.user_rc.transform.position.z);
        Do("wait 1.1");
        // The timer shows minutes:seconds, so 1.1 s reads "0:01".
        Assert.Equal("0:01", Get<UILabel>(Hud + "Top/Timer_Label").text);
    }

    [Fact]
    public void PlayerControlsDriveTheRobot()
    {
        StartStage(CData.SingleStages.Newbie);
        RobotController me = GM.user_rc;
        Do("send \"" + Hud + "Fire_btn\" OnPress true", "wait 0.3");
        // Holding fire plays the machinegun sound on both arm weapons, and releasing stops it at
        // once.
        Assert.Equal("machinegun", Heard(me.left_weapon));
        Assert.Equal("machinegun", Heard(me.right_weapon));
        Do("send \"" + Hud + "Fire_btn\" OnPress false");
        Assert.Null(Heard(me.left_weapon));
        Assert.Null(Heard(me.right_weapon));

        Do("send \"" + Hud + "Missile1_btn\" OnClick", "wait 1");
        // The left missile gauge falls when fired and refills: 0.1 to 0.3 after 1 s, full after
        // about 5.2 s. The right gauge stays full.
        Assert.InRange(GM.uiMissileLeft_sprite.fillAmount, 0.1f, 0.3f);
        Assert.Equal(1f, GM.uiMissileRight_sprite.fillAmount);
        Do("wait 4.2");
        Assert.InRange(GM.uiMissileLeft_sprite.fillAmount, 0.99f, 1.03f);

        Do("type \"" + Hud + "ShootSlider\" 0");
        // Slider 0 tilts the top weapons 20 degrees. Slider 1 gives 340, which is -20 on the 0–360
        // scale.
        Assert.Equal(20f, me.topLeft_weapon.transform.localEulerAngles.x, 2);
        Do("type \"" + Hud + "ShootSlider\" 1");
        Assert.Equal(340f, me.topRight_weapon.transform.localEulerAngles.x, 2);

        Do("send \"" + Hud + "Boost_btn\" OnClick");
        // Boost pushes the robot forward faster than 10 units/s.
        Assert.True(me.rigidbody.velocity.z > 10f);
        Do("wait 1", "axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
        // Turning input for 0.5 s gives 45 degrees, which is about 90 degrees per second.
        Assert.Equal(45f, me.transform.eulerAngles.y, 0);
        Vector3 from = me.transform.position;
        Do("axis Vertical 1", "wait 1", "axis Vertical 0");
        // Forward input for 1 s moves the robot about 8 units.
        Assert.Equal(8f, Vector3.Distance(from, me.transform.position), 0);
    }

    [Fact]
    public void ReticleFollowsWhatTheGunPointsAt()
    {
        StartStage(CData.SingleStages.Newbie);
        RobotController enemy = Robots(CData.SIDE.Enermy)[0];
        // An enemy is moved in front of the player. Within 0.1 s the reticle becomes visible and
        // moves.
        enemy.transform.position = new Vector3(0, 0, -60);
        Transform reticle = GM.user_rc.leftArmUI_tr;
        Vector3 before = reticle.position;
        Do("wait 0.1");
        Assert.Equal(1f, reticle.GetComponent<UISprite>().alpha);
        Assert.NotEqual(before, reticle.position);
    }

    [Fact]
    public void CameraTurnsUntilItFollowsThePlayer()
    {
        CData.openedStage = CData.SingleStages.Newbie;
        Do("load single", "wait 1");
        Transform cam = GameObject.Find("Camera").transform;
        // 1 s after loading, the camera has turned only about 4.2 to 4.3 degrees.
        Assert.InRange(cam.eulerAngles.y, 60 * 0.07f, 62 * 0.07f);
        Do("wait 4.2", "wait 10");
        Vector3 behind = GM.user_rc.transform.position - GM.user_rc.transform.forward * 12.2f + Vector3.up * 4.2f;
        // Later it must sit within 1 unit of a point 12.2 behind the player and 4.2 above.
        Assert.True(Vector3.Distance(cam.position, behind) < 1f);
    }

    [Fact]
    public void WalkingPlaysFootsteps()
    {
        StartStage(CData.SingleStages.Newbie);
        RobotAnimationEvent model = GM.user_rc.GetComponentInChildren<RobotAnimationEvent>();
        Do("wait 1");
        // A standing robot plays no footsteps, and a walking one plays "foot".
        Assert.Null(Heard(model));
        Do("axis Vertical 1", "wait 1");
        Assert.Equal("foot", Heard(model));
    }

    [Fact]
    public void EffectsGoUnderParticlesAndEnd()
    {
        StartStage(CData.SingleStages.Newbie);
        GM.showSFX(CData.ROBOT_COMPONENT.Legs, new Vector3(1, 2, 3), Quaternion.identity);
        // The new effect is the last child under "Particles", and it is gone after 1.6 s.
        Transform effect = GameObject.Find("Particles").GetComponentsInChildren<ParticleLifeController>().Last().transform;
        Assert.Equal("LegsExplosion", effect.name);
        Do("wait 1.6");
        Assert.True(effect == null);
    }

    [Fact]
    public void KillZoneRemovesARobot()
    {
        StartStage(CData.SingleStages.Newbie);
        RobotController enemy = Robots(CData.SIDE.Enermy)[0];
        // A robot at z = -130 is removed within 0.1 s.
        enemy.transform.position = new Vector3(0, 0, -130);
        Do("wait 0.1");
        Assert.True(enemy == null);
    }

    [Fact]
    public void MenuPausesResumesAndLeaves()
    {
        StartStage(CData.SingleStages.Newbie);
        Do("send \"" + Hud + "Menu_btn\" OnClick", "wait 3");
        // The menu pauses the game, shows its panel and blanks the timer.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, GM.menu_panel.alpha);
        Assert.Equal("", Get<UILabel>(Hud + "Top/Timer_Label").text);
        Do("send \"UI Root/Menu_panel/Resume_btn\" OnClick", "wait 1.1");
        Assert.Equal(0f, GM.menu_panel.alpha);
        // After resuming, the timer reads "0:01" after 1.1 s.
        Assert.Equal("0:01", Get<UILabel>(Hud + "Top/Timer_Label").text);
        Do("send \"UI Root/Menu_panel/Restart_btn\" OnClick", "wait 0.1");
        Assert.Equal("", Get<UILabel>(Hud + "Top/Timer_Label").text);
        Do("send GameManager enableMenu", "send \"UI Root/Menu_panel/Main_btn\" OnClick", "wait 0.1");
        // Leaving to the main menu restores normal time before the intro loads.
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<IntroManager>());
        Do("load single", "send GameManager menuExit");
        // menuExit asks the engine to quit.
        Assert.True(Engine.quit);
    }
}
