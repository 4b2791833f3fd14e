/*
 * Starts play and checks the opening state: only level one is active, the title and first scene
 * exist, the fader plays FadeFromWhite, the platform tags are set, and the player is at height
 * zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheFirstFramesLandThePlayerAndStartLevelOne()
    {
        Game.Play();
        GameObject[] levels = { Game.All("Level1(Clone)")[0], Game.All("Level2(Clone)")[0], Game.All("Level3(Clone)")[0] };
        Assert.Equal(new[] { true, false, false }, levels.Select(l => l.activeSelf));
        Assert.True(GameObject.Find("Title(Clone)"));
        Assert.True(GameObject.Find("Scene1(Clone)"));
        Assert.Equal("FadeFromWhite", Game.All("Fader")[0].GetComponent<Animator>().state);
        // Drops the plain Platform tags, and the rest must be exactly the three SetScene tags in
        // this order.
        Assert.Equal(new[] { "SetScene2", "SetScene3", "SetScene4" }, Game.All("Platform").Select(p => p.tag).Where(t => t != "Platform"));
        Assert.Equal("Platform", Game.All("StartPlatform")[0].tag);
        Assert.Equal(0, Game.Player.transform.position.y, 3);
    }
}
