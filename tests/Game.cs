// Starts the example's scene afresh for a test and runs it as the host does.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static StringWriter errors;

    public static void Start()
    {
        Engine.Reset();
        Master.Instance = null;
        GameState.Instance = null;
        Highscores.Instance = null;
        MusicManager.Instance = null;
        PauseMenu.Instance = null;
        Text_Bonus.Instance = null;
        Text_Perfect.Instance = null;
        PlayerPrefs.DeleteAll();
        Console.SetError(errors = new StringWriter());
        Scene.Build();
    }

    // Runs frames; a script's exception fails the test.
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
        Assert.Equal("", errors.ToString());
    }

    public static string Do(string line)
    {
        return Program.Run(line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries), line);
    }

    // Starts a game and runs until the player has landed on the start platform.
    public static void Play()
    {
        Start();
        Frames(40);
        Assert.Equal(Master.State.LEVEL1, Master.Instance.CurrentState);
    }

    public static GameObject[] All(string name)
    {
        return Engine.objects.Where(o => o.name == name).ToArray();
    }

    public static bool Shown(string name) { return All(name)[0].activeSelf; }
    public static string Text(string name) { return All(name)[0].GetComponent<UnityEngine.UI.Text>().text; }
    public static Animator Animator { get { return Player.GetComponent<Animator>(); } }

    public static GameObject Player { get { return Master.Instance.Player; } }
    public static Bounce Bounce { get { return Player.GetComponent<Bounce>(); } }
    public static GameState State { get { return GameState.Instance; } }
}
