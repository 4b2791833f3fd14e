/*
 * Fills the ten-place table and checks ranking, ties and the cut-off.
 */
using UnityEngine;
using Xunit;

public class HighscoresTests
{
    [Fact]
    public void ScoresRankBestFirstAndTheTenthDropsOff()
    {
        Game.Start();
        Game.Frames(1);
        Highscores table = Highscores.Instance;
        for (int i = 1; i <= 10; i++) table.AddHighScore("P" + i, i * 100);
        table.AddHighScore("Tie", 500);
        table.AddHighScore("Low", 100);

        string name;
        int score;
        Highscores.GetScoreInfo(0, out name, out score);
        Assert.Equal(("P10", 1000), (name, score));
        Highscores.GetScoreInfo(6, out name, out score);
        // The tie ranks below the earlier 500, at index 6, pushing P1 off; the 100 from Low never
        // enters.
        Assert.Equal(("Tie", 500), (name, score));
        Highscores.GetScoreInfo(9, out name, out score);
        Assert.Equal(("P2", 200), (name, score));
        // Ranking needs strictly more than the tenth score, 200.
        Assert.False(table.IsHighScore(200));
        Assert.True(table.IsHighScore(201));
    }
}
