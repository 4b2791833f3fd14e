/*
 * Checks the player's idle emotes, the Zzz particle, the animation-event handlers on the player,
 * the sky's scrolling material and the shadowed title text, each on a freshly built scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests
{
    /// <summary>
    /// An emote counts as any of the four triggers having been set on the player's animator.
    /// </summary>
    static bool Emoted() { return Game.Animator.parameters.Keys.Any(k => "Wave Dance Breathe Shrug".Split().Contains(k)); }

    [Fact]
    public void IdleTooLongEmotesAndAHeldKeyWaits()
    {
        Game.Play();
        // 550 quiet frames are too few and 610 enough, so the idle threshold lies between them.
        Game.Frames(550);
        Assert.False(Emoted());
        Game.Frames(60);
        Assert.True(Emoted());
        Game.Animator.parameters.Clear();
        // The key is pressed and never released; a held key keeps the player from counting as
        // idle.
        Game.Do("press F1");
        Game.Frames(700);
        Assert.False(Emoted());
    }

    [Fact]
    public void AZzzRisesSwaysAndEnds()
    {
        Game.Play();
        Game.Do("send Sprink(Clone) EmitZzz");
        Transform zzz = Game.All("Zzz(Clone)")[0].transform;
        Vector3 start = Game.Player.transform.position + Game.Bounce.ZzzOffset;
        Assert.Equal(start, zzz.position);
        Game.Frames(54);
        // At 54 frames (0.9 s) the sway is 0.01·sin(2π·0.9·2), a 2 Hz swing of amplitude 0.01, and
        // the rise is 0.45, half a unit per second.
        Assert.Equal(start.x + Mathf.Sin(2 * Mathf.PI * 0.9f * 2) * 0.01f, zzz.position.x, 4);
        Assert.Equal(start.y + 0.45f, zzz.position.y, 4);
        Game.Frames(67);
        Assert.False(zzz);
    }

    [Fact]
    public void AnimationEventsSwitchChildrenTriggersAndTheLoopCounter()
    {
        Game.Start();
        Game.Frames(1);
        Game.Do("send Sprink(Clone) SetLoopCounter 2");
        Assert.Equal(2, Game.Animator.GetInteger("LoopCounter"));
        Game.Frames(1);
        // Three decrements from 2 leave 0, so the counter does not go below zero.
        for (int i = 0; i < 3; i++) Game.Do("send Sprink(Clone) DecLoopCounter");
        Assert.Equal(0, Game.Animator.GetInteger("LoopCounter"));
        Game.Do("send Sprink(Clone) EnableObject Exclaim");
        Assert.True(Game.Player.transform.Find("Exclaim").gameObject.activeSelf);
        Game.Do("send Sprink(Clone) DisableObject Exclaim");
        Assert.False(Game.Player.transform.Find("Exclaim").gameObject.activeSelf);
        Game.Do("send Sprink(Clone) TriggerEvent Wave");
        Assert.Equal(true, Game.Animator.parameters["Wave"]);
    }

    [Fact]
    public void TheSkyScrollsItsOwnCopyOfTheMaterial()
    {
        Game.Start();
        Material shared = Game.All("Sky")[0].GetComponent<Renderer>().material;
        Game.Frames(60);
        Material own = Game.All("Sky")[0].GetComponent<Renderer>().material;
        Assert.NotSame(shared, own);
        // Only the copy scrolls: after 60 frames its x offset is 0.01 while the shared material
        // stays at 0.
        Assert.Equal((0f, 0.01f), (shared.mainTextureOffset.x, (float)System.Math.Round(own.mainTextureOffset.x, 5)));
    }

    [Fact]
    public void TheTitleIsATextWithAShadow()
    {
        Game.Start();
        Game.Frames(2);
        GameObject title = Game.All("Title(Clone)")[0];
        TextMeshShadow settings = title.GetComponent<TextMeshShadow>();
        TextMesh text = title.GetComponent<TextMesh>();
        Transform shadow = title.transform.Find("Shadow");
        TextMesh back = shadow.GetComponent<TextMesh>();
        Assert.Equal(("Bounce up!\nPress Jump", 0f, Color.white.ToString()), (text.text, text.offsetZ, text.color.ToString()));
        // The shadow copies the text in black, pushed 0.1 behind by offsetZ, and shares the
        // title's font material.
        Assert.Equal((text.text, 0.1f, Color.black.ToString()), (back.text, back.offsetZ, back.color.ToString()));
        Assert.Equal(settings.shadowOffset, shadow.localPosition);
        Assert.Same(settings.fontMaterial, title.GetComponent<MeshRenderer>().material);
        Assert.Same(settings.fontMaterial, shadow.GetComponent<MeshRenderer>().material);
    }
}
