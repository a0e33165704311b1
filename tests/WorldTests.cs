/*
 * Drives the Forest level through the GameTest helpers: each test drags or walks the dragon,
 * advances time with Host.Run, and then checks Player_Controller state, the dragon's transform and
 * rigidbody, and the logged event times returned by TimesOf. Each class's constructor loads the
 * level, and xUnit builds a new instance for every test, so each test begins right after its own
 * LoadLevel call. Timing matters, because every assert depends on how much time the drag and walk
 * helpers and the following Run calls have advanced.
 */
using UnityEngine;
using Xunit;

/// <summary>The dragon's world in the forest: landing, water, the zones, the camera and what is
/// seen on screen.</summary>
public class WorldTests : GameTest
{
    public WorldTests()
    {
        LoadLevel("Forest");
    }

    /// <summary>
    /// True when the first Collider2D on the dragon is not a trigger; only index 0 is checked, and
    /// it throws if the dragon has no collider.
    /// </summary>
    bool Solid
    {
        get { return !m_Dragon.GetComponents<Collider2D>()[0].isTrigger; }
    }

    [Fact]
    public void ADroppedDragonFallsLandsHardOnTheFloorAndWalksAgain()
    {
        DragBy(0f, 5f, 10);
        Assert.Equal(Player_Controller.State.DragEnd, m_Control._State);
        // A tenth of a second after release the collider is still a trigger, so the falling dragon
        // does not collide yet.
        Host.Run(0.1f);
        Assert.False(Solid);
        Host.Run(1f);
        Assert.NotEmpty(TimesOf("Player plays FallDown"));
        Assert.NotEmpty(TimesOf("sound started: dino_down"));
        Assert.True(Solid);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        // The floor puts the dragon at y -1, and walking afterwards keeps it there.
        Assert.Equal(-1f, m_Dragon.transform.position.y, 3);
        Walk(true, 0.5f);
        Assert.Equal(Player_Controller.State.Walk, m_Control._State);
        Assert.Equal(-1f, m_Dragon.transform.position.y, 3);
    }

    [Fact]
    public void DroppedIntoTheWaterItSwimsAndWalkingOutSplashes()
    {
        DragBy(-15f, 5f, 10);
        Host.Run(1.5f);
        Assert.NotEmpty(TimesOf("sound started: into_water"));
        Assert.Equal(Player_Controller.IdleState.SwimIdle, m_Control._IdleState);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        // The float height is sampled, and two more seconds must leave it unchanged to two
        // decimals, so the dragon neither sinks nor bobs.
        float afloat = m_Dragon.transform.position.y;
        Host.Run(2f);
        Assert.Equal(afloat, m_Dragon.transform.position.y, 2);

        Walk(true, 0.3f);
        Assert.Equal(Player_Controller.WalkState.SwimWalk, m_Control._WalkState);
        // After 0.3 s of walking it is still in the water with no splash; a further 3 s takes it
        // onto land, where the splash plays.
        Assert.Empty(TimesOf("sound started: water-splash_out"));
        Walk(true, 3f);
        Assert.NotEmpty(TimesOf("sound started: water-splash_out"));
        Assert.Equal(Player_Controller.WalkState.LandWalk, m_Control._WalkState);
    }

    [Fact]
    public void AnUpTriggerBouncesADroppedDragonWithOneReleaseSound()
    {
        DragBy(-4f, 4f, 10);
        Host.Run(0.6f);
        // Either still rising or already above -0.5 after 0.6 s, which a plain fall toward -1
        // would not give.
        Assert.True(m_Dragon.rigidbody2D.velocity.y > 0f || m_Dragon.transform.position.y > -0.5f);
        Host.Run(3f);
        int releases = 0;
        // Release sounds are numbered 1 to 4; exactly one of them may play in total, and no
        // FallDown means it never landed hard.
        for (int i = 1; i <= 4; i++)
        {
            releases += TimesOf("sound started: release_" + i).Count;
        }
        Assert.Equal(1, releases);
        Assert.Empty(TimesOf("Player plays FallDown"));
    }

    [Fact]
    public void TheCameraFollowsTheDragonWithinItsBoundsWhileFollowing()
    {
        Transform camera = Camera.main.transform;
        Walk(true, 1f);
        Host.Run(1f);
        Assert.Equal(m_Dragon.transform.position.x, camera.position.x, 3);
        Assert.Equal(0f, camera.position.y, 3);
        Assert.Equal(-10f, camera.position.z, 3);

        // Dragging 25 to the left stops the camera at x -15 rather than following the dragon.
        DragBy(-25f, 0f, 10);
        Assert.Equal(-15f, camera.position.x, 3);

        // With _IsFollow turned off, a further drag leaves the camera where it was.
        camera.GetComponent<CameraFollow>()._IsFollow = false;
        DragBy(8f, 0f, 10);
        Assert.Equal(-15f, camera.position.x, 3);
    }

