/*
 * Exercises the player's bounce: landing on a cloud, the animation events that launch a jump,
 * horizontal drive against drag and the edge, the fall-speed cap, a fading cloud's pickup and the
 * camera. Each test rebuilds the scene with Game.Play and checks state after exact frame counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BounceTests
{

    [Fact]
    public void LandingOnACloudThenOnBounceRisesAndPeaks()
    {
        Game.Play();
        // The lowest tagged cloud; its material is read before landing so the later NotSame shows
        // the cloud switched to its own copy to fade.
        GameObject cloud = GameObject.FindGameObjectsWithTag("Cloud").OrderBy(c => c.transform.position.y).First();
        Material shared = cloud.GetComponent<Renderer>().material;
        Assert.Null(Game.Do("goto Cloud"));
        Game.Frames(2);
        Assert.Equal("Untagged", cloud.tag);
        Assert.Equal(true, Game.Animator.parameters["Bounce"]);
        Assert.Contains(Game.Player.components.OfType<AudioSource>(), s => s.lastOneShot != null);
        Assert.NotSame(shared, cloud.GetComponent<Renderer>().material);

        Game.Do("send Sprink(Clone) OnBounce");
        Assert.Equal(LayerMask.NameToLayer("JumpingPlayer"), Game.Player.layer);
        Assert.Equal(12, Game.Player.GetComponent<Rigidbody>().velocity.y);
        Game.Frames(30);
        Assert.Equal(LayerMask.NameToLayer("JumpingPlayer"), Game.Player.layer);
        Assert.True(cloud.GetComponent<Renderer>().material.color.a < 0.6f);
        Game.Frames(60);
        Assert.Equal(LayerMask.NameToLayer("Player"), Game.Player.layer);
        // A destroyed object compares as false, so this shows the cloud was removed once it faded.
        Assert.False(cloud);
        // Peak is the landing height plus v²/2g: 12 + 144/19.62 ≈ 12 + 7.34 = 19.34, checked to
        // whole units; the lowest cloud stands at 12.
        Assert.Equal(12 + 12 * 12 / (2 * 9.81f), Game.Bounce.PeakHeight, 0);
    }

    [Fact]
    public void JumpStartsABigBounceFromIdleOnAPlatformAndWakesASleeper()
    {
        Game.Play();
        Game.Do("press Jump");
        Game.Frames(1);
        Assert.Equal(true, Game.Animator.parameters["BigBounce"]);
        Game.Animator.Play("Sleep");
        Game.Do("press Jump2");
        Game.Frames(1);
        Assert.True(Game.Animator.GetCurrentAnimatorStateInfo(0).IsTag("Wakeup"));
        Game.Do("send Sprink(Clone) OnBigBounce");
        Assert.Equal(16, Game.Player.GetComponent<Rigidbody>().velocity.y);
    }

    [Fact]
    public void DragStopsAtZeroAndTheEdgeStopsOnlyOutwardSpeed()
    {
        Game.Play();
        Rigidbody body = Game.Player.GetComponent<Rigidbody>();
        Game.Do("axis Horizontal 1");
        Game.Frames(30);
        Assert.InRange(body.velocity.x, 0.1f, 3 + 100 * Time.fixedDeltaTime);
        Game.Do("axis Horizontal 0");
        Game.Frames(30);
        // Exactly zero, not a small negative value, so drag brings the player to rest without
        // reversing it.
        Assert.Equal(0, body.velocity.x);
        Game.Do("axis Horizontal 1");
        Game.Frames(120);
        Assert.Equal(4, Game.Player.transform.position.x, 1);
        Game.Do("axis Horizontal -1");
        Game.Frames(3);
        // Three frames of left input already move it inward, so the edge blocks only outward
        // speed.
        Assert.True(body.velocity.x < 0 && Game.Player.transform.position.x < 4);
        // The raised fall limit keeps the drop from 2000 from ending the game, so the speed can
        // settle at the cap of 30.
        Game.Do("set Sprink(Clone) MaxFallDistance 5000");
        Game.Player.transform.position = new Vector3(0, 2000, 0);
        Game.Frames(300);
        Assert.Equal(-30, body.velocity.y, 0);
    }

    [Fact]
    public void AFadingCloudHandsItsPickupToTheLevel()
    {
        Game.Play();
        Transform seed = Game.All("Seed(Clone)").First(s => s.activeInHierarchy && !s.transform.parent.GetComponent<AnimatePlatform>()).transform;
        Transform cloud = seed.parent;
        Vector3 place = seed.position;
        Game.Player.transform.position = cloud.position + new Vector3(-Mathf.Sign(cloud.position.x) * 0.9f, 0.001f, 0);
        Game.Frames(2);
        // Landing moves the seed to the cloud's parent at the same world position, so it outlives
        // the cloud; Seeds staying 0 shows it was not collected.
        Assert.Same(cloud.parent, seed.parent);
        Assert.Equal(place, seed.position);
        Game.Frames(60);
        Assert.False(cloud);
        Assert.True(seed);
        Assert.Equal(0, Game.State.Seeds);
    }

    [Fact]
    public void TheCameraFollowsAndKeepsTheWideViewAtAnotherAspect()
    {
        Game.Play();
        Game.Do("goto Cloud");
        Game.Frames(1);
        Transform cam = Camera.main.transform;
        float y = cam.position.y;
        Game.Frames(1);
        Assert.Equal(Mathf.Lerp(y, Game.Player.transform.position.y + 1.5f, 0.5f / 60), cam.position.y, 3);
        Assert.Equal(60, Camera.main.fieldOfView, 3);
        Screen.SetResolution(720, 720, false);
        Game.Frames(1);
        // 91.5 ≈ 2·atan(tan 30° × 16/9), the vertical angle that keeps the width of a 60° view at
        // 16:9 on a square screen.
        Assert.Equal(91.5f, Camera.main.fieldOfView, 1);
    }
}
