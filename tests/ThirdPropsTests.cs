/*
 * Covers the props that take several steps on both islands: bridges whose stones fall or whose
 * deck tilts, doors, a digger driven by touch, a sea monster, a portal lift, pool dives, a slide,
 * an elevator and a printer. Each test places the camera with GoTo, presses buttons or holds
 * fingers through Host, and runs time. It then checks the log, positions, colliders and the
 * controller's modes. Forest classes load their level in the constructor, paid islands are opened
 * with OpenPaidIsland, and DiveTests opens its island in each test. Moving off with GoTo and back
 * checks that a prop resets.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The forest's stone bridge and doors.</summary>
public class ForestPropTests : GameTest
{
    public ForestPropTests()
    {
        LoadLevel("Forest");
    }

    /// <summary>
    /// Counts every rock_crack sound started so far. One is expected per falling stone.
    /// </summary>
    int Cracks()
    {
        return TimesOf("sound started: rock_crack").Count;
    }

    [Fact]
    public void WalkingOntoTheStoneBridgeDropsItsStonesInTurnUntilItIsOffScreen()
    {
        GoTo(172f);
        Walk(true, 0.1f);
        Host.Run(1f);
        // Walking on from 172 brings at most one crack in the first second. Four seconds in, all
        // six stones have cracked, their colliders are off and each has fallen below -2.
        Assert.InRange(Cracks(), 0, 1);
        Host.Run(3f);
        Assert.Equal(6, Cracks());
        for (int i = 0; i < 6; i++)
        {
            Assert.False(GameObject.Find("BridgeCollider" + i).GetComponent<Collider2D>().enabled);
            Assert.True(GameObject.Find("BridgeStone" + i).transform.position.y < -2f);
        }

        // At 150 the bridge is off screen and rebuilt. Colliders are on, stones are back at -1.8,
        // and they are kinematic again so they hold until the next walk.
        GoTo(150f);
        for (int i = 0; i < 6; i++)
        {
            Assert.True(GameObject.Find("BridgeCollider" + i).GetComponent<Collider2D>().enabled);
            Assert.Equal(-1.8f, GameObject.Find("BridgeStone" + i).transform.position.y, 3);
            Assert.True(GameObject.Find("BridgeStone" + i).GetComponent<Rigidbody2D>().isKinematic);
        }
    }

    [Fact]
    public void ADragonDroppedOnAStoneDropsThemOutwardFromItEachOnce()
    {
        GoTo(177f);
        // Stone 2 first, then 1 and 3, 0 and 4, then 5: the earlier dropped, the lower by now.
        int[] order = { 2, 1, 3, 0, 4, 5 };
        // Neighbours in the order are compared pairwise. With i = 1, stone 2 must be below stone
        // 1; with i = 2, stone 1 below stone 3; and so on up to stone 4 below stone 5.
        for (int i = 1; i < order.Length; i++)
        {
            Assert.True(GameObject.Find("BridgeStone" + order[i - 1]).transform.position.y < GameObject.Find("BridgeStone" + order[i]).transform.position.y);
        }
        Host.Run(1f);
        // Six cracks in all means each stone fell once. The outermost stones, 0 and 5, have their
        // colliders off too.
        Assert.Equal(6, Cracks());
        Assert.False(GameObject.Find("BridgeCollider0").GetComponent<Collider2D>().enabled);
        Assert.False(GameObject.Find("BridgeCollider5").GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void AnArrowAtOneDoorTakesTheDragonOutOfTheOther()
    {
        // At 186 the dragon walks right toward the door for a second before the arrow is pressed.
        GoTo(186f);
        Walk(true, 0.1f);
        Host.Run(1f);
        Host.Tap(GameObject.Find("ArrowUp"));
        Host.Run(0.5f);
        // Entering the upper portal plays a jump and hides the dragon. Within a second it leaves
        // by the lower one with both portal sounds and a landing sound. UpPortal is gone once the
        // dragon is back at DownDoor.
        Assert.Single(TimesOf("UpPortal plays Player_EnterPortal"));
        Assert.Single(TimesOf("sound started: jump"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(1f);
        Assert.Single(TimesOf("sound started: protal_1"));
        Assert.Single(TimesOf("DownPortal plays Player_ExitProtal"));
        Assert.Single(TimesOf("sound started: protal_2"));
        Assert.Single(TimesOf("sound started: jump_land"));
        Host.Run(1f);
        AssertBackAt("DownDoor");
        Assert.Null(GameObject.Find("UpPortal"));
    }
}

/// <summary>The forest's digger, driven by fingers on either half of the screen.</summary>
public class DiggerTests : GameTest
{
    /// <summary>
    /// The digger's rig, which the fingers are held on. It is found only after the constructor's
    /// boarding steps, so it exists only from then on.
    /// </summary>
    GameObject m_Digger;

    public DiggerTests()
    {
        // Each test starts on board: JumpUpDigger has started and EngineStart is sent directly.
        // After two seconds the camera follows DiggerView and rests at 230.
        LoadLevel("Forest");
        GoTo(233f);
        Host.Tap(GameObject.Find("DiggerButton"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("DiggerDriver plays JumpUpDigger"));
        Assert.False(m_Dragon.activeSelf);
        m_Digger = GameObject.Find("DiggerRig");
        GameObject.Find("DiggerDriver").SendMessage("EngineStart");
        Host.Run(2f);
        Assert.Single(TimesOf("sound started: engine_start"));
        Assert.Same(GameObject.Find("DiggerView").transform, Camera.main.GetComponent<CameraFollow>()._Target);
        Assert.Equal(230f, Camera.main.transform.position.x, 3);
    }

    /// <summary>A finger held on the left (or right) half of the screen for that long.</summary>
    void Drive(bool left, float seconds)
    {
        // The finger is 100 pixels in from the left or right edge and 300 up. Which half of the
        // screen it is on sets the direction: the left drives the digger left.
        Vector2 at = new Vector2(left ? 100f : Screen.width - 100f, 300f);
        // The finger goes down on m_Digger with Ground passed along, is held for the given time,
        // then lifted at the same point.
        Host.FingerDown(m_Digger, at, GameObject.Find("Ground"));
        Host.Run(seconds);
        Host.FingerUp(m_Digger, at);
    }

    [Fact]
    public void TheDiggerPushesBothStonesHomeAndTheDragonJumpsDownHappy()
    {
        float start = GameObject.Find("Digger").transform.position.x;
        Drive(true, 1f);
        Assert.Single(TimesOf("sound started: digger_1_down"));
        Assert.Single(TimesOf("DiggerDriver plays DiggerDrive"));
        // One second on the left moves the digger 2 units left, to one decimal place, with the low
        // engine loop louder than 0.4. Letting go returns it to DiggerIdle.
        Assert.Equal(start - 2f, GameObject.Find("Digger").transform.position.x, 1);
        // The audio source is picked from the audio manager object's sources by its clip's name.
        Assert.True(Array.Find(App.MgrAudio.gameObject.GetComponents<AudioSource>(), a => a.clip.name == "engine_loop_low").volume > 0.4f);
        Assert.Single(TimesOf("DiggerDriver plays DiggerIdle"));

        Drive(true, 2f);
        // Two more seconds on the left push both stones, one rocks_hit each. A second later the
        // dragon jumps down happy and the button is removed, as the site is done.
        Assert.Equal(2, TimesOf("sound started: rocks_hit").Count);
        Host.Run(1f);
        Assert.Single(TimesOf("DiggerDriver plays HappyJumpDownDigger"));
        Assert.Null(GameObject.Find("DiggerButton"));
        Host.Run(2f);
        AssertBackAt("DiggerOrigin");

        // EngineClose, sent directly, stops the loop and plays the stop sound.
        GameObject.Find("DiggerDriver").SendMessage("EngineClose");
        Assert.Single(TimesOf("sound stopped: engine_loop_low"));
        Assert.Single(TimesOf("sound started: engine_stop"));

        // Out of sight, the site is set up again, and the stones stay where they are put.
        GoTo(120f);
        GoTo(233f);
        Assert.Equal(224f, GameObject.Find("DiggerStone0").transform.position.x, 3);
        Host.Tap(GameObject.Find("DiggerButton"));
        Host.Run(0.5f);
        // Boarding again works: there are now two JumpUpDigger starts in all.
        Assert.Equal(2, TimesOf("DiggerDriver plays JumpUpDigger").Count);
    }

    [Fact]
    public void AfterTheFirstStoneTheBackButtonLetsTheDragonJumpDown()
    {
        Drive(true, 1.7f);
        Host.Run(1f);
        // 1.7 s on the left gets the first stone home. Once it has, the back button's collider is
        // on.
        Assert.True(GameObject.Find("DiggerBackButton").GetComponent<Collider2D>().enabled);
        Host.Tap(GameObject.Find("DiggerBackButton"));
        Host.Run(0.6f);
        // The back button's jump is JumpDownDigger rather than the happy one, and it also ends at
        // DiggerOrigin.
        Assert.Single(TimesOf("DiggerDriver plays JumpDownDigger"));
        Host.Run(1.2f);
        AssertBackAt("DiggerOrigin");

        // It jumped off with the arm lowered onto the stone in the ground: back on board, off the
        // stone and driving right, the arm comes up again.
        Host.Tap(GameObject.Find("DiggerButton"));
        Host.Run(2.5f);
        Drive(false, 0.5f);
        Drive(false, 0.5f);
        Host.Run(0.3f);
        // localRotation.z is the quaternion's z component, not an angle. Zero means the arm has no
        // turn about z.
        Assert.Equal(0f, GameObject.Find("DiggerArm1").transform.localRotation.z, 3);
    }
}

/// <summary>The mountain's bridge, sea monster and portal lift.</summary>
public class MountainRideTests : GameTest
{
    public MountainRideTests()
    {
        OpenPaidIsland("Mountain");
    }

    /// <summary>
    /// The bridge tilts clockwise, so eulerAngles.z reads just below 360, and 360 minus it gives
    /// the tilt in positive degrees: z 351 gives 9. Flat, z reads 0 and this gives 360, so the end
    /// of the test reads eulerAngles directly.
    /// </summary>
    static float Tilt()
    {
        return 360f - GameObject.Find("RotatingBridge").transform.localRotation.eulerAngles.z;
    }

    [Fact]
    public void TheBridgeTiltsByWhereTheDragonStandsUntilItIsOffScreen()
    {
        GoTo(156f);
        Host.Tap(GameObject.Find("BridgeButton"));
        Host.Run(0.6f);
        // The tilt follows the dragon's x as (x - 150) × 1.5. Here 9 matches x 156, and GoTo 155
        // gives 7.5. Standing on the bridge turns off the sea monster's button.
        Assert.Equal(9f, Tilt(), 1);
        Assert.False(GameObject.Find("SeaMonsterButton").GetComponent<Collider2D>().enabled);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);

        Walk(true, 0.1f);
        Host.Run(1f);
        Assert.Equal((m_Dragon.transform.position.x - 150f) * 1.5f, Tilt(), 1);
        GoTo(155f);
        Assert.Equal(7.5f, Tilt(), 1);

        // Dropped onto the tilted bridge near its pivot, it turns the bridge there.
        DragBy(-3f, 4f, 10);
        Host.Run(0.6f);
        // During the drop, control is SystemControl. 1.5 s after it the tilt is 3, matching x 152
        // after moving 3 left from 155.
        Assert.Equal(Player_Controller.ControlMode.SystemControl, m_Control._ControlMode);
        Host.Run(0.9f);
        Assert.Equal(3f, Tilt(), 1);
        // Walked to the end, the tail tips it all the way.
        Walk(true, 2.1f);
        // Walking right for 2.1 s gives a tilt of 21, which by the same rule is x 164.
        Host.Run(1.5f);
        Assert.Equal(21f, Tilt(), 1);

        GoTo(135f);
        // At 135 the bridge is off screen: flat again, with its button enabled.
        Assert.Equal(0f, GameObject.Find("RotatingBridge").transform.localRotation.eulerAngles.z, 3);
        Assert.True(GameObject.Find("BridgeButton").GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void TheSeaMonsterHurriesToSurpriseTheDragonAndPatrolsAgain()
    {
        Monster monster = GameObject.Find("SeaMonsterPath").GetComponent<Monster>();
        GoTo(172.5f);
        Host.Tap(GameObject.Find("SeaMonsterButton"));
        Host.Run(0.3f);
        // Once pressed, the monster hurries at speed 6. After the surprise it patrols again at 2,
        // with _Move set.
        Assert.Equal(6f, monster._Speed);
        Host.Run(1.5f);
        Assert.Single(TimesOf("SeaMonster Load plays SeaMonster_Up"));
        Assert.Single(TimesOf("Player_SeaMonster Load plays Player_SeaMonster"));
        Assert.Null(GameObject.Find("SeaMonster"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(4f);
        Assert.Equal(1, Surprises());
        AssertBackAt("SeaMonsterPlayerStart");
        Assert.Equal(2f, monster._Speed);
        Assert.True(monster._Move);
        Assert.NotNull(GameObject.Find("SeaMonster"));
    }

    [Fact]
    public void ThePortalDropsTheDragonDownItsShaftAndTheLiftCarriesItUp()
    {
        GoTo(193f);
        Host.Tap(GameObject.Find("PortalButton"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("EnterPortal plays Player_EnterPortal"));
        Assert.Single(TimesOf("sound started: jump"));
        Assert.False(m_Dragon.activeSelf);
        // The lift has dropped below -2 as the dragon goes in. 0.6 s later the dragon shows in the
        // shaft, between -6 and -3.
        Assert.True(GameObject.Find("PortalLift").transform.position.y < -2f);
        Host.Run(0.6f);
        Assert.True(m_Dragon.activeSelf);
        Assert.InRange(m_Dragon.transform.position.y, -6f, -3f);
        Host.Run(2f);
        Assert.Single(TimesOf("sound started: falling-deflating-hit"));
        Assert.Single(TimesOf("DustLeft plays Dust"));
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        Host.Run(1f);
        // The landing raises dust and gives control back. A second later the lift has carried the
        // dragon up to (198, -1).
        Assert.Equal(198f, m_Dragon.transform.position.x, 3);
        Assert.Equal(-1f, m_Dragon.transform.position.y, 2);

        // Dropped on the button, it rides once, though tapped during the drop's wait.
        GoTo(193f);
        DropOnAndTap("PortalButton", 2f);
        // Two Player_EnterPortal starts in all: the first ride plus one for the drop. The tap
        // during the drop's wait adds no extra ride.
        Assert.Equal(2, TimesOf("EnterPortal plays Player_EnterPortal").Count);
    }
}

/// <summary>The dives from a pool's water: the cave on the sky island, the fish and the pearl on
/// the mountain.</summary>
public class DiveTests : GameTest
{
    /// <summary>Drops the dragon into the pool at x and lets it swim there.</summary>
    void SwimAt(float x)
    {
        // Moves across by the gap between x and the dragon's x, and 5 up. Two seconds later the
        // dragon must be in SwimIdle.
        DragBy(x - m_Dragon.transform.position.x, 5f, 10);
        Host.Run(2f);
        Assert.Equal(Player_Controller.IdleState.SwimIdle, m_Control._IdleState);
    }

    /// <summary>Back under control after a dive, the dragon has surfaced: it swims right out of
    /// the pool onto the land.</summary>
    void SwimOut()
    {
        // Five seconds walking right takes the dragon out of the pool. On land it stands at y -1.
        Walk(true, 5f);
        Host.Run(1f);
        Assert.Equal(Player_Controller.IdleState.LandIdle, m_Control._IdleState);
        Assert.Equal(-1f, m_Dragon.transform.position.y, 2);
    }

    /// <summary>The cave puts the dragon at the spot on arrival, and the MovePosition it asked for
    /// in that step lands after, as in Unity: the dragon is within one step's move (0.1) of it.</summary>
    void AssertWithinAStep(string spot)
    {
        Assert.InRange(Vector3.Distance(GameObject.Find(spot).transform.position, m_Dragon.transform.position), 0f, 0.1f);
    }

    [Fact]
    public void TheDragonDivesIntoTheCaveFromTheWaterButNotFromLand()
    {
        OpenPaidIsland("SkyIsland");
        Host.Tap(GameObject.Find("CaveButton"));
        Host.Run(0.5f);
        // From land the button does nothing: control stays with the player.
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);

        SwimAt(-16f);
        Host.Tap(GameObject.Find("CaveButton"));
        // From the water the tap puts the controller in Dive at once, before any time runs.
        Assert.Equal(Player_Controller.State.Dive, m_Control._State);
        Host.Run(0.9f);
        AssertWithinAStep("CaveStart");
        Host.Run(2f);
        Assert.Single(TimesOf("sound started: bubbles_underwater"));
        AssertWithinAStep("CaveMouth");
        Host.Run(0.8f);
        Assert.Single(TimesOf("sound started: swipe-collect"));
        Host.Run(1.2f);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        Assert.Equal(Player_Controller.IdleState.LandIdle, m_Control._IdleState);
        // The dive ends on land at (-8.5, -1) with the dragon stopped and the water back to its
        // Interaction type.
        Assert.Equal(-8.5f, m_Dragon.transform.position.x, 2);
        Assert.Equal(-1f, m_Dragon.transform.position.y, 2);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        Assert.Equal(Water.Type.Interaction, GameObject.Find("Water").GetComponent<Water>()._Type);
    }

    [Fact]
    public void YellowFishSwimUpToTheDivingDragonAndBack()
    {
        OpenPaidIsland("Mountain");
        SwimAt(-16f);
        Host.Tap(GameObject.Find("FishButton"));
        Host.Run(1.3f);
        // Within 1.3 s the dragon is within 0.2 of FishTarget. Half a second on, the bite clip has
        // started and the dragon is hidden until 1.8 s later.
        Assert.InRange(Vector3.Distance(GameObject.Find("FishTarget").transform.position, m_Dragon.transform.position), 0f, 0.2f);
        Assert.NotNull(GameObject.Find("YellowFish Load"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("BitFace Load plays Player_BitFace"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(1.8f);
        Assert.True(m_Dragon.activeSelf);
        Host.Run(1f);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        Assert.NotEmpty(TimesOf("sound started: water-splash_out"));
        // The fish turn around twice, going by the two TurnAround starts, and then their load
        // object is removed.
        Assert.Equal(2, TimesOf("YellowFish Load plays YellowFish_TurnAround").Count);
        Assert.Null(GameObject.Find("YellowFish Load"));
        SwimOut();
    }

    [Fact]
    public void TheDragonDivesForThePearlAtTheNearerBoat()
    {
        OpenPaidIsland("Mountain");
        SwimAt(-16f);
        Host.Tap(GameObject.Find("PearlButton"));
        Host.Run(2f);
        Assert.Single(TimesOf("Player_Pearl Load plays Player_Pearl"));
        Assert.Single(TimesOf("Clam plays Pearl"));
        // From -16 the nearer boat is BoatLeft, and the pearl load object is parented to it.
        Assert.Equal(GameObject.Find("BoatLeft").transform, GameObject.Find("Player_Pearl Load").transform.parent);
        Assert.False(m_Dragon.activeSelf);
        Host.Run(3.5f);
        Assert.Single(TimesOf("Clam plays Empty"));
        // The dive ends with the dragon at x -18 and control back with the player.
        Assert.Equal(-18f, m_Dragon.transform.position.x, 2);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        Host.Run(1f);
        Assert.NotEmpty(TimesOf("sound started: water-splash_out"));
        SwimOut();
    }

    [Fact]
    public void ThePearlTappedDuringTheFishDiveRidesAndTheBiteStillGivesControlBack()
    {
        OpenPaidIsland("Mountain");
        SwimAt(-14f);
        Host.Tap(GameObject.Find("FishButton"));
        Host.Run(0.5f);
        Host.Tap(GameObject.Find("PearlButton"));
        // From -14, the pearl is tapped half a second into the fish dive. After twelve seconds
        // each clip has run once and control is back, so the later tap neither repeats the bite
        // nor keeps control from the player.
        Host.Run(12f);
        Assert.Single(TimesOf("Clam plays Pearl"));
        Assert.Single(TimesOf("BitFace Load plays Player_BitFace"));
        Assert.True(m_Dragon.activeSelf);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
    }
}

/// <summary>The sky island's slide and elevator.</summary>
public class SkyRideTests : GameTest
{
    public SkyRideTests()
    {
        OpenPaidIsland("SkyIsland");
    }

    [Fact]
    public void TheDragonClimbsAndSpinsDownTheSlideThenSlidesDownFromItsTop()
    {
        GoTo(171f);
        Host.Tap(GameObject.Find("SlideUpButton"));
        Host.Run(0.8f);
        // During the climb the slide mask is at alpha 0.3 and the camera follows the climbing
        // object. The camera returns to the dragon at SlideEnd, and the mask returns to 1 half a
        // second later.
        Assert.Equal(0.3f, Alpha("SlideMask"), 3);
        GameObject climb = GameObject.Find("Player_PlaySlideUp Load");
        Assert.Single(TimesOf("Player_PlaySlideUp Load plays Player_PlaySlideUp"));
        Assert.Single(TimesOf("Flowers plays Flower_Down"));
        Assert.Same(climb.transform, Camera.main.GetComponent<CameraFollow>()._Target);
        // Open and Close are sent directly. The climb's z rotation stays between 128 and 129
        // through both.
        climb.SendMessage("Open");
        Host.Run(0.5f);
        Assert.InRange(climb.transform.localRotation.eulerAngles.z, 128f, 129f);
        climb.SendMessage("Close");
        Host.Run(0.5f);
        Assert.InRange(climb.transform.localRotation.eulerAngles.z, 128f, 129f);
        Host.Run(3.3f);
        AssertBackAt("SlideEnd");
        Assert.Same(m_Dragon.transform, Camera.main.GetComponent<CameraFollow>()._Target);
        Host.Run(0.5f);
        Assert.Equal(1f, Alpha("SlideMask"), 3);

        GoTo(181f);
        Host.Tap(GameObject.Find("SlideDownButton"));
        Host.Run(1f);
        Assert.Single(TimesOf("Player_PlaySlideDown Load plays Player_PlaySlideDown"));
        Assert.Single(TimesOf("Grass plays Grass_Swing"));
        // Leaves_Flap is matched by suffix because three leaf objects play it. Leaf2 runs its clip
        // at 1.3 speed.
        Assert.Equal(3, Log.FindAll(line => line.EndsWith(" plays Leaves_Flap")).Count);
        Assert.Equal(1.3f, GameObject.Find("Leaf2").GetComponent<Animator>().speed);
        Host.Run(2.7f);
        Assert.Single(TimesOf("Grass plays Grass_Idle"));
        AssertBackAt("SlideFoot");
    }

    [Fact]
    public void TheElevatorLiftsTheDragonToThePlatformAndTheOtherButtonBringsItDown()
    {
        GoTo(194.5f);
        Host.Tap(GameObject.Find("ElevatorDownButton"));
        Host.Run(0.5f);
        // From the ground at 194.5, ElevatorDownButton starts the ride up and is removed while the
        // ride lasts.
        Assert.Single(TimesOf("LiftRider plays Elevator_PlayerJumpDownEnter"));
        Assert.False(m_Dragon.activeSelf);
        Assert.Null(GameObject.Find("ElevatorDownButton"));
        Host.Run(1f);
        Assert.Single(TimesOf("KuytDragon Load plays Elevator_DragonBefore"));
        Host.Run(2f);
        Assert.Single(TimesOf("sound started: rope_loop"));
        // Two seconds into the lift the right pedal is at 10.17 and the left gear at 180 degrees.
        // Both rope leaves are hidden.
        Assert.Equal(10.17f, GameObject.Find("PedalRight").transform.position.y, 2);
        Assert.Equal(180f, GameObject.Find("GearLeft").transform.localRotation.eulerAngles.z, 1);
        Assert.False(GameObject.Find("RopeLeaf").GetComponent<SpriteRenderer>().enabled);
        Assert.False(GameObject.Find("RopeFalseLeaf").GetComponent<SpriteRenderer>().enabled);
        Host.Run(2f);
        AssertBackAt("ElevatorUp");
        Host.Run(1f);
        // At the top the dragon stands at y 11.
        Assert.Equal(11f, m_Dragon.transform.position.y, 2);

        // From left of its spot, the dragon walks right to it.
        Walk(false, 0.3f);
        // After walking left for 0.3 s the dragon is left of 198.5, the case where it must first
        // walk right to its spot.
        Assert.True(m_Dragon.transform.position.x < 198.5f);
        Host.Tap(GameObject.Find("ElevatorUpButton"));
        Host.Run(2.8f);
        Assert.Single(TimesOf("KuytDragon Load plays Elevator_DragonAfter"));
        Assert.True(GameObject.Find("RopeLeaf").GetComponent<SpriteRenderer>().enabled);
        Host.Run(2.6f);
        AssertBackAt("ElevatorDownLeft");
        // Back at ElevatorDownLeft, the ground button has returned and the platform's button is
        // gone.
        Assert.NotNull(GameObject.Find("ElevatorDownButton"));
        Assert.Null(GameObject.Find("ElevatorUpButton"));

        // Dropped on the platform, it lands there.
        DragBy(5.5f, 14f, 10);
        // Dropped 5.5 right and 14 up, the dragon comes to a stop on the platform at y 11.
        Host.Run(1.5f);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        Assert.Equal(11f, m_Dragon.transform.position.y, 3);
    }
}

/// <summary>The mountain's printer, its print steps sent as its clip would.</summary>
public class PrinterTests : GameTest
{
    [Fact]
    public void ThePrinterPrintsAPropThatTheDragonEatsOrPlaysWith()
    {
        OpenPaidIsland("Mountain");
        GoTo(213f);
        Host.Tap(GameObject.Find("PrinterButton"));
        Host.Run(0.5f);
        GameObject printer = GameObject.Find("Printer");
        Assert.Single(TimesOf("OpenSwitch Load plays Player_OpenSwitch"));
        Assert.Single(TimesOf("Printer plays Player_OpenSwitch"));
        // The printer's clip runs at 0.7 speed. The lid and the dragon are hidden while it runs.
        Assert.Equal(0.7f, printer.GetComponent<Animator>().speed);
        Assert.False(m_Dragon.activeSelf);
        Assert.False(GameObject.Find("PrinterLid").GetComponent<SpriteRenderer>().enabled);

        printer.SendMessage("RandomInitProp");
        // _PropIndex picks one of the five prints. Indices 0 to 2 (IceCream, Cake, Cheese) are
        // eaten; 3 and 4 are played with.
        int n = printer.GetComponent<Player_OpenSwitch>()._PropIndex;
        string[] prints = { "IceCream", "Cake", "Cheese", "SpaceCraft", "Rockets" };
        // The chosen print's state is matched by suffix, because the name of the object playing it
        // is not fixed here.
        Assert.NotEmpty(Log.FindAll(line => line.EndsWith(" plays " + prints[n])));
        printer.SendMessage("ChangeSprite");
        printer.SendMessage("InitNewPropAndDelete");
        // The four messages run the rest of the print in order. 0.3 s later the dragon is back
        // with control, the eat button fully shown, the lid visible and the load object gone.
        printer.SendMessage("UnLoad3DPrintAni");
        Host.Run(0.3f);
        Assert.True(m_Dragon.activeSelf);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        Assert.Equal(1f, Alpha("PrinterEatButton"), 3);
        Assert.Null(GameObject.Find("OpenSwitch Load"));
        Assert.True(GameObject.Find("PrinterLid").GetComponent<SpriteRenderer>().enabled);

        Host.Tap(GameObject.Find("PrinterEatButton"));
        Host.Run(1f);
        // For n 0 to 2 the dragon eats: one Player_EatFood0 start, the dragon hidden and the print
        // removed. For n 3 or 4 the print's body plays its _Start clip, such as "RocketsBody plays
        // Rockets_Start", and one surprise follows.
        if (n < 3)
        {
            Assert.Single(Log.FindAll(line => line.Contains("Player_EatFood Load plays Player_EatFood0")));
            Assert.False(m_Dragon.activeSelf);
            Assert.Null(GameObject.Find(prints[n]));
        }
        else
        {
            Assert.Single(TimesOf(prints[n] + "Body plays " + prints[n] + "_Start"));
            Host.Run(0.6f);
            Assert.Equal(1, Surprises());
        }
        Host.Run(3f);
        Assert.True(m_Dragon.activeSelf);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        // Either way, three seconds later the dragon is back under control and the print is gone.
        Assert.Null(GameObject.Find(prints[n]));
    }
}
