/*
 * Covers falling too far: the game-over path into name entry and the high-score table, a rescue by
 * a stored sunflower, skipping name entry for a score that doesn't rank, and the key chord that
 * wipes the table. FallFrom drops the player from a height and lets 110 frames pass.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FallTests
{
    static void FallFrom(float y, int sunflowers, int score = 0, int best = 0)
    {
        Game.Play();
        // Ten entries of best fill the table, so the score must beat best to rank; a best of zero
        // leaves the table empty.
        for (int i = 0; i < 10 && best > 0; i++) Highscores.Instance.AddHighScore("Best", best);
        Game.State.Score = score;
        Game.State.Sunflowers = sunflowers;
        Game.Player.transform.position = new Vector3(0, y, 0);
        Game.Frames(110);
    }

    static void GameOver(int score, int best = 0)
    {
        FallFrom(1000, 0, score, best);
        Assert.Equal(Master.State.GAMEOVER, Master.Instance.CurrentState);
        // NextGameState moves the game-over screen on to POSTGAME, which freezes time.
        Assert.Null(Game.Do("send GameOver(Clone) NextGameState"));
        Assert.Equal((Master.State.POSTGAME, 0f), (Master.Instance.CurrentState, Time.timeScale));
    }

    [Fact]
    public void GameOverLeadsToASavedNameInTheTable()
    {
        GameOver(1234);
        Assert.Null(Camera.main.GetComponent<CameraFollow>().FollowObject);
        Assert.False(Game.Player.GetComponent<Collider>().enabled);
        Assert.Same(Camera.main.transform, Game.All("GameOver(Clone)")[0].transform.parent);
        Assert.Equal("GameOver", Game.All("MusicManager")[0].GetComponent<AudioSource>().clip.name);
        Assert.Equal(1234, Highscores.Instance.NextHighScore);
        Assert.Equal((true, false), (Game.Shown("EnterNameMenu"), Game.Shown("HighScoreMenu")));
        Game.Frames(1);
        // No saved name exists after Game.Start's DeleteAll, so the field shows Player.
        Assert.Equal("Player", Game.All("NameField")[0].GetComponent<InputField>().text);
        Game.Do("type Alice");
        // SetHighScore saves the entry and the name, and popping the menu then reveals the table.
        Game.Do("send EnterNameMenu SetHighScore");
        Game.Do("send PauseMenu PopMenu");
        Assert.True(Game.Shown("HighScoreMenu"));
        string[] row = new[] { "Number", "Name", "Score" }.Select(n => Game.All("Row(Clone)")[0].transform.Find("Panel/" + n).GetComponent<Text>().text).ToArray();
        Assert.Equal(new[] { "1.", "Alice", "1234" }, row);
        Assert.Equal("Alice", PlayerPrefs.GetString("PlayerName"));
        Game.Do("press Cancel");
        Game.Frames(3);
        Assert.Equal((Master.State.RESTARTGAME, 0, 1f), (Master.Instance.CurrentState, Game.State.Score, Time.timeScale));
    }

    [Fact]
    public void AFallWithASunflowerLeftIsRescued()
    {
        FallFrom(1000, 1);
        Assert.Equal(0, Game.State.Sunflowers);
        Assert.Equal(Master.State.LEVEL1, Master.Instance.CurrentState);
        Assert.True(Game.Player.GetComponent<Rigidbody>().velocity.y > 20);
        // The rescue spends the sunflower and throws the player upward at over 20 instead of
        // ending the game.
        Assert.True(Game.Player.transform.Find("Rescue(Clone)"));
    }

    [Fact]
    public void AScoreNotAboveTheTenthSkipsTheNameEntry()
    {
        // With ten scores of 500 a tie does not rank, so name entry is skipped.
        GameOver(500, 500);
        Assert.Equal((false, true), (Game.Shown("EnterNameMenu"), Game.Shown("HighScoreMenu")));
    }

    [Fact]
    public void HoldingTheWipeKeysForFiveSecondsEmptiesTheTable()
    {
        Game.Play();
        Highscores.Instance.AddHighScore("Best", 500);
        foreach (string key in new[] { "RightShift", "F1", "F12" }) Input.Press(key);
        // After 295 frames the table is still saved; by 305 it is wiped, so the chord must be held
        // about 300 frames.
        Game.Frames(295);
        Assert.True(PlayerPrefs.HasKey("HighScore0"));
        Game.Frames(10);
        Highscores.GetScoreInfo(0, out string name, out int score);
        Assert.Equal(("", 0), (name, score));
    }
}
