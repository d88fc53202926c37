/*
 * Checks the multiplayer scene against the PhotonNetwork room list, which the tests can seed and
 * read. The areas covered are joining, choosing a side, room capacity, the status messages for
 * each failure callback, and the result and restart flow. Printed captures console output, so
 * messages and ad displays are checked as text. Some tests seed rooms before loading to force the
 * full or busy paths.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MultiTests : GameTest
{
    const string Status = "UI Root/Status_Panel/";

    [Fact]
    public void BattleRunsFromTheNameToTheResult()
    {
        string shown = Printed(() => Do("load intro", "type \"UI Root/MainMenu_panel/Multi/Name_Input\" Rex",
            "send \"UI Root/MainMenu_panel/Multi/Play_btn\" OnClick", "wait 0.1"));
        // The connecting message must be printed before the joining message.
        Assert.True(shown.IndexOf("\"CONNECTING...\"") < shown.IndexOf("\"JOIN THE BATTLE...\""));
        RoomInfo room = PhotonNetwork.GetRoomList().Single();
        // Joining creates the shared room with one player and a limit of 20.
        Assert.Equal(new[] { 1, 20 }, new[] { room.playerCount, room.maxPlayers });
        Do("wait 2");
        Assert.Null(GameObject.Find("UI Root/Status_Panel"));
        // Once joined, a disconnect message must not show an error code. Before joining, it shows
        // errcode-8 (see the theory below).
        Assert.DoesNotContain("errcode", Printed(() => Do("send MultiManager OnPhotonPlayerDisconnected")));
        Assert.Equal(CData.ROBOT_OWNER.MultiHumanMine, GM.user_rc.owner);
        Assert.Equal(CData.SIDE.Union, GM.user_rc.side);
        Do("wait 12");
        int enemies = Robots(CData.SIDE.Enermy).Length, union = Robots(CData.SIDE.Union).Length;
        // After 12 s there are at least six robots, and each side's label shows its own count.
        Assert.True(enemies + union >= 6);
        Assert.Equal(enemies.ToString(), GM.enermyCnt_lbl.text);
        Assert.Equal(union.ToString(), GM.unionCnt_lbl.text);
        GM.user_rc.SendMessage("removeThis");
        Do("wait 5");
        // With the player's robot removed, the result appears within 5 s and reports its kills.
        Assert.Equal("KILLED 0 BODY(s)", Get<UILabel>("UI Root/Result_panel/RESULT/Label").text);
        Assert.Equal(1f, GM.multiGameResult_panel.alpha);
    }

    [Fact]
    public void PlayerJoinsTheSmallerSide()
    {
        Do("load multi", "wait 0.1");
        for (int i = 0; i < 2; i++)
            PhotonNetwork.Instantiate("Robot/Robot1", new Vector3(30 * i, 0, -100), Quaternion.identity, 0).GetComponent<RobotController>().RCInit(CData.ROBOT_OWNER.MultiCPU, CData.SIDE.Union);
        Do("wait 2");
        Assert.Equal(CData.SIDE.Enermy, GM.user_rc.side);
        // The player goes to the side with fewer robots and spawns near z = 100. Precision 0
        // compares after rounding to whole units.
        Assert.Equal(100f, GM.user_rc.transform.position.z, 0);
    }

    [Fact]
    public void FullRoomSendsThePlayerBack()
    {
        // The shared room is seeded already at its 20-player limit.
        PhotonNetwork.rooms.Add(new RoomInfo { name = CData.MultiRoomName, playerCount = 20, maxPlayers = 20 });
        Do("load multi", "wait 3");
        Assert.Equal("SERVER IS FULL", Get<UILabel>(Status + "Status/Label").text);
        // No robot is created for the player; the Back button returns to the intro.
        Assert.Null(GM.user_rc);
        Do("send \"" + Status + "Back_btn\" OnClick", "wait 0.1");
        Assert.NotNull(Object.FindObjectOfType<IntroManager>());
    }

    [Fact]
    public void JoinFailsWhenTheSharedRoomIsFull()
    {
        // A room with space exists under another name, but the shared one is full. That gives
        // errcode-3 rather than "SERVER IS FULL".
        PhotonNetwork.rooms.Add(new RoomInfo { name = "other", playerCount = 1, maxPlayers = 20 });
        PhotonNetwork.rooms.Add(new RoomInfo { name = CData.MultiRoomName, playerCount = 20, maxPlayers = 20 });
        Do("load multi", "wait 0.1");
        Assert.Equal("Server is busy. Please try again. errcode-3", Get<UILabel>(Status + "Status/Label").text);
        Assert.NotNull(GameObject.Find(Status + "Back_btn"));
    }

    [Theory]
    [InlineData("OnConnectionFail", "Server is busy. Please try again. errcode-1")]
    [InlineData("OnFailedToConnectToPhoton InvalidRegion", "Server is busy. Please try again.(InvalidRegion) errcode-2")]
    [InlineData("OnPhotonCreateRoomFailed", "Server is busy. Please try again. errcode-4")]
    [InlineData("OnCustomAuthenticationFailed", "Server is busy. Please try again. errcode-5")]
    [InlineData("OnPhotonMaxCccuReached", "Max ccu reached out. Please try it later. errcode-6")]
    [InlineData("OnPhotonRandomJoinFailed", "Server is busy. Please try again. errcode-7")]
    [InlineData("OnPhotonPlayerDisconnected", "Server is busy. Please try again. errcode-8")]
    public void FailuresShowTheirMessageAndTheBackButton(string failure, string message)
    {
        Do("load multi");
        // The Back button exists only once a failure has been reported.
        Assert.Null(GameObject.Find(Status + "Back_btn"));
        Do("send MultiManager " + failure);
        Assert.Equal(message, Get<UILabel>(Status + "Status/Label").text);
        Assert.NotNull(GameObject.Find(Status + "Back_btn"));
    }

    [Fact]
    public void RestartRejoinsAndEveryThirdResultShowsAnAd()
    {
        // With a count of 2, this game's result is the third, so it shows the ad.
        CData.playGameCnt = 2;
        Do("load multi", "wait 2.1");
        GM.user_rc.SendMessage("removeThis");
        Assert.Contains("ad shown", Printed(() => Do("wait 5")));
        Do("send \"UI Root/Result_panel/Restart_btn\" OnClick", "wait 2.1");
        // After a restart the room holds one player again, so the first entry did not stay.
        Assert.Equal(1, PhotonNetwork.GetRoomList().Single().playerCount);
        Assert.NotNull(GM.user_rc);
        Assert.Equal(0f, GM.multiGameResult_panel.alpha);
    }
}
