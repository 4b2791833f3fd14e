/*
 * Drives the pause menu with the Cancel key: freezing and resuming, backing out of nested menus,
 * and the new-game and exit buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests
{
    static void Cancel()
    {
        Game.Do("press Cancel");
        Game.Frames(1);
        // Releasing makes the next call a fresh press.
        Game.Do("release Cancel");
    }

    [Fact]
    public void PauseFreezesTheGameAndResumesAtTheSavedTimeScale()
    {
        Game.Play();
        // Starting a bounce and a caption gives the pause something in motion to freeze.
        Game.Do("send Sprink(Clone) OnBounce");
        Text_Bonus.Instance.InitBonus("Seeds", 1, 5);
        Time.timeScale = 0.5f;
        Cancel();
        Vector3 place = Game.Player.transform.position;
        float caption = Text_Bonus.Instance.elapsed;
        Game.Frames(30);
        // Paused, time runs at 0, so neither the player nor the caption's timer moves over 30
        // frames.
        Assert.Equal((0f, place, caption), (Time.timeScale, Game.Player.transform.position, Text_Bonus.Instance.elapsed));
        Assert.True(Game.Shown("MainMenu"));
        Assert.Equal("MainMenu", EventSystem.current.currentSelectedGameObject.name);
        Cancel();
        // Resuming restores the 0.5 set before the pause, not 1.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(Game.Shown("MainMenu"));
        Game.Frames(3);
        Assert.NotEqual(place, Game.Player.transform.position);
    }

    [Fact]
    public void CancelBacksOutOneMenuAtATime()
    {
        Game.Play();
        Cancel();
        Assert.Null(Game.Do("send PauseMenu PushMenu HighScoreMenu"));
        Assert.Equal((false, true), (Game.Shown("MainMenu"), Game.Shown("HighScoreMenu")));
        Cancel();
        // The first Cancel returns to the main menu while still paused; only the next one resumes.
        Assert.Equal((true, false, 0f), (Game.Shown("MainMenu"), Game.Shown("HighScoreMenu"), Time.timeScale));
        Cancel();
        Assert.Equal((false, 1f), (Game.Shown("MainMenu"), Time.timeScale));
    }

    [Fact]
    public void NewGameAndExitFromTheMenu()
    {
        Game.Play();
        Game.State.Score = 500;
        GameObject title = GameObject.Find("Title(Clone)");
        GameObject player = Game.Player;
        Game.Do("send Master NewGameClicked");
        Game.Frames(1);
        Assert.Equal((Master.State.RESTARTGAME, 0), (Master.Instance.CurrentState, Game.State.Score));
        Assert.False(title);
        Assert.False(player);
        // The new game destroys the old title and player and builds new ones within a frame.
        Assert.True(GameObject.Find("Title(Clone)") && Game.Player);
        Game.Do("send Master ExitGameClicked");
        Assert.True(Engine.Quitting);
    }
}
