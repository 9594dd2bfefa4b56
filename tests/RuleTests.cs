/*
 * Checks gameplay rules by feeding scripted input through Run into the running game and then
 * reading scene objects, camera lenses, pooled audio sources and counts of logged audio lines. Two
 * tests also build a camera controller or an audio pool and service directly, so they can set
 * state without any input.
 */
using System.Linq;
using System.Reflection;
using Unity.Cinemachine;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void KeysCountOnlyInTheirMode()
    {
        // After Tab the panel must be shown, while the player stays at height 1 (to one decimal
        // place) and Pivot gains no children, so Space and E pressed afterwards must do nothing.
        Run("press Tab", "press Space", "press E", "frames 30");
        Assert.True(Shown("InventoryPanel"));
        Assert.Equal(1, PlayerPosition.y, 1);
        Assert.Equal(0, Scenes.Pivot.childCount);
        Run("press Escape");
        Assert.False(Shown("InventoryPanel"));
    }

    [Fact]
    public void NoJumpInTheAirAndCrouchSpeedWinsOverRunWithoutSteps()
    {
        var body = Scenes.Player.GetComponent<Rigidbody>();
        Run("press Space", "frames 5");
        float rising = body.linearVelocity.y;
        // This second Space comes mid-air, and vertical velocity must drop below the earlier value
        // rather than get a new impulse.
        Run("press Space");
        Assert.True(body.linearVelocity.y < rising);
        Run("frames 60", "press C", "hold W,LeftShift 60");
        // After crouching, holding W and LeftShift for 60 frames must move the player only about 1
        // unit forward and log no step sounds.
        Assert.InRange(PlayerPosition.z, 0.8f, 1.2f);
        Assert.Equal(0, Count("[audio] step"));
    }

    [Fact]
    public void CameraZoomStaysWithinBoundsResetsOnEntryAndIgnoresARepeatedState()
    {
        Run("press E");
        var lens = Scenes.Brain.ActiveVirtualCamera;
        // Thirty scroll steps must stop at a field of view of 10, leaving the camera on E and
        // coming back must reset it to 60, and reverse scrolling must stop at 90.
        Run(Enumerable.Repeat("scroll 1", 30).ToArray());
        Assert.Equal(10, lens.Lens.FieldOfView);
        Run("press Escape", "press E");
        Assert.Equal(60, lens.Lens.FieldOfView);
        Run(Enumerable.Repeat("scroll -1", 20).ToArray());
        Assert.Equal(90, lens.Lens.FieldOfView);

        var cameras = Enumerable.Range(0, 3).Select(_ => new GameObject("Camera", typeof(CinemachineCamera)).GetComponent<CinemachineCamera>()).ToArray();
        var controller = new CameraController(new InputHandler(), cameras[0], cameras[1], cameras[2]);
        controller.SetState(CameraState.Inspection);
        cameras[1].Lens.FieldOfView = 30;
        // Setting the same state again must keep the manually set 30 rather than resetting the
        // lens.
        controller.SetState(CameraState.Inspection);
        Assert.Equal(30, cameras[1].Lens.FieldOfView);
    }

    [Fact]
    public void TaskSevenCompletesEverything()
    {
        var tasks = Find<TaskManager>("Tasks");
        tasks.CheckTask(7);
        Assert.True(tasks.IsCompleted.Value);
    }

    [Fact]
    public void PoolReusesAFreeSourceAndGrowsWhenAllPlay()
    {
        var pool = new AudioSourcePool();
        var service = new SoundService(pool);
        var sound = ScriptableObject.CreateInstance<SoundData>();
        // 441000 mono samples at 44100 Hz give a 10-second clip.
        sound.Clips = [AudioClip.Create("long", 441000, 1, 44100, false)];
        var free = pool.Get();
        // A source that never played stays free, so Get hands it out again.
        Assert.Same(free, pool.Get());
        for (int i = 0; i < 15; i++) service.Play(sound);
        var extra = pool.Get();
        Assert.False(extra.isPlaying);
        // The 15 plays keep 15 sources busy, so Get must add a 16th under the same parent.
        Assert.Equal(16, extra.transform.parent.childCount);
        Run("frames 601");
        Assert.Same(free, pool.Get());
        sound.Clips = [];
        // With no clips, Play logs nothing and the count stays at 15.
        service.Play(sound);
        Assert.Equal(15, Count("[audio] long"));
    }

    [Fact]
    public void HitSoundNeedsTheMinimumImpulseAndIsThrottled()
    {
        Run("frames 80");
        var emitter = Find<CollisionSoundEmitter>("Box");
        var enter = typeof(CollisionSoundEmitter).GetMethod("OnCollisionEnter", BindingFlags.Instance | BindingFlags.NonPublic);
        // Calls the private collision handler by reflection, with an upward relative velocity of
        // the given speed.
        void Hit(float speed) => enter.Invoke(emitter, [new Collision { relativeVelocity = new Vector3(0, speed, 0), contacts = [new ContactPoint()] }]);
        Hit(5);
        Hit(5);
        Assert.Equal(2, Count("[audio] box_hit"));
        Run("frames 20");
        // A hit at 0.4 must log no sound, while a hit at 5 twenty frames later logs the third.
        Hit(0.4f);
        Assert.Equal(2, Count("[audio] box_hit"));
        Run("frames 20");
        Hit(5);
        Assert.Equal(3, Count("[audio] box_hit"));
    }
}
