/*
 * Checks the generated levels: where cloud bands start, cloud spacing and spread, which clouds
 * carry the level's pickup, the removal of clouds below a reached height, a rebuild after a field
 * changes, and a moving cloud's swing. Clouds lists one level's cloud children from lowest to
 * highest.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static Transform[] Clouds(int level)
    {
        return Game.All("Level" + level + "(Clone)")[0].transform.children.Where(c => c.gameObject.name == "Cloud(Clone)").OrderBy(c => c.position.y).ToArray();
    }

    [Fact]
    public void LevelOneBuildsThreeBandsOfClouds()
    {
        Game.Play();
        // Levels 1 to 3 start at heights 0, 200 and 500 and span 200, 300 and 450; each carries
        // its own pickup.
        float[] starts = { 0, 200, 500 }, heights = { 200, 300, 450 };
        string[] linked = { "Seed(Clone)", "Sun(Clone)", "Star(Clone)" };
        for (int i = 0; i < 3; i++)
        {
            GameObject level = Game.All("Level" + (i + 1) + "(Clone)")[0];
            Assert.Equal(starts[i], level.transform.position.y);
            Transform[] clouds = Clouds(i + 1);
            Assert.Equal(starts[i] + 12, clouds[0].position.y, 3);
            Assert.True(clouds.Last().position.y < starts[i] + heights[i]);
            for (int c = 1; c < clouds.Length; c++)
            {
                Assert.Equal(2.25f, clouds[c].position.y - clouds[c - 1].position.y, 3);
                Assert.True(Mathf.Abs(clouds[c].position.x) <= 4);
                bool still = !clouds[c].GetComponent<AnimatePlatform>() && !clouds[c - 1].GetComponent<AnimatePlatform>();
                // Two still clouds in a row differ in x by at least 0.5; a pair with a moving
                // cloud is exempt.
                Assert.True(!still || Mathf.Abs(clouds[c].position.x - clouds[c - 1].position.x) >= 0.5f);
            }
            int[] carrying = clouds.Select((c, n) => c.Find(linked[i]) ? n : -1).Where(n => n >= 0).ToArray();
            Assert.Equal(5, carrying.Length);
            // Five clouds carry the pickup, never among the lowest two or the highest three.
            Assert.True(carrying.All(n => n >= 2 && n <= clouds.Length - 4));
            Assert.Equal(11, level.transform.children.Count(c => c.gameObject.name == "Petal(Clone)" || c.gameObject.name == "Points(Clone)"));
        }
        Assert.Equal((5, 5, 5), (Game.State.TotalSeeds, Game.State.TotalSun, Game.State.TotalStars));
    }

    [Fact]
    public void TheShownLevelDropsCloudsBelowTheFallLine()
    {
        Game.Play();
        int hidden = Clouds(2).Length;
        Transform cloud = Clouds(1).First(c => c.position.y >= 60);
        Game.Player.transform.position = cloud.position + Vector3.up * 0.001f;
        Game.Frames(2);
        // Clouds below the player's peak minus 13 are dropped; a landing at 60 or more keeps the
        // line at 47 or above.
        float line = Game.Bounce.PeakHeight - 15 + 2;
        Assert.True(line >= 60 - 15 + 2);
        Assert.All(Clouds(1), c => Assert.True(c.position.y >= line));
        Assert.Contains(Clouds(1), c => c.position.y < 60);
        // Level 2 is not shown yet, so its clouds are left alone.
        Assert.Equal(hidden, Clouds(2).Length);
    }

    [Fact]
    public void ChangingAWatchedFieldRebuildsTheLevel()
    {
        Game.Play();
        Assert.Null(Game.Do("set Level1(Clone) PlayWidth 3"));
        // Two frames are enough for the level to notice the new PlayWidth and rebuild.
        Game.Frames(2);
        Assert.All(Clouds(1), c => Assert.True(Mathf.Abs(c.position.x) <= 3));
        Assert.Equal(5, Clouds(1).Count(c => c.Find("Seed(Clone)")));
    }

    [Fact]
    public void AMovingCloudSwingsAroundTheMiddleAtItsHeight()
    {
        Game.Play();
        AnimatePlatform moving = Clouds(1).Select(c => c.GetComponent<AnimatePlatform>()).First(a => a != null);
        float y = moving.transform.position.y;
        Game.Frames(1);
        float x = moving.transform.position.x;
        for (int i = 0; i < 240; i++)
        {
            Game.Frames(1);
            Assert.InRange(moving.transform.position.x, -3f, 3f);
            Assert.Equal(y, moving.transform.position.y);
        }
        // After 240 frames x is back where it was to two places, so the swing repeats within that
        // span.
        Assert.Equal(x, moving.transform.position.x, 2);
    }
}
