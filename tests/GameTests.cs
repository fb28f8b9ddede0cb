/*
 * Every test starts from the same world because the constructor empties the engine's objects and
 * held keys and replays Example.Start, which builds the level again; xUnit creates a new instance
 * for each test. Hold then drives the game by replacing the held keys and running whole frames.
 * The candle, body and controller properties are looked up through GameManager.instance on every
 * access, so after a level reload they refer to the new candle. A jump needs a fresh press,
 * because a button only counts as pressed on the frame after one where Space was not held.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, on the example's start scene and level, run frame by frame with held keys.
public class GameTests
{
    Candle candle => GameManager.instance.curPlayer;
    Rigidbody2D body => candle.GetComponent<Rigidbody2D>();
    CharacterController2D controller => candle.GetComponent<CharacterController2D>();

    public GameTests()
    {
        Engine.objects.Clear();
        Engine.keys.Clear();
        Example.Start();
    }

    /// <summary>
    /// The keys are replaced rather than added to, so Hold(n) with no keys releases everything for
    /// n frames.
    /// </summary>
    static void Hold(int frames, params KeyCode[] keys)
    {
        Engine.keys = new HashSet<KeyCode>(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void RunsAtCappedSpeedAndTurningStopsOnGround()
    {
        Hold(20, KeyCode.RightArrow);
        Assert.Equal(10, body.velocity.x);
        Assert.True(candle.transform.position.x > 2);
        Hold(2, KeyCode.LeftArrow);
        Assert.Equal(-1, candle.transform.localScale.x);
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void SlidesPastTheCapOnIceAndWhenTurning()
    {
        // The ground ends at x 5 and the ice starts there, so 40 frames of running carries the
        // candle onto the ice.
        Hold(40, KeyCode.RightArrow);
        Assert.True(controller.m_Ice);
        Assert.True(body.velocity.x > 10);
        Hold(2, KeyCode.LeftArrow);
        Assert.Equal(-1, candle.transform.localScale.x);
        Assert.True(body.velocity.x > 10);
    }

    [Fact]
    public void JumpsFromTheGroundOnlyAndLands()
    {
        Hold(2, KeyCode.Space);
        AudioSource sound = candle.GetComponent<AudioSource>();
        Assert.True(candle.transform.position.y > 1.5f);
        Assert.InRange(body.velocity.y, 9, 10);
        Assert.Equal(3, body.gravityScale);
        Assert.True((bool)controller.animator.values["Jump"]);
        Assert.True(sound.isPlaying);
        Assert.Same(controller.clip, sound.clip);
        // This frame with no keys held clears Space, so the next Hold gives a fresh press while
        // the candle is airborne, and the falling velocity shows it is refused.
        Hold(1);
        float rising = body.velocity.y;
        Hold(2, KeyCode.Space);
        Assert.True(body.velocity.y < rising);
        Hold(100);
        Assert.False((bool)controller.animator.values["Jump"]);
        Assert.Equal(1, body.gravityScale);
        // The ground top is at y 0 and the candle's default box is 1 high, so it lands with its
        // centre at 0.5.
        Assert.Equal(0.5f, candle.transform.position.y);
    }

    [Fact]
    public void BurnsPerSecondAndBrighterWithShift()
    {
        // 50 frames of 0.02 s make one second, so the life drops by one defaultBurnSpeed, which is
        // 5.
        Hold(50);
        Assert.Equal(candle.fullLifeTime - candle.defaultBurnSpeed, candle.curlifeTime, 3);
        Hold(60, KeyCode.LeftShift);
        Assert.True(candle.mask.localScale.x >= 1.5f);
        Assert.Equal(1, candle.fireParticle.transform.localScale.x);
        float life = candle.curlifeTime;
        Hold(1, KeyCode.RightShift);
        // One frame at 1.5 times the rate burns 5 × 1.5 × 0.02 = 0.15.
        Assert.Equal(life - candle.defaultBurnSpeed * 1.5f * Time.deltaTime, candle.curlifeTime, 4);
        Hold(60);
        float floor = 0.7f * candle.curlifeTime / candle.fullLifeTime + 0.3f;
        Assert.Equal(0, candle.fireParticle.transform.localScale.x);
        Assert.InRange(candle.mask.localScale.x, floor - 0.02f, floor);
    }

    [Fact]
    public void GoingOutRestartsTheLevelAndKeepsTheMusic()
    {
        Candle old = candle;
        BGM music = Assert.Single(Engine.Find<BGM>());
        // At 5 per second one frame burns 0.1, which is more than the 0.05 left, and the reload it
        // asks for takes effect on the next frame.
        old.curlifeTime = 0.05f;
        Hold(2);
        Assert.NotSame(old, candle);
        Assert.Equal(candle.fullLifeTime, candle.curlifeTime);
        Assert.Same(music, Assert.Single(Engine.Find<BGM>()));
    }

    [Fact]
    public void LifeBarShowsLifeLeftAndEmptyWithoutPlayer()
    {
        Hold(50);
        Slider bar = Engine.Find<Slider>()[0];
        Assert.Equal(candle.curlifeTime / candle.fullLifeTime, bar.value);
        GameManager.instance.curPlayer = null;
        Hold(1);
        Assert.Equal(0, bar.value);
    }

    [Fact]
    public void PlatformMovesTellsThePlayerOnItAndStopsWhenPlaced()
    {
        MovingPlatformMotor2D platform = Engine.Find<MovingPlatformMotor2D>()[0];
        CharacterController2D contact = null;
        platform.onPlatformerMotorContact = c => contact = c;
        float x = platform.position.x;
        Hold(1);
        // At 0.5 per second one fixed step moves the platform 0.01.
        Assert.Equal(x + platform.velocity.x * Time.fixedDeltaTime, platform.position.x, 5);
        Assert.Null(contact);
        // The platform's top is at 2.25 and the candle's bottom starts at 2.5, so the candle falls
        // onto it.
        candle.transform.position = platform.transform.position + new Vector3(0, 1, 0);
        Hold(20);
        Assert.Same(controller, contact);
        Vector2 was = platform.position, to = new Vector2(0, 5);
        platform.position = to;
        Hold(1);
        Assert.Equal(was, platform.previousPosition);
        Assert.Equal(Vector2.zero, platform.velocity);
        Assert.Equal(to, platform.position);
    }
}