    [Fact]
    public void ADragIsHeldAtTheLimitADropInTheZoneHandsTheDragonToGravityAndTheNextPressIsFree()
    {
        // Five up in five steps ends at y 4, so the dragon starts from the floor at -1.
        DragBy(0f, 5f, 5);
        Assert.Equal(4f, m_Dragon.transform.position.y, 3);
        // With the limit holding, the expected height is 3.8.
        DragBy(0f, -3f, 10);
        Assert.True(m_Dragon.GetComponent<UIDragObject>()._isLimit);
        // The first step's move gets through before the limit holds; each step in it lifts it 0.01.
        Assert.Equal(4f - 0.3f + 10 * 0.01f, m_Dragon.transform.position.y, 3);
        // One frame after the limit, the drag has ended and gravity has taken over: scale 3, all
        // colliders triggers, and a body that is not kinematic.
        Host.Run(Engine.FrameTime);
        Assert.Equal(Player_Controller.State.DragEnd, m_Control._State);
        Assert.Equal(3f, m_Dragon.rigidbody2D.gravityScale);
        Assert.All(m_Dragon.GetComponents<Collider2D>(), c => Assert.True(c.isTrigger));
        Assert.False(m_Dragon.rigidbody2D.isKinematic);
        float y = m_Dragon.transform.position.y;
        // The next drag is free of the limit: 2 up in 5 steps ends exactly 2 higher.
        DragBy(0f, 2f, 5);
        Assert.Equal(y + 2f, m_Dragon.transform.position.y, 3);
    }
}

public class ZoneTests : GameTest
{
    public ZoneTests()
    {
        LoadLevel("Forest");
    }

    [Fact]
    public void ASoftLandingTurnsItsFloorOffUntilTheDragonLeavesAndDampsItsTurning()
    {
        Collider2D branch = GameObject.Find("Branch").GetComponent<Collider2D>();
        DragBy(40f, 5f, 10);
        // While dragged, angularDrag is 0.05; it becomes 100 on the soft landing at -1 and 10 once
        // walking lifts the dragon off the branch.
        Assert.Equal(0.05f, m_Dragon.rigidbody2D.angularDrag);
        Host.Run(1.5f);
        Assert.False(branch.enabled);
        Assert.Equal(-1f, m_Dragon.transform.position.y, 3);
        Assert.Equal(100f, m_Dragon.rigidbody2D.angularDrag);
        Walk(true, 1.5f);
        Assert.True(branch.enabled);
        Assert.Equal(10f, m_Dragon.rigidbody2D.angularDrag);
    }

    [Fact]
    public void ADragonDraggedIntoTheGroundAnywhereIsPushedUpUprightAndLandsAgain()
    {
        DragBy(100f, 0f, 10);
        // The dragon is tilted 30 degrees and then pushed 2.2 down in a single step, into the
        // ground.
        m_Dragon.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
        DragBy(0f, -2.2f, 1);
        Host.Run(Engine.FrameTime);
        // Held still, then 24000 over the fixed step on a body of 20: 24 units/s up, less one step's
        // gravity.
        float gravity = 9.81f * m_Dragon.rigidbody2D.gravityScale * Engine.FrameTime;
        Assert.Equal(24f - gravity, m_Dragon.rigidbody2D.velocity.y, 2);
        Assert.Equal(0f, m_Dragon.transform.rotation.eulerAngles.z, 3);
        Host.Run(0.5f);
        Assert.Equal(Player_Controller.State.DragEnd, m_Control._State);
        // Half a second later it is still in DragEnd and above 1; two more seconds bring it back
        // to Stop at -1.
        Assert.True(m_Dragon.transform.position.y > 1f);
        Host.Run(2f);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        Assert.Equal(-1f, m_Dragon.transform.position.y, 3);
    }

    [Fact]
    public void AnObstacleStopsTheDragonWalkingLeftButNotRight()
    {
        Walk(false, 3f);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        // Walking left for 3 s ends between -6.8 and -6.5 with Idle played exactly once; walking
        // right then carries it past -6.
        Assert.InRange(m_Dragon.transform.position.x, -6.8f, -6.5f);
        Assert.Single(TimesOf("Player plays Idle"));
        Walk(true, 0.5f);
        Assert.Equal(Player_Controller.State.Walk, m_Control._State);
        Assert.True(m_Dragon.transform.position.x > -6f);
    }

