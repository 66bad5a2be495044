using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test saves progress to a file of its own and starts on a desktop with the pointer up.
/// </summary>
public abstract class SceneTests
{
    protected ArenaScene scene;

    protected SceneTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Input.SetPointer(new Vector3(), false);
    }

    protected static GameManager Game => Singleton<GameManager>.Instance;
    protected static PlayersManager Players => Singleton<PlayersManager>.Instance;
    protected static MenuManager Menu => Singleton<MenuManager>.Instance;
    protected static SettingsManager Settings => Singleton<SettingsManager>.Instance;
    protected static RemoteManager Remote => Singleton<RemoteManager>.Instance;
    protected static ProgressManager Progress => Singleton<ProgressManager>.Instance;
    protected static Spinner Player => Players.currentPlayer.GetComponent<Spinner>();

    /// <summary>
    /// The top at index i of the tops in play; the player is 0 until it breaks.
    /// </summary>
    protected static Spinner Top(int i) => Players.players[i].GetComponent<Spinner>();

    /// <summary>
    /// The example's scene with every AI type drawn from weights, through its first frame: the start.
    /// </summary>
    protected void Start(GameManager.GameMode mode, string weights = "0,100,0,0", int opponents = 2)
    {
        scene = ArenaScene.Build(mode);
        Remote.difficultyPercentages[0] = weights;
        Settings.oponnentCount = opponents;
        scene.Step();
    }

    /// <summary>
    /// A new launch of the game's progress: the saved file is read again.
    /// </summary>
    protected static ProgressManager Launch()
    {
        PlayerPrefs.path = PlayerPrefs.path;
        Engine.NewScene();
        ProgressManager progress = new GameObject("Managers").AddComponent<ProgressManager>();
        Engine.Frame(0.02f);
        return progress;
    }

    /// <summary>
    /// Engine frames alone: no collision is sent.
    /// </summary>
    protected static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Engine.Frame(0.02f);
        }
    }

    protected static string Log(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static void Place(Spinner s, float x, float z)
    {
        s.transform.position = new Vector3(x, 0, z);
        s.rb.velocity = new Vector3();
    }

    protected static void Break(Spinner s) => s.Break(s.spinner.position, 10f, s);
}
