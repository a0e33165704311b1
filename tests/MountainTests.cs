/*
 * Tries each mountain prop in the bought game. The constructor opens the paid island, then each
 * test moves with GoTo, taps the prop's button and runs time. While a prop plays, the dragon is
 * hidden and a "Load" object runs the animation. When the play ends, AssertBackAt is given the
 * prop's end marker and the Load object is gone. Props that play changes are put back only after a
 * later GoTo takes the view elsewhere. SleepTests loads the mountain itself to see its sleeping
 * opening.
 */
using UnityEngine;
using Xunit;

/// <summary>The mountain's props, tried from its level once the game is bought.</summary>
public class MountainTests : GameTest
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so every test starts from a newly opened paid
    /// island.
    /// </summary>
    public MountainTests()
    {
        OpenPaidIsland("Mountain");
    }

    [Fact]
    public void PlayingInTheSandLeavesAShapeUntilTheSandpitLeavesTheScreen()
    {
        GoTo(13f);
        Host.Tap(GameObject.Find("SandButton"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("PlaySand Load plays PlaySand"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(1.6f);
        // 2.1 s after the tap, the sand has been replaced by its first shape.
        Assert.Null(GameObject.Find("Sand"));
        Assert.NotNull(GameObject.Find("SandShape0"));
        Host.Run(4f);
        AssertBackAt("SandLeft");
        Assert.Null(GameObject.Find("SandButton"));
        Assert.Null(GameObject.Find("PlaySand Load"));

        // The shape lasts only until this later GoTo, after which the pit and its button are as
        // they started.
        GoTo(35f);
        Assert.NotNull(GameObject.Find("SandButton"));
        Assert.NotNull(GameObject.Find("Sand"));
        Assert.Null(GameObject.Find("SandShape0"));
    }

    [Fact]
    public void TheSoilRidePansTheCameraWithinItsBoundsAndEndsAtTheEndSpot()
    {
        GoTo(28f);
        Host.Tap(GameObject.Find("SoilButton"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("PlaySoil Load plays PlaySoil"));
        // The ride's animator runs at half speed, which is why the ride lasts over six seconds.
        Assert.Equal(0.5f, GameObject.Find("PlaySoil Load").GetComponent<Animator>().speed);
        Assert.False(m_Dragon.activeSelf);
        Host.Run(5.6f);
        // 6.1 s into the ride, the camera stands at x 36, y 0.
        Assert.Equal(36f, Camera.main.transform.position.x, 3);
        Assert.Equal(0f, Camera.main.transform.position.y, 3);
        Host.Run(0.6f);
        AssertBackAt("SoilEnd");
        Assert.Null(GameObject.Find("PlaySoil Load"));

        // From the right the soil and its spots mirror: the dragon comes out on the left.
        Walk(false, 1f);
        Host.Tap(GameObject.Find("SoilButton"));
        Host.Run(8f);
        // Started from the right after walking left for a second, the mirrored ride puts the
        // dragon out at x 24, on the left.
        Assert.Equal(24f, m_Dragon.transform.position.x, 3);
        AssertBackAt("SoilEnd");
    }

    [Fact]
    public void TheSkunkDarkensTheMaskAndTheDragonFaints()
    {
        GoTo(42.5f);
        Host.Tap(GameObject.Find("SkunkButton"));
        Host.Run(1f);
        // A second after the tap, the mask is at alpha 0.4 and the skunk scene has been swapped
        // for its Load object.
        Assert.Equal(0.4f, Alpha("SkunkMask"), 3);
        Assert.Single(TimesOf("Skunk Load plays Skunk"));
        Assert.Null(GameObject.Find("SkunkScene"));
        Host.Run(0.6f);
        Assert.Single(TimesOf("Player_Faint Load plays Player_Faint"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(2.8f);
        // By 4.4 s the mask is back to full alpha and the skunk scene is restored.
        Assert.Equal(1f, Alpha("SkunkMask"), 3);
        AssertBackAt("SkunkStart");
        Assert.NotNull(GameObject.Find("SkunkScene"));
        Assert.Null(GameObject.Find("Skunk Load"));
        Assert.Null(GameObject.Find("Player_Faint Load"));
    }

    [Fact]
    public void TheTyrannosaurusFrightensTheDragonAndRunsOnlyWhileItsHeadIsSeen()
    {
        // The rex's animator is off until GoTo(56.6f) brings it into view, and off again after
        // GoTo(70f).
        Animator rex = GameObject.Find("RexScene").GetComponent<Animator>();
        Assert.False(rex.enabled);
        GoTo(56.6f);
        Assert.True(rex.enabled);
        Host.Tap(GameObject.Find("RexButton"));
        Host.Run(1f);
        Assert.Single(TimesOf("Tyrannosaurus Load plays Tyrannosaurus_Frigte Load"));
        Assert.Single(TimesOf("Player_Frightened Load plays Player_Frightened"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(2.3f);
        Assert.Equal(1, Surprises());
        Host.Run(3f);
        AssertBackAt("RexEnd");
        Assert.True(rex.enabled);
        Assert.Null(GameObject.Find("Player_Frightened Load"));

        GoTo(70f);
        Assert.False(rex.enabled);
    }

    [Fact]
    public void TheWoodpileFallsAndIsStackedAgainOffScreen()
    {
        GoTo(73f);
        Host.Tap(GameObject.Find("WoodPileButton"));
        Host.Run(1f);
        Assert.Single(TimesOf("Player_WoodPile Load plays Player_WoodPile"));
        // The standing woodpile is removed on the tap. The fallen pile, and the button's absence,
        // last until GoTo(95f).
        Assert.Null(GameObject.Find("WoodStart"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(2.2f);
        AssertBackAt("WoodPileEnd");
        Assert.NotNull(GameObject.Find("WoodEnd"));
        Assert.Null(GameObject.Find("WoodPileButton"));

        GoTo(95f);
        Assert.NotNull(GameObject.Find("WoodStart"));
        Assert.Null(GameObject.Find("WoodEnd"));
        Assert.NotNull(GameObject.Find("WoodPileButton"));

        // Dropped on the button, it starts once, though tapped during the drop's wait.
        GoTo(73f);
        // The earlier tap's play is in the count too, so two plays in all means the drop started
        // it only once.
        DropOnAndTap("WoodPileButton", 2f);
        Assert.Equal(2, TimesOf("Player_WoodPile Load plays Player_WoodPile").Count);
    }

    [Fact]
    public void TheDragonSleepsOnTheNearerSideAndWakesOnTheOther()
    {
        // The sleep button is tapped from the island's opening position, with no GoTo first, and
        // the dragon goes down facing right.
        Host.Tap(GameObject.Find("SleepButton"));
        Host.Run(0.3f);
        Assert.Single(TimesOf("PlayerSleep Load plays Player_SleepBerforeRight"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(2f);
        // 2.3 s in, the camera has panned to x -5 and the dream bubble holds a child.
        Assert.Equal(-5f, Camera.main.transform.position.x, 3);
        Assert.NotNull(GameObject.Find("DreamBubble").transform.GetChild(0));
        GameObject load = GameObject.Find("PlayerSleep Load");
        // The sorting events are sent straight to the Load object, as its animation would send
        // them, and each sets the order its name carries.
        load.SendMessage("ChangeSprite35");
        Assert.Equal(35, load.GetComponent<SpriteRenderer>().sortingOrder);
        load.SendMessage("ChangeSprite40");
        Assert.Equal(40, load.GetComponent<SpriteRenderer>().sortingOrder);

        Host.Tap(GameObject.Find("Sleep"));
        Host.Run(0.2f);
        Assert.Single(TimesOf("PlayerSleep Load plays Player_WakeUpRight"));
        // Waking empties the dream bubble, so GetChild(0) is expected to throw
        // ArgumentOutOfRangeException.
        Assert.Throws<System.ArgumentOutOfRangeException>(() => GameObject.Find("DreamBubble").transform.GetChild(0));
        Host.Run(2.4f);
        AssertBackAt("SleepLeft");
        Assert.Null(GameObject.Find("PlayerSleep Load"));
    }

    [Fact]
    public void EitherSidesButtonSetsTheMiceLunging()
    {
        GoTo(85.6f);
        Host.Tap(GameObject.Find("MiceButtonLeft"));
        Host.Run(1f);
        Assert.Single(TimesOf("LungingMouse Load plays LungingMouse"));
        Assert.Single(TimesOf("Mouse plays Mouse"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(1.3f);
        // The mouse animation plays a second time 2.3 s after the tap.
        Assert.Equal(2, TimesOf("Mouse plays Mouse").Count);
        Host.Run(2f);
        AssertBackAt("MiceEndLeft");
        Assert.Null(GameObject.Find("Mouse"));
        Assert.Null(GameObject.Find("LungingMouse Load"));

        GoTo(94.4f);
        Host.Tap(GameObject.Find("MiceButtonRight"));
        Host.Run(5f);
        // The right-hand button starts the same lunge, the second one in the log, and ends at the
        // right-hand marker.
        Assert.Equal(2, TimesOf("LungingMouse Load plays LungingMouse").Count);
        AssertBackAt("MiceEndRight");
    }

    [Fact]
    public void TheDragonPlaysBallWhichComesBackOnceOffScreen()
    {
        Host.Run(8f);
        // Before any tap, the ball game idles on its own, logging 3 to 11 idle lines in 8 s.
        Assert.InRange(Log.FindAll(line => line.Contains("BallGame plays KuytDragon_Idle0")).Count, 3, 11);
        GoTo(103f);
        Host.Tap(GameObject.Find("BallButton"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("Player_PlayBall Load plays Player_PlayBall"));
        Assert.True(GameObject.Find("Player_PlayBall Load").renderer.isVisible);
        Assert.Null(GameObject.Find("BallDragon"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(5.5f);
        AssertBackAt("BallEnd");
        Assert.NotNull(GameObject.Find("Player_PlayBall Load"));
        // After the play, the Load object stays and the button's collider is off, so the ball
        // can't be replayed until GoTo(125f) removes the Load object and brings the ball dragon
        // back.
        Assert.False(GameObject.Find("BallButton").GetComponent<Collider2D>().enabled);

        GoTo(125f);
        Assert.Null(GameObject.Find("Player_PlayBall Load"));
        Assert.NotNull(GameObject.Find("BallDragon"));
    }

    [Fact]
    public void TheSpringIslandBobsUntilTheSpringThrowsTheDragon()
    {
        Transform island = GameObject.Find("FloatingIsland").transform;
        float low = 20f, high = 0f;
        // 150 steps of 0.1 s sample 15 s of bobbing. Starting low at 20 and high at 0 lets the
        // first sample replace both.
        for (int i = 0; i < 150; i++)
        {
            Host.Run(0.1f);
            low = System.Math.Min(low, island.position.y);
            high = System.Math.Max(high, island.position.y);
        }
        Assert.InRange(high, 9.95f, 10.05f);
        Assert.InRange(low, 7.95f, 8.05f);

        GoTo(118f);
        Host.Tap(GameObject.Find("SpringButton"));
        // The tap sets the island to y 8.31 at once, before any time runs.
        Assert.Equal(8.31f, island.position.y, 3);
        Host.Run(0.5f);
        Assert.Single(TimesOf("SpringEvent Load plays Player_SpringEvent"));
        Assert.Single(TimesOf("SpringBoard plays Player_SpringEvent"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(0.6f);
        Assert.Single(TimesOf("sound started: spring_boing"));
        Host.Run(1.2f);
        AssertBackAt("SpringEnd");
        float stopped = island.position.y;
        Host.Run(1f);
        // After the throw ends, the island moves again.
        Assert.NotEqual(stopped, island.position.y);
    }

    [Fact]
    public void TheCameraFollowsTheTrampolinesDragonUntilOursIsBack()
    {
        GoTo(133f);
        Host.Tap(GameObject.Find("TrampolineButton"));
        Host.Run(0.5f);
        GameObject load = GameObject.Find("LoadTrampoline_Left");
        Assert.Single(TimesOf("LoadTrampoline_Left plays Player_TrampolineLeft"));
        Assert.Null(GameObject.Find("TrampolineBed"));
        // While the trampoline plays, the camera follows the Load object's first child instead of
        // the dragon.
        Assert.Same(load.transform.GetChild(0), Camera.main.GetComponent<CameraFollow>()._Target);
        load.SendMessage("TrampolineAfter");
        Assert.Equal(-15, load.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder);
        Host.Run(1f);
        // 1.5 s in, the camera stands at x 135.
        Assert.Equal(135f, Camera.main.transform.position.x, 3);
        Host.Run(2f);
        AssertBackAt("TrampolineEndLeft");
        Assert.Same(m_Dragon.transform, Camera.main.GetComponent<CameraFollow>()._Target);
        Assert.NotNull(GameObject.Find("TrampolineBed"));
        Assert.Null(GameObject.Find("LoadTrampoline_Left"));
    }
}

/// <summary>The mountain's opening: the dragon sleeps there until pressed.</summary>
public class SleepTests : GameTest
{
    [Fact]
    public void TheMountainOpensWithTheDragonAsleepAndAPressWakesIt()
    {
        // Set before the load, so the mountain opens as in the bought game, with the dragon
        // asleep.
        Store.SetBought(true);
        LoadLevel("Mountain");
        Assert.Single(TimesOf("sound started: lake_bg_loop"));
        Assert.Single(TimesOf("PlayerSleep Load plays Player_SleepIdle"));
        Assert.Null(GameObject.Find("SleepScene"));
        Assert.False(m_Dragon.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(Player_Controller.ControlMode.SystemControl, m_Control._ControlMode);
        Host.Run(1.2f);
        // The events the sleep animation would send are sent by hand, so the snoring loop is
        // running before the press stops it.
        GameObject.Find("PlayerSleep Load").SendMessage("SleepAudio");
        GameObject.Find("PlayerSleep Load").SendMessage("ChangeSprite35");

        Host.Tap(GameObject.Find("Sleep"));
        Assert.Single(TimesOf("sound started: bubble_pop"));
        Host.Run(0.2f);
        Assert.Single(TimesOf("PlayerSleep Load plays Player_WakeUpLeft"));
        Assert.Single(TimesOf("sound stopped: snoring_loop"));
        Host.Run(2.4f);
        AssertBackAt("SleepRight");
        Assert.True(m_Dragon.GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(GameObject.Find("SleepButton"));
    }
}
