/*
 * Finishes levels: the bonus captions and score a finish pays, the skip keys that move the player
 * up a level, and the timing of the caption's fade. Level changes are asserted after frames that
 * let Master switch state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FinishTests
{
    // Leaves only the seeds on the clouds, so nothing else scores on the way.
    static void OnlySeeds()
    {
        foreach (string tag in new[] { "Points", "Petal" }) foreach (GameObject free in GameObject.FindGameObjectsWithTag(tag)) Object.Destroy(free);
        Game.Frames(1);
    }

    /// <summary>
    /// Presses RightShift with F8 and then F5, a frame apart, and clears held input so it does not
    /// carry into later frames.
    /// </summary>
    static void Skip()
    {
        Game.Do("press RightShift");
        Game.Do("press F8");
        Game.Frames(1);
        Game.Do("press F5");
        Game.Frames(1);
        Input.Clear();
    }

    [Fact]
    public void FinishingLevelOneWithEverySeedPaysThePerfectBonus()
    {
        Game.Play();
        Game.Do("set Sprink(Clone) MaxFallDistance 5000");
        OnlySeeds();
        for (int i = 0; i < 5; i++)
        {
            Game.Do("goto Seed");
            Game.Frames(2);
        }
        Assert.Equal((5, 500), (Game.State.Seeds, Game.State.Score));
        Game.Do("goto SetScene2");
        Game.Frames(2);
        Assert.Equal(Master.State.LEVEL2, Master.Instance.CurrentState);
        // 500 from the seeds, 10000 for collecting all five and 250 for each seed: 11750.
        Assert.Equal(500 + 10000 + 5 * 250, Game.State.Score);
        // Seeds reset for the next level and difficulty rises to 0.111; LEVEL4 reaches 0.333.
        Assert.Equal((0, 0.111f), (Game.State.Seeds, Game.State.Difficulty));
        Assert.Equal(new[] { false, true }, new[] { Game.All("Level1(Clone)")[0].activeSelf, Game.All("Level2(Clone)")[0].activeSelf });
        Assert.True(GameObject.Find("Scene2(Clone)"));
        Assert.Equal(("Seeds: 05 / 05 = +1250", "+10000 Perfect Bonus!"), (Game.Text("Bonus"), Game.Text("Perfect")));
    }

    [Fact]
    public void ALevelFinishedEmptyScoresNothingAndTheSkipKeysClimb()
    {
        Game.Play();
        OnlySeeds();
        foreach (GameObject seed in GameObject.FindGameObjectsWithTag("Seed")) Object.Destroy(seed);
        Game.Player.transform.position = new Vector3(0, -1, 0);
        Skip();
        // From below level one the chord does not lift the player.
        Assert.True(Game.Player.transform.position.y < -1);
        Game.Player.transform.position = new Vector3(0, 150, 0);
        Skip();
        // From 150 the player is set 1 above Level2's start at 200, and after settling stands at
        // 200.
        Assert.Equal(201, Game.Player.transform.position.y);
        Game.Frames(40);
        Assert.Equal((Master.State.LEVEL2, 0), (Master.Instance.CurrentState, Game.State.Score));
        Assert.Equal(200, Game.Player.transform.position.y);
        // With no seeds, neither caption is filled in.
        Assert.Equal("", Game.Text("Bonus") + Game.Text("Perfect"));
        Game.Player.transform.position = new Vector3(0, 350, 0);
        Skip();
        Assert.Equal(501, Game.Player.transform.position.y);
        Game.Frames(40);
        Assert.Equal(Master.State.LEVEL3, Master.Instance.CurrentState);
        Game.Player.transform.position = new Vector3(0, 900, 0);
        Skip();
        Game.Frames(40);
        Assert.Equal((Master.State.LEVEL4, 0.333f), (Master.Instance.CurrentState, Game.State.Difficulty));
        Assert.False(Game.All("Level3(Clone)")[0].activeSelf);
    }

    [Fact]
    public void TheCaptionFadesInHoldsFadesOutAndEmpties()
    {
        Game.Start();
        Game.Frames(1);
        Text_Bonus.Instance.InitBonus("Seeds", 3, 5);
        Text text = Game.All("Bonus")[0].GetComponent<Text>();
        float[] alphas = new float[8];
        for (int second = 0; second < 8; second++)
        {
            Game.Frames(second == 0 ? 31 : 60);
            alphas[second] = text.color.a;
        }
        // Sampled at 0.5 s and each second after, it fades in over about a second, holds at 1, and
        // fades out between about 5 s and 7 s.
        Assert.Equal(new[] { 0.5f, 1, 1, 1, 1, 0.75f, 0.25f }, System.Array.ConvertAll(alphas[..7], a => (float)System.Math.Round(a, 2)));
        // By 7.5 s the caption's text is cleared.
        Assert.Equal("", text.text);
    }
}
