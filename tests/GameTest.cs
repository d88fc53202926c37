using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The engine stand-in is one world: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from fresh saved progress and drives the game through the example's commands.</summary>
public abstract class GameTest
{
    static GameTest() { Host.Register(); }

    protected GameTest()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Time.timeScale = 1f;
        Engine.quit = false;
        PhotonNetwork.Disconnect();
        PhotonNetwork.rooms.Clear();
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }

    protected static void Do(params string[] commands) { foreach (string c in commands) Program.Command(c); }
    protected static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }
    protected static GameManager GM { get { return GameManager.instance; } }
    protected static RobotController[] Robots(CData.SIDE side) { return UnityEngine.Object.FindObjectsOfType<RobotController>().Where(r => r.side == side).ToArray(); }
    protected static string Heard(string speaker) { return Heard(Get<AudioSource>(speaker)); }
    protected static string Heard(Component speaker)
    {
        AudioSource s = speaker.GetComponent<AudioSource>();
        return s.isPlaying ? s.clip.name : null;
    }

    /// <summary>What the stand-ins print while the action runs.</summary>
    protected static string Printed(Action act)
    {
        TextWriter old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { act(); }
        finally { Console.SetOut(old); }
        return text.ToString();
    }

    /// <summary>The stage opened and chosen, loaded from the intro, until the player's robot stands.</summary>
    protected static void StartStage(CData.SingleStages stage)
    {
        CData.openedStage = stage;
        Do("load intro", "send IntroSingleRow#" + (int)stage + " OnClick", "wait 5.2");
    }
}