    [Fact]
    public void PanickingMiceSurpriseTheWalkingDragonForTwoAndAHalfSeconds()
    {
        DragBy(55f, 2f, 10);
        Host.Run(1.5f);
        Walk(true, 0.5f);
        Host.Run(1f);
        // Assert.Single returns the only panic time, and mouse_up must start at that same time and
        // at no other.
        float panic = Assert.Single(TimesOf("Mice Load plays Mice_Panic"));
        Assert.Equal(new[] { panic }, TimesOf("sound started: mouse_up"));
        Assert.Equal(Player_Controller.ControlMode.SystemControl, m_Control._ControlMode);
        Assert.Equal(Player_Controller.State.Surprised, m_Control._State);
        Assert.False(m_Dragon.GetComponent<UIDragObject>().enabled);
        Host.Run(3f);
        // mouse_down comes exactly one second after the panic, to two decimals, and by then the
        // Mice Load object has been destroyed.
        Assert.Equal(panic + 1f, Assert.Single(TimesOf("sound started: mouse_down")), 2);
        Assert.Null(GameObject.Find("Mice Load"));
        // Exactly one of the three m_en sounds plays.
        int en = TimesOf("sound started: m_en_1").Count + TimesOf("sound started: m_en_2").Count + TimesOf("sound started: m_en_3").Count;
        Assert.Equal(1, en);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        Assert.True(m_Dragon.GetComponent<UIDragObject>().enabled);
        Assert.NotEmpty(TimesOf("Player plays Idle"));
    }

    [Fact]
    public void EachOfTwoMiceInQuickSuccessionGoesAgain()
    {
        // This start is 2.5 further right than in the single-mouse test.
        DragBy(57.5f, 2f, 10);
        Host.Run(1.5f);
        // In and out of the mice's zone, short of the surprise, and in again.
        Walk(true, 0.48f);
        Walk(false, 0.3f);
        Walk(true, 0.5f);
        Host.Run(2f);
        Assert.Equal(2, TimesOf("Mice Load plays Mice_Panic").Count);
        Assert.Null(GameObject.Find("Mice Load"));
    }

    [Fact]
    public void TheDoorFadesWhileTheDragonIsInIt()
    {
        SpriteRenderer door = GameObject.Find("Door").GetComponent<SpriteRenderer>();
        Walk(true, 0.2f);
        Host.Run(2f);
        // Inside the door its alpha settles at 0.6; once the dragon walks on, the alpha returns to
        // 1.
        Assert.Equal(0.6f, door.color.a, 2);
        Walk(true, 0.5f);
        Host.Run(1f);
        Assert.Equal(1f, door.color.a, 3);
    }

    [Fact]
    public void TheCaneIsThereOnlyOnScreenAndTheDragonPushesItAway()
    {
        // The cane is reached through CaneVisible because it starts inactive, and GameObject.Find
        // skips inactive objects.
        GameObject cane = GameObject.Find("CaneMarker").GetComponent<CaneVisible>()._Cane;
        Assert.False(cane.activeSelf);
        DragBy(13f, 2f, 10);
        Host.Run(1.5f);
        Assert.True(cane.activeSelf);
        Walk(true, 0.5f);
        // Walking into the cane pushes it right; dragging 15 back takes it off screen, and 0.1 s
        // later it is inactive.
        Assert.True(cane.rigidbody2D.velocity.x > 0f);
        DragBy(-15f, 0f, 10);
        Host.Run(0.1f);
        Assert.False(cane.activeSelf);
    }

    [Fact]
    public void AnAnimatorRunsOnlyOnScreen()
    {
        Animator windmill = GameObject.Find("Windmill").GetComponent<Animator>();
        // The Animator is disabled until a drag of 24 brings the windmill on screen, and it is
        // disabled again on the way back.
        Assert.False(windmill.enabled);
        DragBy(24f, 0f, 10);
        Assert.True(windmill.enabled);
        DragBy(-24f, 0f, 10);
        Assert.False(windmill.enabled);
    }

    [Fact]
    public void TheBackgroundsLeapfrogAsTheCameraPassesThemBothWays()
    {
        Transform bg1 = GameObject.Find("Background01").transform;
        DragBy(25f, 0f, 10);
        // Passing it to the right moves Background01 to local x 40; coming back 20 returns it to
        // 0.
        Assert.Equal(40f, bg1.localPosition.x, 3);
        DragBy(-20f, 0f, 10);
        Assert.Equal(0f, bg1.localPosition.x, 3);
    }

    [Fact]
    public void RainSwellsWhileItsCloudIsOnScreenAndFadesOutAfter()
    {
        AudioSource rain = null;
        // Keeps the AudioSource whose clip is rain_loop and otherwise keeps the earlier value; it
        // stays null until rain sounds, so the volume asserts throw if the rain never starts.
        Engine.Sounded += (source, started) => rain = source.clip.name == "rain_loop" ? source : rain;
        DragBy(30f, 0f, 10);
        Host.Run(0.1f);
        // The volume ramps up: between 0.2 and 0.5 after 0.1 s, and full after another second.
        Assert.InRange(rain.volume, 0.2f, 0.5f);
        Host.Run(1f);
        Assert.Equal(1f, rain.volume, 3);
        DragBy(-30f, 0f, 10);
        Host.Run(0.5f);
        // After leaving, the rain still plays but more quietly; only one start and one stop are
        // logged.
        Assert.True(rain.isPlaying && rain.volume < 1f);
        Host.Run(1f);
        Assert.Single(TimesOf("sound started: rain_loop"));
        Assert.Single(TimesOf("sound stopped: rain_loop"));
    }
}
