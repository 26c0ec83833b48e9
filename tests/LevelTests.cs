/*
 * Plays the level through the Play helpers and checks movement, jumping, hazards, pickups,
 * grappling, locks and door, dialogue, camera and fairy. Level's argument is Zappi's starting x,
 * as the position checks show. Do runs frames with commands such as "hold keys n", "wait n",
 * "mouse x y" and "click x y", and Seconds runs time. At, Gone and Get look objects up by name,
 * and expected distances are counts of frames times Host.Step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class LevelTests
{
    static readonly Vector3 Spawn = new Vector3(0, 1, 0);

    /// <summary>
    /// The three HUD hearts, first to last, for comparison with health.
    /// </summary>
    static bool[] Hearts(Player_Controller p) => new[] { p.HudHeart.activeSelf, p.HudHeart1.activeSelf, p.HudHeart2.activeSelf };

    [Fact]
    public void ArrowsWalkAndTurnShiftRunsAndBlocksStop()
    {
        var p = Level(-33);
        Do("hold RightArrow 25");
        Assert.Equal(-31f, p.transform.position.x, 3);
        Assert.True(p.transform.rotation == Quaternion.Euler(0, 0, 0) && p.anims.GetBool("Walking") && !p.anims.GetBool("Idle"));
        Do("wait 1");
        Assert.True(p.anims.GetBool("Idle") && !p.anims.GetBool("Walking"));
        Do("hold LeftArrow+LeftShift 12");
        Assert.Equal((8f, 2f), (p.MoveSpeed, p.anims.speed));
        // Of the twelve held frames, the first still moves at walking speed 4 and the other eleven
        // at running speed 8, so Shift takes effect one frame late.
        Assert.Equal(-31 - 4 * Host.Step - 11 * 8 * Host.Step, p.transform.position.x, 3);
        Assert.True(p.transform.rotation == Quaternion.Euler(0, 180, 0));
        Do("wait 1");
        Assert.Equal((4f, 1f), (p.MoveSpeed, p.anims.speed));
        Do("hold LeftArrow 150");
        Assert.Equal(-36f, p.transform.position.x, 1);
    }

    [Fact]
    public void JumpRisesAtRootEightyAndReleasingCutsItShort()
    {
        var p = Level();
        Do("hold Space 10");
        // After ten held frames the upward speed is the take-off speed √80, about 8.94, less ten
        // frames of a pull of 10 per second.
        Assert.Equal(Mathf.Sqrt(8 * 10) - 10 * 10 * Host.Step, p.velocity.y, 3);
        float held = p.velocity.y;
        Do("wait 1");
        // Once Space is let go while rising, one frame takes 30 per second off the speed instead
        // of 10, which cuts the jump short.
        Assert.Equal(held - 30 * Host.Step, p.velocity.y, 3);
        Seconds(1);
        Assert.True(p.isGrounded && p.anims.GetBool("Grounded"));
        Assert.Equal(1f, p.transform.position.y, 1);
        float landed = p.transform.position.y;
        Seconds(1);
        // Standing on the ground for a second leaves y exactly unchanged.
        Assert.Equal(landed, p.transform.position.y);

        // Held until landing and let go there: the next jump is the same.
        Do("hold Space 120");
        Do("wait 1");
        Do("hold Space 10");
        Assert.Equal(Mathf.Sqrt(8 * 10) - 10 * 10 * Host.Step, p.velocity.y, 3);
    }

    [Fact]
    public void HeartsShowHealthAndAPickupHealsOne()
    {
        var p = Level(24.5f);
        p.health = 1;
        Do("wait 1");
        Assert.Equal(new[] { true, false, false }, Hearts(p));
        Do("hold RightArrow 15");
        Assert.Equal(2, p.health);
        Assert.Equal(new[] { true, true, false }, Hearts(p));
        Assert.True(Gone("Heart"));

        // At full health the pickup is still taken, and health stays at 3.
        p = Level(24.5f);
        Do("hold RightArrow 15");
        Assert.True(p.health == 3 && Gone("Heart"));
    }

    [Fact]
    public void CannonFiresEveryTwoSecondsAndBallsEndOnWallsOrAfterThreeSeconds()
    {
        Level();
        var muzzle = At("Muzzle");
        // There is no ball at 1.9 s and there is one by 2.1 s, so the cannon fires at about two
        // seconds.
        Seconds(1.9f);
        Assert.True(Gone("Ball"));
        Seconds(0.2f);
        var ball = GameObject.Find("Ball");
        float x = ball.transform.position.x;
        Assert.InRange(x, muzzle.x - 1, muzzle.x);
        Do("wait 5");
        // Five frames move the ball 6 × 5 × Host.Step toward -x, a speed of 6 per second.
        Assert.Equal(x - 6 * 5 * Host.Step, ball.transform.position.x, 3);
        Seconds(1);
        // The ball is little more than a second old here, so the wall, not the age limit, has
        // ended it.
        Assert.True(ball == null);

        Object.Destroy(GameObject.Find("Wall"));
        Seconds(0.9f);
        // This ball was fired at about four seconds; 2.7 s later it is still flying, and 0.3 s
        // after that, at about three seconds old, it is gone.
        ball = GameObject.Find("Ball");
        Seconds(2.7f);
        Assert.True(ball != null && ball.transform.position.x < 13);
        Seconds(0.3f);
        Assert.True(ball == null);
    }

    [Fact]
    public void AFlippedCannonFiresTowardPlusX()
    {
        Level();
        Get<SpriteRenderer>("Cannon").flipX = true;
        Seconds(2.1f);
        Assert.True(At("Ball").x > At("Muzzle").x);
    }

    [Fact]
    public void TheTailDestroysACannonThenRestsForItsCoolDown()
    {
        var p = Level(28.8f);
        Do("hold LeftArrow 1");
        Assert.True(Gone("Cannon"));
        Assert.Equal(3, p.health);
        Do("wait 1");
        Assert.True(p.Tail.All(t => !t.GetComponent<Collider>().enabled) && !p.tailUI.enabled);
        // The tail colliders and tailUI are still off at 2.9 s and back on by 3.1 s, a cool-down
        // of about three seconds.
        Seconds(2.9f);
        Assert.False(p.tailUI.enabled);
        Seconds(0.2f);
        Assert.True(p.Tail.All(t => t.GetComponent<Collider>().enabled) && p.tailUI.enabled);
    }

    [Fact]
    public void PlugbugFiresAtZappiInRangeAndTheTailLeavesAPlug()
    {
        var p = Level();
        // Even after three seconds out of range, the shot comes between 1.9 and 2.1 s after Zappi
        // steps into range, so the time spent out of range does not count.
        Seconds(3);
        p.transform.position = new Vector3(44.5f, 1, 0);
        Seconds(1.9f);
        Assert.True(Gone("Bug Ball"));
        Seconds(0.2f);
        Assert.False(Gone("Bug Ball"));
        Seconds(0.3f);
        Assert.Equal(2, p.health);

        p = Level(45.8f);
        Do("hold LeftArrow 1");
        Do("wait 1");
        Assert.True(Gone("Plugbug"));
        Assert.Equal(new Vector3(47, 1, 0), At("Bug Plug"));
    }

    [Fact]
    public void NuggetTurnsAtWallsAndDiesWhenRunIntoOrTailed()
    {
        var p = Level();
        var nugget = Get<nuggetScript>("Nugget");
        Seconds(3.3f);
        // The nugget turns between 3.3 and 3.5 s: dir goes from negative to positive and its
        // sprite flips.
        Assert.True(nugget.dir < 0 && !nugget.GetComponent<SpriteRenderer>().flipX);
        Seconds(0.2f);
        Assert.True(nugget.dir > 0 && nugget.GetComponent<SpriteRenderer>().flipX);

        p = Level(36);
        nugget = Get<nuggetScript>("Nugget");
        Do("hold RightArrow 15");
        Assert.Equal(2, p.health);
        // Running into the nugget costs a heart and starts its death: collisions off and diry set
        // to 2.
        Assert.True(nugget.anim.GetBool("dying") && !nugget.body.detectCollisions && nugget.diry == 2);
        Seconds(0.3f);
        Assert.True(Gone("Nugget"));

        p = Level(36.7f);
        nugget = Get<nuggetScript>("Nugget");
        Do("hold LeftArrow 1");
        Assert.True(nugget.anim.GetBool("dying"));
        Seconds(0.3f);
        Assert.True(Gone("Nugget") && p.health == 3);
    }

    [Fact]
    public void MovingBlockGoesUpAndDownAndTakesAHeart()
    {
        var p = Level(18);
        // Starting at 18, Zappi loses a heart to the block while its travel from about 1 to 4 is
        // measured.
        var (low, high) = Travel(GameObject.Find("Moving Block").transform);
        Assert.InRange(low, 0.9f, 1.1f);
        Assert.InRange(high, 3.9f, 4.1f);
        Assert.Equal(2, p.health);

        // Bounds in the other order: it travels all the same.
        var block = new GameObject("Other Block").AddComponent<MovingBlockScript>();
        block.endPos = 3;
        block.speed = 0.05f;
        (low, high) = Travel(block.transform);
        Assert.InRange(high - low, 2.9f, 3.1f);
    }

    /// <summary>The lowest and highest the block goes in 125 frames.</summary>
    static (float low, float high) Travel(Transform block)
    {
        float low = 9, high = -9;
        for (int i = 0; i < 125; i++)
        {
            Do("wait 1");
            low = System.Math.Min(low, block.position.y);
            high = System.Math.Max(high, block.position.y);
        }
        return (low, high);
    }

    [Fact]
    public void ZappiRidesTheMoverUntilItTouchesSomethingElse()
    {
        var p = Level();
        p.transform.position = new Vector3(13, 2, 0);
        Do("wait 2");
        Assert.Equal("Mover", p.transform.parent.name);
        float zappi = p.transform.position.x, mover = At("Mover").x;
        Seconds(1);
        // Over a second Zappi's x changes by the same amount as Mover's, to within 0.1.
        Assert.Equal(At("Mover").x - mover, p.transform.position.x - zappi, 1);
        Do("hold LeftArrow 50");
        Do("wait 10");
        Assert.True(p.transform.parent == null && p.isGrounded);
        float turned = At("Mover").x;
        Do("wait 10");
        // Mover has turned back before x = 15.1 and now heads toward -x.
        Assert.True(turned < 15.1f && At("Mover").x < turned);
    }

    [Fact]
    public void ZappiJumpsUpThroughTheOneWayPlatformAndLandsOnIt()
    {
        var p = Level(8);
        var box = Get<BoxCollider>("One-way Platform");
        Do("hold Space 5");
        // Five frames into the jump the platform's box is already off, letting Zappi pass up
        // through it.
        Assert.False(box.enabled);
        Do("hold Space 45");
        Seconds(1);
        Assert.True(box.enabled && p.isGrounded);
        Assert.Equal(3.7f, p.transform.position.y, 1);
    }

    [Fact]
    public void TheDeathboxAlwaysRespawnsWithThreeHearts()
    {
        var p = Level(51);
        p.health = 1;
        Do("hold RightArrow 10");
        Assert.True(p.health == 3 && Vector3.Distance(Spawn, p.transform.position) < 1);
    }

    [Fact]
    public void ACheckpointMovesTheRespawnPoint()
    {
        var p = Level(19.5f);
        Do("hold RightArrow 10");
        // The checkpoint moves the Spawn object to (21, 1, 0), and the deathbox later returns
        // Zappi there.
        Assert.Equal(new Vector3(21, 1, 0), At("Spawn"));
        p.transform.position = new Vector3(51, 1, 0);
        Do("hold RightArrow 10");
        Assert.True(Vector3.Distance(new Vector3(21, 1, 0), p.transform.position) < 1);
    }

    [Fact]
    public void BatteryHoldsOnlyInItsZone()
    {
        var p = Level(-32.5f);
        Do("hold RightArrow 10");
        Assert.True(p.battery);
        Do("hold LeftArrow 20");
        Assert.False(p.battery);
    }

    [Fact]
    public void ClickingAPlugPullsZappiBesideIt()
    {
        var p = Level(-25);
        Do("mouse -22 3");
        Assert.Equal(-22f, p.TailEnd.transform.position.x, 2);
        Assert.Equal(3f, p.TailEnd.transform.position.y, 2);
        Do("hold LeftShift 1");
        Do("click -23 5");
        Assert.True(p.Grapple.activeSelf && !p.CableStart.gameObject.activeSelf);
        float clicked = Time.time;
        while (p.Grapple.activeSelf && Time.time < clicked + 1) Host.Frame();
        Assert.Equal(0.5f, Time.time - clicked, 1);
        // Zappi ends 0.104 left of and 1.6 below the clicked point (-23, 5).
        Assert.Equal(new Vector3(-23 - 0.104f, 5 - 1.6f, 0), p.transform.position);
        Assert.True(p.CableStart.gameObject.activeSelf);
        // Shift was let go while hooked.
        Do("wait 1");
        Assert.Equal(4f, p.MoveSpeed);
    }

    [Fact]
    public void ASwingPlugInReachHangsZappiFromARopeUntilAClick()
    {
        var p = Level(-16);
        Do("click -16 9");
        // A click from the ground gives no rope and no parent.
        Assert.True(p.transform.parent == null && Gone("Rope"));
        Do("hold Space 30");
        Do("click -16 9");
        // After 30 frames of jumping, the same click hangs Zappi, with the controller off and
        // Joint 19 as parent.
        Assert.False(p.controller.enabled);
        Assert.Equal("Joint 19", p.transform.parent.name);
        float hung = p.transform.position.x;
        Do("hold RightArrow 10");
        Assert.True(p.transform.position.x > hung);
        Do("mouse -8 9");
        hung = p.transform.position.x;
        Do("hold RightArrow+Mouse0 1");
        Assert.True(p.controller.enabled && p.transform.parent == null);
        // The release click restores the controller, clears the parent and moves Zappi 4 to 4.1
        // along x in that frame.
        Assert.InRange(p.transform.position.x - hung, 4, 4.1f);
        Do("wait 1");
        Assert.True(Gone("Rope"));
    }

    [Fact]
    public void UnlockingBothLocksOpensTheDoorToSceneTwo()
    {
        var p = Level(-30);
        Do("wait 1");
        Do("click -32 5");
        Do("click -32 5");
        Seconds(0.6f);
        // After one lock, plugCount is down to 1 but the door stays shut.
        Assert.True(Gone("Lock 1") && p.plugCount == 1 && !Get<DoorScript>("Door").isOpen);
        Do("click -28 5");
        Seconds(0.6f);
        Assert.True(Gone("Lock 2") && Get<DoorScript>("Door").isOpen && Get<Animator>("Door").GetBool("Open"));
        Do("click -34 1.5");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void WithoutBatteryALockStaysAndAClosedDoorOnlySaysSo()
    {
        var p = Level(-23);
        Do("click -32 5");
        Seconds(0.6f);
        // Starting at -23, away from the battery zone, the lock stays and plugCount stays at 2.
        Assert.True(!Gone("Lock 1") && p.plugCount == 2);
        Do("click -34 1.5");
        Do("wait 1");
        Assert.Equal(new[] { "working", "False" }, Host.Logs);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void DialogueFadesInAndIsClearedAfterTenSeconds()
    {
        var p = Level(2);
        Do("hold RightArrow 15");
        Assert.True(Gone("Dialogue"));
        // Walking into the Dialogue trigger removes it and fills the textbox, which starts mostly
        // transparent.
        Assert.StartsWith("Hello Zappi!", p.textbox.text);
        Assert.InRange(p.textbox.color.a, 0, 0.5f);
        Seconds(1);
        Assert.True(p.textbox.color.a >= 1);
        // Full alpha by one second, fading by 9.5 s, and the text is null by about 10.1 s.
        Seconds(8.5f);
        Assert.InRange(p.textbox.color.a, 0, 0.9f);
        Seconds(0.6f);
        Assert.Null(p.textbox.text);
    }

    [Fact]
    public void TheCameraFollowsCamPosSmoothly()
    {
        var p = Level();
        Do("hold RightArrow 25");
        var target = At("Camera Position");
        // After 25 frames the camera is between 0.5 and 0.2 short of its target.
        Assert.InRange(At("Main Camera").x, 0.5f, target.x - 0.2f);
        Seconds(1);
        Assert.Equal(target.x, At("Main Camera").x, 1);
        Assert.Equal(target.y, At("Main Camera").y, 1);
        Assert.Equal(-10, At("Main Camera").z);
    }

    [Fact]
    public void TheFairyFollowsItsPlaceAndFacesZappisWay()
    {
        var p = Level();
        Do("hold RightArrow 25");
        Seconds(3);
        // The fairy reaches Fairy Position's x within 0.1, stays at z = 0, and its sprite flips
        // with Zappi's facing.
        Assert.Equal(At("Fairy Position").x, At("Fairy").x, 1);
        Assert.Equal(0, At("Fairy").z);
        Assert.True(Get<SpriteRenderer>("Fairy").flipX);
        Do("hold LeftArrow 1");
        Assert.False(Get<SpriteRenderer>("Fairy").flipX);
    }

    [Fact]
    public void PlaySoundPlaysTheClipOnZappi()
    {
        var p = Level();
        p.PlaySound(p.soundEnemyDeath);
        var source = p.GetComponent<AudioSource>();
        Assert.True(source.clip == p.soundEnemyDeath && source.isPlaying);
    }

    [Theory]
    [InlineData(27, "wait 125")] // a cannon ball
    [InlineData(28.8f, "hold RightArrow 10")] // the cannon
    [InlineData(45.8f, "hold RightArrow 10")] // the plugbug
    [InlineData(36, "hold RightArrow 15")] // the nugget
    [InlineData(18, "wait 75")] // the moving block
    public void AHazardTakesAHeartAndTheLastSendsZappiToSpawn(float x, string command)
    {
        // Each case puts Zappi within reach of one hazard: one hit costs a heart, and Zappi is not
        // sent to the spawn point.
        var p = Level(x);
        Do(command);
        Assert.Equal(2, p.health);
        Assert.NotEqual(Spawn, p.transform.position);

        p = Level(x);
        // With one heart left, the same hit sends Zappi back near Spawn with all three hearts.
        p.health = 1;
        Do(command);
        Assert.True(p.health == 3 && Vector3.Distance(Spawn, p.transform.position) < 1);
    }
}
