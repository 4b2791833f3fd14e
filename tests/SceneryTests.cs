/*
 * Checks that the terrain color, the sky's tint, light and fog, and the robin's height all follow
 * the bounce peak height. Each case sets Game.Bounce.PeakHeight and then advances one frame before
 * reading the scene. Both tests first set MaxFallDistance on the Sprink clone to 5000.
 */
using UnityEngine;
using Xunit;

public class SceneryTests
{
    /// <summary>
    /// Looks up the first object named Robin again on every access.
    /// </summary>
    static Transform Robin { get { return Game.All("Robin")[0].transform; } }

    static void PeakAt(float height)
    {
        Game.Bounce.PeakHeight = height;
        // A single frame lets the scenery pick up the new peak before the asserts read it.
        Game.Frames(1);
    }

    static void Near(Color expected, Color actual)
    {
        // Adds up the absolute red, green and blue differences and ignores alpha, so the 0.003
        // tolerance covers all three channels together.
        Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) < 0.003f, expected + " " + actual);
    }

    [Fact]
    public void SeasonSkyAndRobinFollowThePeakInEachLevel()
    {
        Game.Play();
        Game.Do("set Sprink(Clone) MaxFallDistance 5000");
        TerrainColor seasons = Game.All("Terrain(Clone)")[0].GetComponent<TerrainColor>();
        SkyboxFade sky = Game.All("Sky")[0].GetComponent<SkyboxFade>();
        (float peak, Color from, Color to, float frac, float robin)[] cases = {
            (100, seasons.Winter, seasons.Spring, 0.5f, 105.5f), (350, seasons.Spring, seasons.Summer, 0.5f, 355.5f), (700, seasons.Summer, seasons.Fall, 200 / 450f, 705.222f) };
        // Each case gives the peak, the two seasons to blend with their fraction, and the robin's
        // expected y. For example, peak 700 blends Summer into Fall at 200/450 and puts the robin
        // at 705.222.
        foreach (var c in cases)
        {
            PeakAt(c.peak);
            Near(seasons.ColorScale * Color.Lerp(c.from, c.to, c.frac), seasons.GetComponent<Terrain>().materialTemplate.color);
            // Tint alpha is peak/950, so a peak of 350 expects about 0.3684, matched to 4
            // decimals.
            Assert.Equal(c.peak / 950, sky.GetComponent<Renderer>().material.GetColor("_Tint").a, 4);
            Near(Color.Lerp(sky.LightColor0, sky.LightColor1, c.peak / 950), sky.LightComponent.color);
            Near(Color.Lerp(sky.FogColor0, sky.FogColor1, c.peak / 950), RenderSettings.fogColor);
            Assert.Equal(c.robin, Robin.position.y, 2);
        }
        Vector3 d = Robin.position - new Vector3(0, 0, 15);
        // The robin's x and z offset from (0,0,15) must lie on an ellipse whose half-widths are 20
        // in x and 5 in z.
        Assert.Equal(1, d.x * d.x / 400 + d.z * d.z / 25, 3);
        Assert.True(Robin.GetComponent<Animator>().parameters.ContainsKey("Flap"));
        float pose = (float)Game.All("RobinDialog(Clone)")[0].GetComponent<Animator>().parameters["Pose"];
        Assert.InRange(pose, 0, 1);
    }

    [Fact]
    public void TheRobinRisesNearALevelStartAndTop()
    {
        Game.Play();
        Game.Do("set Sprink(Clone) MaxFallDistance 5000");
        // At peak 205 the robin sits 4.5 above it, and at 195 it sits 12 above.
        PeakAt(205);
        Assert.Equal(205 + 4.5f, Robin.position.y, 2);
        PeakAt(195);
        Assert.Equal(195 + 12, Robin.position.y, 2);
        // After switching to level 4, peak 960 puts the robin 16 above.
        Master.Instance.SetState(Master.State.LEVEL4);
        PeakAt(960);
        Assert.Equal(960 + 16, Robin.position.y, 2);
    }
}
