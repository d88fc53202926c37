/*
 * Drives the intro scene through UI events and checks what it shows, which sound the button
 * speaker plays, and which scene loads next. The areas covered are stage rows, tabs, locked and
 * open stages, the multiplayer name check, the message box and pressed buttons. The last test
 * checks that progress values are read from the saved preferences file on each access. Every test
 * starts from an empty temp preferences file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
    /// <summary>
    /// This is the path prefix of the main menu panel, shared by most lookups.
    /// </summary>
    const string Menu = "UI Root/MainMenu_panel/";

    [Fact]
    public void StageListShowsOpenedStagesAndLocksTheRest()
    {
        CData.openedStage = CData.SingleStages.Rookie;
        Do("load intro");
        IntroSingleRow[] rows = UnityEngine.Object.FindObjectsOfType<IntroSingleRow>();
        // There is one row per stage, all under Grid, each at its own height.
        Assert.Equal(11, rows.Length);
        Assert.All(rows, r => Assert.Equal("Grid", r.transform.parent.name));
        Assert.Equal(11, rows.Select(r => r.transform.localPosition.y).Distinct().Count());
        // With Rookie opened, the first two rows show a full rate slider and the third an empty
        // one. The row array is taken to be in stage order.
        Assert.Equal(new[] { 1f, 1f, 0f }, rows.Take(3).Select(r => r.rate_slider.value));
        Assert.Equal("ROOKIE", rows[2].name_lbl.text);
        Assert.True(rows[2].name_lbl.gameObject.activeSelf && !rows[2].lock_lbl.gameObject.activeSelf);
        // Every row after the opened stage shows only its lock label.
        Assert.All(rows.Skip(3), r => Assert.True(r.lock_lbl.gameObject.activeSelf && !r.name_lbl.gameObject.activeSelf && !r.rate_slider.gameObject.activeSelf));
    }

    [Fact]
    public void TabsShowTheChosenPanel()
    {
        Do("load intro", "send \"" + Menu + "Multi_btn\" OnClick");
        Assert.Equal(1f, Get<UIWidget>(Menu + "Multi").alpha);
        Assert.Equal(0f, Get<UIWidget>(Menu + "Single").alpha);
        // Each tab click plays "normal_btn" on the button speaker.
        Assert.Equal("normal_btn", Heard("Main Camera/Button_Speaker"));
        Do("send \"" + Menu + "Single_btn\" OnClick");
        Assert.Equal(0f, Get<UIWidget>(Menu + "Multi").alpha);
        Assert.Equal(1f, Get<UIWidget>(Menu + "Single").alpha);
    }

    [Fact]
    public void ChoosingALockedStageOnlySoundsAnError()
    {
        // Fresh progress opens only the first stage, so row 1 is locked. Clicking it only plays
        // "error_btn": the intro stays and no loading panel appears.
        Do("load intro", "send IntroSingleRow#1 OnClick", "wait 0.1");
        Assert.Equal("error_btn", Heard("Main Camera/Button_Speaker"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<IntroManager>());
        Assert.Null(GameObject.Find("UI Root/Loading_panel"));
    }

    [Fact]
    public void ChoosingAnOpenStageLoadsIt()
    {
        CData.openedStage = CData.SingleStages.Novice;
        Do("load intro", "send IntroSingleRow#1 OnClick");
        // Clicking an opened row sets the current stage at once and shows the loading panel before
        // any wait. The single-player game type is in place after 0.1 s.
        Assert.Equal(CData.SingleStages.Novice, CData.curStage);
        Assert.Equal("play_btn", Heard("Main Camera/Button_Speaker"));
        Assert.NotNull(GameObject.Find("UI Root/Loading_panel"));
        Do("wait 0.1");
        Assert.Equal(GameManager.GameType.Single, GM.gameType);
    }

    [Fact]
    public void MultiplayerNameIsRequiredThenSaved()
    {
        Do("load intro");
        // "Kimchi" is the name shown when nothing has been saved.
        Assert.Equal("Kimchi", Get<UIInput>(Menu + "Multi/Name_Input").value);
        Do("type \"" + Menu + "Multi/Name_Input\" \"\"", "send \"" + Menu + "Multi/Play_btn\" OnClick", "wait 0.1");
        // An empty name puts focus back on the input and plays the error sound instead of loading.
        Assert.True(Get<UIInput>(Menu + "Multi/Name_Input").isSelected);
        Assert.Equal("error_btn", Heard("Main Camera/Button_Speaker"));
        Do("type \"" + Menu + "Multi/Name_Input\" Rex", "send \"" + Menu + "Multi/Play_btn\" OnClick");
        // A non-empty name is stored before the multiplayer scene loads.
        Assert.Equal("Rex", CData.MultiPlayName);
        Assert.Equal("play_btn", Heard("Main Camera/Button_Speaker"));
        Do("wait 0.1");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MultiManager>());
    }

    [Fact]
    public void MessageBoxRunsItsActionAndCloses()
    {
        // init takes a title and a "Class:method" action. Btn1 runs that action, here switching to
        // the Multi tab, and closes the box.
        Do("load intro", "send \"UI Root/Message\" init \"QUIT?\" IntroManager:toucheMultiPlay");
        Assert.Equal("QUIT?", Get<UILabel>("UI Root/Message/Title").text);
        Do("send \"UI Root/Message/Btn1\" OnClick");
        Assert.Equal(1f, Get<UIWidget>(Menu + "Multi").alpha);
        Assert.Null(GameObject.Find("UI Root/Message"));

        // The intro is reloaded so the Multi tab starts hidden again. Btn2 must close the box
        // without running the action.
        Do("load intro", "send \"UI Root/Message\" init \"QUIT?\" IntroManager:toucheMultiPlay", "send \"UI Root/Message/Btn2\" OnClick");
        Assert.Equal(0f, Get<UIWidget>(Menu + "Multi").alpha);
        Assert.Null(GameObject.Find("UI Root/Message"));
    }

    [Fact]
    public void PressedButtonShrinksKeepingItsAspect()
    {
        Do("load intro", "send \"" + Menu + "Single_btn\" OnPress true");
        UISprite sprite = Get<UISprite>(Menu + "Single_btn");
        // Pressing scales 200 x 80 down to 180 x 72, which is 90% on both sides, so the 2.5 aspect
        // ratio is kept.
        Assert.Equal(new[] { 180, 72 }, new[] { sprite.width, sprite.height });
        Do("send \"" + Menu + "Single_btn\" OnPress false");
        Assert.Equal(new[] { 200, 80 }, new[] { sprite.width, sprite.height });
    }

    [Fact]
    public void ProgressIsKeptInTheFile()
    {
        CData.openedStage = CData.SingleStages.Skilled;
        CData.curStage = CData.SingleStages.Novice;
        CData.MultiPlayName = "Rex";
        CData.playGameCnt = 4;
        // The assignments above have already been written to the file.
        string kept = File.ReadAllText(PlayerPrefs.path);
        File.Delete(PlayerPrefs.path);
        // With the file gone, openedStage falls back to Newbie. So values are read from the file
        // on each access, not kept in memory.
        Assert.Equal(CData.SingleStages.Newbie, CData.openedStage);
        File.WriteAllText(PlayerPrefs.path, kept);
        Assert.Equal(CData.SingleStages.Skilled, CData.openedStage);
        Assert.Equal(CData.SingleStages.Novice, CData.curStage);
        Assert.Equal("Rex", CData.MultiPlayName);
        Assert.Equal(4, CData.playGameCnt);
    }
}
