/*
 * Collects each pickup kind and checks score, counters, popup text, bursts and the HUD, then the
 * petal-to-sunflower rules and the sunflower icons. Collect sends the goto command for a tag and
 * returns the score gained over the next two frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PickupTests
{
    static Text LastPickupText() { return Game.All("PickupAnim(Clone)").Last().GetComponentInChildren<Text>(); }

    static int Collect(string tag)
    {
        int score = Game.State.Score;
        Assert.Null(Game.Do("goto " + tag));
        Game.Frames(2);
        return Game.State.Score - score;
    }

    [Fact]
    public void EachKindScoresCountsAndShows()
    {
        Game.Play();
        // A high fall limit keeps the jumps between pickups from ending the game.
        Game.Do("set Sprink(Clone) MaxFallDistance 5000");
        Assert.Equal(100, Collect("Seed"));
        Assert.Equal(1, Game.State.Seeds);
        Text text = LastPickupText();
        Assert.Equal("+100", text.text);
        Assert.Same(Game.All("Level1(Clone)")[0].transform, text.transform.parent.parent);
        GameObject burst = GameObject.Find("SparkleBurst(Clone)");
        Assert.True(burst);
        Assert.Equal(25, Collect("Points"));
        Assert.Equal("+25", LastPickupText().text);
        Assert.True(GameObject.Find("PointBurst(Clone)"));
        Game.Frames(1);
        // The HUD pads the score to eight digits and shows the level's special count out of its
        // five.
        Assert.Equal(("00000125", "1", "01 / 05"), (Game.Text("Score"), Game.Text("Seeds"), Game.Text("Special")));
        Assert.Equal("SeedTexture", Game.All("Special")[0].GetComponent<RawImage>().texture.name);
        GameObject first = GameObject.Find("PickupAnim(Clone)");
        Game.Do("send PickupAnim(Clone) SelfDestruct");
        Game.Frames(60);
        Assert.False(first);
        Assert.False(burst);

        Master.Instance.SetState(Master.State.LEVEL2);
        Game.Frames(1);
        Assert.Equal("Spin", Game.All("Sun(Clone)")[0].GetComponent<Animator>().state);
        Assert.Equal(100, Collect("Sun"));
        Assert.Equal((1, "1"), (Game.State.Sun, Game.Text("Sun")));
        Master.Instance.SetState(Master.State.LEVEL3);
        Game.Frames(1);
        Transform star = GameObject.FindGameObjectsWithTag("Star")[0].transform;
        Assert.Equal(5, star.children.Count(o => o.gameObject.name == "Orbiter(Clone)" && Mathf.Abs(o.localPosition.magnitude - 0.5f) < 1e-4f));
        Assert.Equal(100, Collect("Star"));
        Assert.Equal(("1", "01 / 05"), (Game.Text("Stars"), Game.Text("Special")));
    }

    [Fact]
    public void NinePetalsMakeASunflowerUntilTwoThenPayTheBonus()
    {
        Game.Play();
        Game.Do("set Sprink(Clone) MaxFallDistance 5000");
        Assert.Equal(0, Collect("Petal"));
        // A petal scores nothing and counts toward a sunflower.
        Assert.Equal(("+Petal", 1), (LastPickupText().text, Game.State.Petals));
        Game.State.Petals = 8;
        Collect("Petal");
        // The ninth petal becomes a sunflower and resets the count; Sunflowers reaches 2.
        Assert.Equal(("+Sunflower\nRescue!", 2, 0), (LastPickupText().text, Game.State.Sunflowers, Game.State.Petals));
        Game.State.Petals = 8;
        // At two sunflowers a ninth petal pays 5000 instead, and the count stays at 2.
        Assert.Equal(5000, Collect("Petal"));
        Assert.Equal(("+5000 Max\nSunflower Bonus!", 2, 0), (LastPickupText().text, Game.State.Sunflowers, Game.State.Petals));
    }

    [Fact]
    public void SunflowerIconsShowTheCountAndThePetalFrame()
    {
        Game.Start();
        Game.Frames(1);
        // Before any pickup the special icon is blank and its text empty.
        Assert.Equal(("Transparent", ""), (Game.All("Special")[0].GetComponent<RawImage>().texture.name, Game.Text("Special")));
        (int, int, string)[] cases = { (2, 3, "SunflowerSheet 0.6 0.5|SunflowerSheet 0.8 0|SunflowerSheet 0.8 0"),
            (1, 7, "Transparent|SunflowerSheet 0.4 0|SunflowerSheet 0.8 0"), (0, 2, "Transparent|Transparent|SunflowerSheet 0.4 0.5") };
        // Full sunflowers fill the icons from the right, and the partial one sits just left of
        // them.
        foreach ((int sunflowers, int petals, string icons) in cases)
        {
            Game.State.Sunflowers = sunflowers;
            Game.State.Petals = petals;
            Game.Frames(1);
            string Icon(string name)
            {
                RawImage image = Game.All(name)[0].GetComponent<RawImage>();
                // "0.#" prints the x offset to one place, so float error doesn't change the text.
                return image.texture.name == "Transparent" ? "Transparent" : image.texture.name + " " + image.uvRect.x.ToString("0.#") + " " + image.uvRect.y;
            }
            // The cases fit x = 0.2·(n mod 5) for n petals, with y 0.5 at 2 and 3 petals and 0 at
            // 7, and (0.8, 0) for a full sunflower.
            Assert.Equal(icons, Icon("Left") + "|" + Icon("Center") + "|" + Icon("Right"));
        }
    }
}
