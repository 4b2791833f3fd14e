/*
 * Runs the closing cutscene from the last level's trigger to the restart, and checks that a
 * restart keeps the raised difficulty. The first test steps through CUTSCENE5, RESTARTGAME and
 * LEVEL1, checking what each tears down or rebuilds and that the score carries across.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndingTests
{
    [Fact]
    public void TheEndingFallsBackToTheStartKeepingTheScore()
    {
        Game.Play();
        Game.Do("goto SetScene4");
        Game.Frames(30);
        Game.State.Score = 777;
        Game.Do("press Jump");
        Game.Frames(1);
        Game.Do("send Sprink(Clone) OnBigBounce");
        GameObject player = Game.Player;
        // The cutscene starts at a frame that is not fixed after the big bounce, so this waits up
        // to 200 frames for it.
        for (int i = 0; i < 200 && Master.Instance.CurrentState != Master.State.CUTSCENE5; i++) Game.Frames(1);
        Assert.Equal(Master.State.CUTSCENE5, Master.Instance.CurrentState);
        Assert.Equal(true, player.GetComponent<Animator>().parameters["Exclaim"]);
        Assert.Empty(Game.All("BigCloud(Clone)").Concat(Game.All("RobinDialog(Clone)")).Concat(Game.All("EndGameCollider(Clone)")));
        Assert.DoesNotContain(Game.All("Level1(Clone)").Concat(Game.All("Level2(Clone)")).Concat(Game.All("Level3(Clone)")), l => l.activeSelf);
        Assert.Same(Camera.main.transform, Game.All("Scene5(Clone)")[0].transform.parent);
        Assert.Equal("End", Game.All("MusicManager")[0].components.OfType<AudioSource>().Last().clip.name);
        Assert.Equal((false, true), (player.GetComponent<Bounce>().enabled, player.GetComponent<Fall>().enabled));

        Vector3 start = player.transform.position;
        Game.Frames(1499);
        // Halfway through the descent the player is midway between where the cutscene found it and
        // (0, 2, 0).
        Vector3 half = Vector3.Lerp(start, new Vector3(0, 2, 0), 0.5f);
        Assert.Equal(half.y, player.transform.position.y, 0);
        Assert.Equal(80, player.transform.localEulerAngles.z, 0);
        Assert.Equal(player.transform.position.y + 1, Camera.main.transform.position.y, 3);
        TerrainColor seasons = Game.All("Terrain(Clone)")[0].GetComponent<TerrainColor>();
        // The terrain tint follows the height: ColorScale times Winter blended toward Fall by (y +
        // 1)/950; only red and blue are compared, within 0.01 in sum.
        Color expected = seasons.ColorScale * Color.Lerp(seasons.Winter, seasons.Fall, (player.transform.position.y + 1) / 950);
        Color actual = seasons.GetComponent<Terrain>().materialTemplate.color;
        Assert.Equal((expected.r, expected.b), (actual.r, actual.b), (a, b) => Mathf.Abs(a.Item1 - b.Item1) + Mathf.Abs(a.Item2 - b.Item2) < 0.01f);
        Game.Do("send Scene5(Clone) FadeTrigger");
        Assert.Equal("FadeToWhite", Game.All("Fader")[0].GetComponent<Animator>().state);

        Game.Frames(1510);
        // The restart keeps the score of 777 but clears the seed count.
        Assert.Equal((Master.State.RESTARTGAME, 777, 0), (Master.Instance.CurrentState, Game.State.Score, Game.State.Seeds));
        Assert.False(player);
        // The three big clouds removed when the cutscene began are built again.
        Assert.Equal(3, Game.All("BigCloud(Clone)").Length);
        Game.Frames(40);
        Assert.Equal(Master.State.LEVEL1, Master.Instance.CurrentState);
    }

    [Fact]
    public void TheRestartBuildsWithTheRaisedDifficulty()
    {
        Game.Play();
        Game.State.Difficulty = 0.5f;
        Master.Instance.SetState(Master.State.RESTARTGAME);
        Game.Frames(40);
        Assert.Equal((Master.State.LEVEL1, 0.5f), (Master.Instance.CurrentState, Game.State.Difficulty));
        float[] ys = Game.All("Cloud(Clone)").Where(c => c.activeInHierarchy).Select(c => c.transform.position.y).OrderBy(y => y).ToArray();
        float[] gaps = ys.Skip(1).Select((y, i) => y - ys[i]).ToArray();
        Assert.All(gaps, g => Assert.InRange(g, 1.62f, 3.38f));
        // Raised difficulty spreads the gaps: at least one exceeds the even 2.25 spacing of a
        // first build.
        Assert.Contains(gaps, g => g > 2.3f);
    }
}
