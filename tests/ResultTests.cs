/*
 * Checks how single-player stages end: a win or loss decision, the Complete, Failed and Next
 * elements of the result panel, stage unlocking, and the ad on every third game. Win counters are
 * set by reflection, and robots are ended through the "removeThis" message. A 5 s wait then lets
 * the result appear.
 */
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    const string Result = "UI Root/Result_panel/";

    static void RemoveAll(CData.SIDE side)
    {
        // Sends removeThis to each robot on the side that exists right now.
        foreach (RobotController r in Robots(side)) r.SendMessage("removeThis");
    }

    [Theory]
    [InlineData(CData.SingleStages.Beginner, "dest_legs_cnt", 1)]
    [InlineData(CData.SingleStages.Proficient, "dest_arm_cnt", 2)]
    [InlineData(CData.SingleStages.Senior, "dest_head_cnt", 5)]
    public void PartMissionsAreWonOnTheirCount(CData.SingleStages stage, string counter, int need)
    {
        StartStage(stage);
        // The counter field is found by name. Setting it one below the target must not complete
        // the mission within 5 s.
        typeof(RobotController).GetField(counter).SetValue(GM.user_rc, need - 1);
        Do("wait 5");
        Assert.Null(GameObject.Find(Result + "Complete"));
        // Setting it above the target completes the mission. For Proficient, 1 arm does not
        // complete it and 3 do.
        typeof(RobotController).GetField(counter).SetValue(GM.user_rc, need + 1);
        Do("wait 5");
        Assert.Equal(1f, Get<UIPanel>("UI Root/Result_panel").alpha);
        Assert.NotNull(GameObject.Find(Result + "Complete"));
        // A win opens the stage right after the one played.
        Assert.Equal(stage + 1, CData.openedStage);
    }

    [Fact]
    public void KillingThemAllWinsAndOpensTheNextStage()
    {
        StartStage(CData.SingleStages.Newbie);
        RemoveAll(CData.SIDE.Enermy);
        Do("wait 5");
        Assert.NotNull(GameObject.Find(Result + "Complete"));
        Assert.Null(GameObject.Find(Result + "Failed"));
        Assert.Equal(CData.SingleStages.Novice, CData.openedStage);
        // Next loads the newly opened stage and hides the result panel.
        Do("send \"" + Result + "Next_btn\" OnClick", "wait 0.1");
        Assert.Equal(CData.SingleStages.Novice, CData.curStage);
        Assert.Equal(0f, Get<UIPanel>("UI Root/Result_panel").alpha);
    }

    [Theory]
    [InlineData(CData.SingleStages.Newbie)]
    [InlineData(CData.SingleStages.Beginner)]
    [InlineData(CData.SingleStages.Proficient)]
    [InlineData(CData.SingleStages.Senior)]
    public void LosingThePlayersRobotFails(CData.SingleStages stage)
    {
        StartStage(stage);
        GM.user_rc.SendMessage("removeThis");
        Do("wait 5");
        Assert.NotNull(GameObject.Find(Result + "Failed"));
        Assert.Null(GameObject.Find(Result + "Complete"));
        Assert.Null(GameObject.Find(Result + "Next_btn"));
        // A loss shows neither Next nor Complete and leaves the opened stage unchanged.
        Assert.Equal(stage, CData.openedStage);
    }

    [Fact]
    public void PartMissionFailsWhenEveryEnemyIsGoneFirst()
    {
        StartStage(CData.SingleStages.Beginner);
        // The robots on the enemy side are removed five times, 3.1 s apart, with no legs
        // destroyed. The legs mission must end as failed.
        for (int i = 0; i < 4; i++)
        {
            RemoveAll(CData.SIDE.Enermy);
            Do("wait 3.1");
        }
        RemoveAll(CData.SIDE.Enermy);
        Do("wait 5");
        Assert.NotNull(GameObject.Find(Result + "Failed"));
    }

    [Fact]
    public void ReplayedStageOffersTheNextOneEvenWhenLost()
    {
        CData.openedStage = CData.SingleStages.Rookie;
        // Row 0 is replayed while Rookie is already open.
        Do("load intro", "send IntroSingleRow#0 OnClick", "wait 5.2");
        GM.user_rc.SendMessage("removeThis");
        Do("wait 5");
        Assert.NotNull(GameObject.Find(Result + "Failed"));
        // Next is offered after a loss when the following stage is already opened.
        Assert.NotNull(GameObject.Find(Result + "Next_btn"));
        Assert.Equal(CData.SingleStages.Rookie, CData.openedStage);
    }

    [Fact]
    public void EveryThirdGameShowsAnAd()
    {
        // The count starts at 1. The first game makes it 2 with no ad, and the restarted game
        // makes it 3 and shows the ad.
        CData.playGameCnt = 1;
        StartStage(CData.SingleStages.Newbie);
        GM.user_rc.SendMessage("removeThis");
        Assert.DoesNotContain("ad shown", Printed(() => Do("wait 5")));
        Do("send \"" + Result + "Restart_btn\" OnClick", "wait 5.2");
        Assert.Equal(3, CData.playGameCnt);
        GM.user_rc.SendMessage("removeThis");
        Assert.Contains("ad shown", Printed(() => Do("wait 5")));
        // Once the ad has loaded, a direct showInterstitial displays it immediately.
        Do("wait 0.02");
        Assert.Contains("ad shown", Printed(() => GM.GetComponent<ADSetter>().showInterstitial()));
    }

    [Fact]
    public void AdAskedBeforeItLoadsShowsOnceLoaded()
    {
        Engine.Load("single");
        // A request made before the ad has loaded prints nothing. It is kept and shown when the ad
        // loads, 0.02 s later.
        Assert.DoesNotContain("ad shown", Printed(() => GM.GetComponent<ADSetter>().showInterstitial()));
        Assert.Contains("ad shown", Printed(() => Do("wait 0.02")));
    }
}
