/*
 * Checks how damage reaches robot parts and what follows from it: side checks, part loss, kill
 * counts, sounds, particle effects and HUD feedback. Quiet starts the first stage and strips it
 * down to the player's robot. Spawn then adds robots that stand still until a test re-enables
 * them, and Hit applies damage straight to one part's hit checker with a chosen attacker. Voices
 * and the particle list under "Particles" are read back to see what each hit set off. Time only
 * moves through Do("wait ..."), so each assertion follows the waits before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    static RobotHitChecker Part(RobotController robot, CData.ROBOT_COMPONENT component)
    {
        // First throws if no child hit checker has this component, so fetch a part before it can
        // be lost if it is needed afterwards.
        return robot.GetComponentsInChildren<RobotHitChecker>().First(h => h.component == component);
    }
    static void Hit(RobotController hitter, RobotController robot, CData.ROBOT_COMPONENT component, float damage)
    {
        RobotHitChecker part = Part(robot, component);
        // The hit lands on the part's own position with no rotation. The attacker is passed so
        // that side checks and kill counts are charged to it.
        part.hit(hitter, damage, part.transform.position, Quaternion.identity);
    }
    /// <summary>The stage with the player alone, and robots that stand still where the test puts them.</summary>
    static void Quiet()
    {
        StartStage(CData.SingleStages.Newbie);
        // Every robot except the player's is destroyed, so only robots the test spawns can take
        // part.
        foreach (RobotController r in UnityEngine.Object.FindObjectsOfType<RobotController>())
            if (r != GM.user_rc) UnityEngine.Object.Destroy(r.gameObject);
        foreach (MissileWeapon m in UnityEngine.Object.FindObjectsOfType<MissileWeapon>())
            UnityEngine.Object.Destroy(m.gameObject);
        // Unity's Destroy is deferred, so this wait lets the removals finish before the test
        // places its own robots.
        Do("wait 2.1");
    }
    static RobotController Spawn(CData.SIDE side, float x, float z, float yaw = 0, CData.ROBOT_OWNER owner = CData.ROBOT_OWNER.SingleCPU)
    {
        // The robot is placed on the ground at (x, 0, z), turned by yaw degrees about the vertical
        // axis.
        var g = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Robot/Robot2"), new Vector3(x, 0, z), Quaternion.Euler(0, yaw, 0));
        var robot = g.GetComponent<RobotController>();
        robot.RCInit(owner, side);
        // Init runs first, then the controller is switched off so the robot does not act.
        // LostPartsAreHiddenAndCounted switches it back on to test movement.
        robot.enabled = false;
        return robot;
    }
    /// <summary>
    /// Lists the clip names of every source under "Sounds" that is playing now. Repeats are kept,
    /// so callers use Contains.
    /// </summary>
    static string[] Voices() { return GameObject.Find("Sounds").GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray(); }

    [Fact]
    public void GunsFireAtWhatTheyFace()
    {
        Quiet();
        // The enemy at z = -92 is turned 180 degrees. The test relies on the player's guns already
        // pointing at it without any aiming.
        RobotController me = GM.user_rc, enemy = Spawn(CData.SIDE.Enermy, 0, -92, 180);
        // OnPress true holds the fire button down for 1.05 s of game time.
        Do("send \"UI Root/User_Panel/Fire_btn\" OnPress true", "wait 1.05");
        Assert.Equal("20 COMBO", GM.combo_lbl.text);
        // Distinct folds every damage popup label into one value, so every popup must read "3".
        Assert.Equal(new[] { "3" }, GameObject.Find("UI Root/Particle_Panel").GetComponentsInChildren<UILabel>().Select(l => l.text).Distinct());
        Assert.Equal(Vector3.one, GameObject.Find("UI Root/Particle_Panel/DamageEffect").transform.localScale);
        // Releasing fire and waiting 2.1 s must clear both the combo text and the popup.
        Do("send \"UI Root/User_Panel/Fire_btn\" OnPress false", "wait 2.1");
        Assert.Equal("", GM.combo_lbl.text);
        Assert.Null(GameObject.Find("UI Root/Particle_Panel/DamageEffect"));
    }

    [Fact]
    public void SameSideHitsDoNothing()
    {
        Quiet();
        RobotController friend = Spawn(CData.SIDE.Union, 500, 0);
        // 1000 damage from a robot on the same side must neither hide the head nor count it as
        // destroyed.
        Hit(GM.user_rc, friend, CData.ROBOT_COMPONENT.Head, 1000);
        Assert.True(Part(friend, CData.ROBOT_COMPONENT.Head).gameObject.activeSelf);
        Assert.Equal(0, GM.user_rc.dest_head_cnt);
    }

    [Fact]
    public void LostPartsAreHiddenAndCounted()
    {
        Quiet();
        RobotController me = GM.user_rc, enemy = Spawn(CData.SIDE.Enermy, 500, 0);
        // The head is fetched once here so it can still be checked after it is hidden.
        RobotHitChecker head = Part(enemy, CData.ROBOT_COMPONENT.Head);
        // 60 damage leaves the head in place, and a second 60 (120 in total) removes it. So part
        // damage adds up across hits.
        Hit(me, enemy, CData.ROBOT_COMPONENT.Head, 60);
        Assert.True(head.gameObject.activeSelf);
        Hit(me, enemy, CData.ROBOT_COMPONENT.Head, 60);
        Assert.False(head.gameObject.activeSelf);
        Assert.Contains("voice_headshot", Voices());
        Assert.Contains("head_off", Voices());
        Hit(me, enemy, CData.ROBOT_COMPONENT.LeftArm, 1000);
        Hit(me, enemy, CData.ROBOT_COMPONENT.Legs, 1000);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { me.dest_head_cnt, me.dest_arm_cnt, me.dest_legs_cnt });
        Assert.Contains("voice_arm_legs_off", Voices());
        // Exactly three effects are expected under Particles, in this child order.
        Assert.Equal(new[] { "ArmExplosion", "ArmExplosion", "LegsExplosion" }, GameObject.Find("Particles").GetComponentsInChildren<ParticleLifeController>().Select(p => p.name));

        enemy.left_weapon.switchOn();
        Do("wait 0.5");
        // With the left arm gone, switching its weapon on must produce no sound.
        Assert.Null(Heard(enemy.left_weapon));
        Vector3 stood = enemy.transform.position;
        enemy.enabled = true;
        Do("wait 1");
        // With the legs gone, the robot may move at most 2 units in 1 s after its controller is
        // switched back on.
        Assert.InRange(Vector3.Distance(stood, enemy.transform.position), 0f, 2f);
    }

    [Fact]
    public void LostBodyDestroysTheRobot()
    {
        Quiet();
        RobotController me = GM.user_rc, enemy = Spawn(CData.SIDE.Enermy, 500, 0), friend = Spawn(CData.SIDE.Union, -500, 0);
        Hit(me, enemy, CData.ROBOT_COMPONENT.Body, 1000);
        Assert.Equal(1, GM.user_destroyed_cnt);
        Assert.Contains("die", Voices());
        Assert.Contains(Voices(), v => v.StartsWith("voice_enemy_down"));
        // The enemy is already destroyed but still usable within this frame. Its kill of a friend
        // plays the team voice and does not add to the player's destroyed count.
        Hit(enemy, friend, CData.ROBOT_COMPONENT.Body, 1000);
        Assert.Contains(Voices(), v => v.StartsWith("voice_team_hurt"));
        Assert.Equal(1, GM.user_destroyed_cnt);
        Do("wait 0.02");
        // The wait lets both destroys finish. == null uses Unity's check for destroyed objects.
        Assert.True(enemy == null && friend == null);
        Assert.Equal("RobotExplosion", GameObject.Find("Particles").GetComponentsInChildren<ParticleLifeController>().Last().name);
    }

    [Fact]
    public void HitsOnThePlayerShowOnTheHud()
    {
        Quiet();
        // A second SingleHuman robot is spawned, and the HUD is expected to follow it as the
        // player's robot.
        RobotController me = Spawn(CData.SIDE.Union, 0, 500, 0, CData.ROBOT_OWNER.SingleHuman), enemy = Spawn(CData.SIDE.Enermy, 500, 0), friend = Spawn(CData.SIDE.Union, -500, 0);
        Assert.Equal(Color.green, GM.uiBody_sprite.color);
        // Damage to another robot must not create a popup.
        Hit(enemy, friend, CData.ROBOT_COMPONENT.Body, 10);
        Assert.Null(GameObject.Find("UI Root/Particle_Panel/DamageEffect"));
        Hit(enemy, me, CData.ROBOT_COMPONENT.Body, 300);
        Assert.Equal(new Color(0.5f, 0.5f, 0f), GM.uiBody_sprite.color);
        Assert.Equal("300", Get<UILabel>("UI Root/Particle_Panel/DamageEffect").text);
        Vector3 popup = GameObject.Find("UI Root/Particle_Panel/DamageEffect").transform.localPosition;
        // Screen coordinates are shifted by (640, 400) into the UI's centred space before
        // comparing. The popup may sit up to 50 units to either side, and from 20 below to 40
        // above.
        Vector3 hit = GM.main_camera.WorldToScreenPoint(Part(me, CData.ROBOT_COMPONENT.Body).transform.position) - new Vector3(640, 400, 0);
        Assert.InRange(popup.x - hit.x, -50f, 50f);
        Assert.InRange(popup.y - hit.y, -20f, 40f);
        Hit(enemy, me, CData.ROBOT_COMPONENT.RightArm, 1000);
        // Losing the right arm hides its HUD sprite. Since the player took the damage rather than
        // dealt it, the destroyed count stays 0.
        Assert.Equal(0f, GM.uiRightArm_sprite.alpha);
        Assert.Equal(0, GM.user_destroyed_cnt);
    }

    [Fact]
    public void CpuRobotsFindApproachAndFight()
    {
        Do("load test");
        RobotController union = Robots(CData.SIDE.Union).Single(), enemy = Robots(CData.SIDE.Enermy).Single();
        // The "test" scene holds exactly one robot per side, placed 20 units apart.
        Assert.Equal(20f, Vector3.Distance(union.transform.position, enemy.transform.position));
        Do("wait 20");
        // After 20 s, either robot may be gone or the two together must hold fewer than 10 hit
        // parts. Either outcome shows that damage was dealt.
        Assert.True(union == null || enemy == null || union.GetComponentsInChildren<RobotHitChecker>().Length + enemy.GetComponentsInChildren<RobotHitChecker>().Length < 10);
        // No errors may be logged during the fight.
        Assert.Equal(0, Debug.errorCount);
    }
}
