/*
 * Checks the music manager's crossfades and its pitch handling; Playing lists each source's clip,
 * marked with a dash if stopped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MusicTests
{
    static AudioSource[] Sources() { return Game.All("MusicManager")[0].components.OfType<AudioSource>().ToArray(); }
    static string Playing() { return string.Join(",", Sources().Select(s => s.clip.name + (s.isPlaying ? "" : "-"))); }

    [Fact]
    public void LevelOneCrossfadesFromTheIntro()
    {
        Game.Play();
        Assert.Equal("Intro,Level1", Playing());
        AudioSource level = Sources()[1];
        // Level1 starts looping at half volume, while the intro does not loop.
        Assert.Equal((true, 0.5f), (level.loop, level.volume));
        Assert.False(Sources()[0].loop);
        Game.Frames(61);
        // After 61 more frames the intro's source is gone.
        Assert.Equal("Level1", Playing());
    }

    [Fact]
    public void ASwitchDuringAFadeCutsTheFadingTrack()
    {
        Game.Play();
        Game.Do("send Scene1(Clone) Trigger LEVEL2");
        Game.Frames(1);
        Assert.Equal("Level1,Level2", Playing());
        // A second switch during the fade removes Level1 at once, leaving Level2 to fade out.
        Game.Do("send Scene1(Clone) Trigger NONE");
        Game.Frames(1);
        Assert.Equal("Level2", Playing());
        Game.Frames(62);
        Assert.Empty(Sources());
        Game.Do("send Scene1(Clone) Trigger LEVEL3");
        Game.Do("send Scene1(Clone) Trigger LEVEL4");
        // Reset in the same frame as two switches leaves nothing playing.
        MusicManager.Instance.Reset();
        Game.Frames(1);
        Assert.Empty(Sources());
    }

    [Fact]
    public void TheIntroIsNudgedBackInStepAndPausingStopsThePitch()
    {
        Game.Start();
        Game.Frames(13);
        AudioSource intro = Sources()[0];
        Assert.Equal(1f, intro.pitch);
        intro.Play();
        Game.Frames(1);
        // A restarted intro is sped to pitch 1.01 to bring it back in step; pausing then sets
        // pitch 0.
        Assert.Equal(1.01f, intro.pitch, 4);
        Game.Do("press Cancel");
        Game.Frames(2);
        Assert.Equal(0f, intro.pitch);
    }
}
