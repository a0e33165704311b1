/*
 * Exercises the sky island's props once the game is bought. Each test moves the camera to a prop
 * with GoTo, taps its button, advances time with Host.Run and reads the log for clip starts. It
 * checks that the dragon is hidden while the prop's own objects play and comes back at the prop's
 * end spot. Several tests then move off screen and back to check that the prop resets. BaskTests
 * covers the island's opening, where the dragon starts under the sunshade, both bought and
 * unbought.
 */
using UnityEngine;
using Xunit;

/// <summary>The sky island's props, tried from its level once the game is bought.</summary>
public class SkyIslandTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every Fact, so each test starts on a freshly opened island.
    /// </summary>
    public SkyIslandTests()
    {
        OpenPaidIsland("SkyIsland");
    }

    [Fact]
    public void TheSeesawRideEndsWhenItsClipPutsTheDragonAtTheEndSpot()
    {
        GoTo(11.5f);
        Assert.Equal(1f, Alpha("SeesawButton"), 3);
        Host.Tap(GameObject.Find("SeesawButton"));
        Host.Run(1f);
        GameObject load = GameObject.Find("Player_PlaySeesaw Load");
        Assert.Single(TimesOf("Player_PlaySeesaw Load plays Player_PlaySeesaw"));
        Assert.Single(TimesOf("Seesaw plays Player_PlaySeesaw"));
        // The ride's clip runs at 0.8 speed. The dragon and the Pachycephalosaur sprite stay
        // hidden while the ride's objects play, and the camera reaches 18 two seconds later.
        Assert.Equal(0.8f, load.GetComponent<Animator>().speed);
        Assert.False(GameObject.Find("Pachycephalosaur").GetComponent<SpriteRenderer>().enabled);
        Assert.False(m_Dragon.activeSelf);
        Host.Run(2f);
        Assert.Equal(18f, Camera.main.transform.position.x, 3);

        // Sending RestPlayerPos ends the ride at once. The dragon is then back at SeesawEnd, the
        // Pachycephalosaur shows again and the ride object is gone.
        GameObject.Find("Seesaw").SendMessage("RestPlayerPos");
        Host.Run(0.2f);
        AssertBackAt("SeesawEnd");
        Assert.True(GameObject.Find("Pachycephalosaur").GetComponent<SpriteRenderer>().enabled);
        Assert.Null(GameObject.Find("Player_PlaySeesaw Load"));
    }

    [Fact]
    public void TheCrocodileIdlesOnScreenAndScaresTheDragon()
    {
        GoTo(28f);
        Host.Run(6f);
        Animator crocodile = GameObject.Find("Crocodile").GetComponent<Animator>();
        Assert.True(crocodile.enabled);
        // Over six seconds on screen the idle repeats at least twice, 1 to 3 s apart, with the
        // animator enabled. At the end of the test the animator is off once the camera is at 50.
        Assert.True(TimesOf("Crocodile plays Crocodile_Idle").Count >= 2);
        AssertGaps(TimesOf("Crocodile plays Crocodile_Idle"), 1f, 3f);

        Host.Tap(GameObject.Find("CrocodileButton"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("Player_Crocodile Load plays Player_Crocodile"));
        Assert.Null(GameObject.Find("CrocodileSprite"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(0.5f);
        // Half a second into the scare the camera sits at 35.6 and one surprise has been counted.
        // The dragon and the crocodile sprite return 1.7 s later, before the dragon settles at
        // CrocodileStart.
        Assert.Equal(35.6f, Camera.main.transform.position.x, 3);
        Assert.Equal(1, Surprises());
        Host.Run(1.7f);
        Assert.True(m_Dragon.activeSelf);
        Assert.NotNull(GameObject.Find("CrocodileSprite"));
        Host.Run(0.4f);
        AssertBackAt("CrocodileStart");
        Assert.Null(GameObject.Find("Player_Crocodile Load"));

        GoTo(50f);
        Host.Run(0.1f);
        Assert.False(crocodile.enabled);
    }

    [Fact]
    public void TheDragonEatsCottonCandyFromTheNearerSide()
    {
        GoTo(43f);
        Host.Tap(GameObject.Find("CottonCandyButton"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("EatCottonCandy Load plays EatCottonCandyLeft"));
        Assert.Null(GameObject.Find("CottonCandyMachine"));
        // From 43 the left side is the nearer one. The dragon is placed at CottonCandyLeft and the
        // machine is removed while it eats.
        AssertNear(GameObject.Find("CottonCandyLeft").transform.position, m_Dragon.transform.position);

        GameObject load = GameObject.Find("EatCottonCandy Load");
        load.SendMessage("CreatCandy", 1);
        load.SendMessage("CreatEatCandyAni", 0);
        Host.Run(0.5f);
        Assert.Single(TimesOf("PlayerEat plays Eat"));
        Assert.False(m_Dragon.activeSelf);
        string eaten = Log.Find(line => line.Contains(" plays CottonCandy0"));
        Assert.NotNull(eaten);
        // Log lines read "<name> plays <state>". The first "Candy" in the line begins the eaten
        // candy's name, and six characters take it, so a line such as "Candy2 plays CottonCandy0"
        // yields Candy2.
        GameObject candy = GameObject.Find(eaten.Substring(eaten.IndexOf("Candy"), 6));
        float top = candy.transform.position.y;

        load.SendMessage("CandyDown");
        Host.Run(0.5f);
        // After CandyDown the candy is lower and partly transparent half a second later, and
        // destroyed a second after that.
        Assert.True(candy.transform.position.y < top);
        Assert.True(candy.GetComponent<SpriteRenderer>().color.a < 1f);
        Host.Run(1f);
        // Unity's overloaded == reports a destroyed object as null. Assert.Null would only see the
        // C# reference, which is still set.
        Assert.True(candy == null);

        load.SendMessage("RestPlayerState");
        Host.Run(0.2f);
        AssertBackAt("CottonCandyLeft");
        Assert.NotNull(GameObject.Find("CottonCandyMachine"));
        Assert.Null(GameObject.Find("EatCottonCandy Load"));
    }

    [Fact]
    public void ThreeBitesLeaveTheFlowerEatenUntilItLeavesTheScreen()
    {
        GoTo(58f);
        string[] left = { "Flower0", "Flower2", "Flower3" };
        // Each bite swaps Flower for the next partly eaten sprite: Flower0, then Flower2, then
        // Flower3. Six seconds per bite lets the dragon get back to FlowerLeft before the next
        // tap.
        foreach (string flower in left)
        {
            Host.Tap(GameObject.Find("FlowerButton"));
            Host.Run(1f);
            Assert.False(m_Dragon.activeSelf);
            Assert.NotNull(GameObject.Find(flower));
            Assert.Null(GameObject.Find("Flower"));
            Host.Run(5f);
            AssertBackAt("FlowerLeft");
        }
        Assert.Equal(3, TimesOf("PlayerEatFlowers Load plays PlayerEatFlower").Count);
        Assert.Null(GameObject.Find("FlowerButton"));

        // After the third bite the button is gone. Going to 80 takes the flower off screen, which
        // restores the whole flower and its button.
        GoTo(80f);
        Assert.NotNull(GameObject.Find("FlowerButton"));
        Assert.NotNull(GameObject.Find("Flower"));
        Assert.Null(GameObject.Find("Flower3"));
    }

    [Fact]
    public void TheMushroomIsEatenAndGrowsBackOffScreen()
    {
        GoTo(77f);
        Host.Tap(GameObject.Find("MushroomButton"));
        Host.Run(1f);
        Assert.Single(TimesOf("Player_EatMushroom Load plays Player_EatMushroom"));
        Assert.Single(TimesOf("SmallMushroom plays EatedMushroom_Right"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(4.1f);
        AssertBackAt("MushroomRight");
        Assert.Null(GameObject.Find("MushroomButton"));
        Assert.Null(GameObject.Find("Player_EatMushroom Load"));

        // At 95 the mushroom is off screen. It has grown back, shown by one Mushroom_Loop start,
        // and its button has returned.
        GoTo(95f);
        Assert.Single(TimesOf("SmallMushroom plays Mushroom_Loop"));
        Assert.NotNull(GameObject.Find("MushroomButton"));
    }

    [Fact]
    public void TheDragonBasksUnderTheSunshadeUntilPressed()
    {
        Host.Run(1f);
        Host.Tap(GameObject.Find("BaskButton"));
        Host.Run(1.2f);
        Assert.Single(TimesOf("Bask_Enter Load plays Bask_Enter"));
        Assert.Single(TimesOf("SunShade plays SunShade"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(1.5f);
        // While basking, Bask_Loop has started twice by now. Pressing BaskLoopParent closes the
        // sunshade and returns the dragon at BaskExit.
        Assert.Equal(2, TimesOf("Bask Load plays Bask_Loop").Count);

        Host.Tap(GameObject.Find("BaskLoopParent"));
        Host.Run(1.5f);
        Assert.Equal(2, TimesOf("SunShade plays SunShade_Close").Count);
        AssertBackAt("BaskExit");
        Assert.Null(GameObject.Find("Bask Load"));
    }

    [Fact]
    public void TheAnkylosaurusIdlesOnScreenAndLiesDownForTheDragon()
    {
        GoTo(88f);
        Host.Run(13f);
        // The three idle variants are summed, so over 13 s the scene plays 2 to 4 idles in any
        // mix.
        Assert.InRange(TimesOf("AnkylosaurusScene plays Ankylosaurus_Idle01").Count + TimesOf("AnkylosaurusScene plays Ankylosaurus_Idle02").Count
            + TimesOf("AnkylosaurusScene plays Ankylosaurus_Idle03").Count, 2, 4);

        Host.Tap(GameObject.Find("AnkylosaurusButton"));
        Host.Run(1.2f);
        Assert.Single(TimesOf("Ankylosaurus Load plays Ankylosaurus_LyingDown"));
        Assert.Single(TimesOf("PlayerPlay Load plays Player_Ankylosaurus"));
        // The tap moves the dragon to AnkylosaurusStart and removes the idle scene. Both come back
        // once the dragon is at AnkylosaurusEnd.
        AssertNear(GameObject.Find("AnkylosaurusStart").transform.position, m_Dragon.transform.position);
        Assert.Null(GameObject.Find("AnkylosaurusScene"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(3f);
        AssertBackAt("AnkylosaurusEnd");
        Assert.NotNull(GameObject.Find("AnkylosaurusScene"));
        Assert.Null(GameObject.Find("Ankylosaurus Load"));
    }

    [Fact]
    public void TheDragonsGrillAKebabOverTheFire()
    {
        GoTo(103f);
        Host.Run(10f);
        // Matching on "Idle0" counts every numbered idle state at once, 2 to 5 of them in ten
        // seconds. The state name is spelled as the log has it.
        Assert.InRange(Log.FindAll(line => line.Contains("BarbecueDragon plays DragonBarbeuce_Idle0")).Count, 2, 5);

        Host.Tap(GameObject.Find("BarbecueButton"));
        Host.Run(0.6f);
        Assert.Single(TimesOf("DragonBarbecue Load plays DragonBarbecue"));
        Assert.Single(TimesOf("PlayerBarbecue Load plays PlayerBarbecue"));
        Assert.Null(GameObject.Find("BarbecueDragon"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(1f);
        Assert.Single(TimesOf("BarbecueFire plays Fire_Up"));
        // The kebab is absent while the fire rises and appears about five seconds later, before
        // Fire_Down ends the ride at BarbecueEnd.
        Assert.Null(GameObject.Find("Kebab"));
        Host.Run(5f);
        Assert.NotNull(GameObject.Find("Kebab"));
        Host.Run(1f);
        Assert.Single(TimesOf("BarbecueFire plays Fire_Down"));
        AssertBackAt("BarbecueEnd");
        Assert.NotNull(GameObject.Find("BarbecueDragon"));
    }

    [Fact]
    public void TheBubbleMachineCarriesTheDragonOffAndTurnsItsRodBack()
    {
        GoTo(118f);
        Host.Tap(GameObject.Find("BubbleMachineButton"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("Player_BubbleMachine Load plays Player_BubbleMachine"));
        Assert.False(m_Dragon.activeSelf);
        Transform rod = GameObject.Find("ControlRod").transform;
        Host.Run(1.8f);
        // At 1.8 s the rod has turned to 310 degrees, checked to one decimal place.
        Assert.Equal(310f, rod.localRotation.eulerAngles.z, 1);
        Host.Run(3f);
        AssertBackAt("BubbleEndLeft");
        float turned = rod.localRotation.eulerAngles.z;
        // eulerAngles.z always reads in [0, 360), so a rod turned back to 0 may read just below
        // 360. Both ends are accepted.
        Assert.True(turned < 0.1f || turned > 359.9f);
        Assert.Null(GameObject.Find("Player_BubbleMachine Load"));
    }

    [Fact]
    public void TheDragonBowsAndPushesTheStoneWhichComesBackOnceAllIsOffScreen()
    {
        GoTo(133f);
        Host.Tap(GameObject.Find("HelpDragonButton"));
        Host.Run(1f);
        Assert.Single(TimesOf("PlayerBow Load plays Player_Bow"));
        Assert.Single(TimesOf("Dragon Load plays Stegosaurus"));
        Host.Run(2f);
        Assert.Single(TimesOf("PlayerPush Load plays Player_Push"));
        Host.Run(0.5f);
        // Once pushed, the Stone object is replaced by StoneMoved.
        Assert.Null(GameObject.Find("Stone"));
        Host.Run(3f);
        AssertBackAt("PushEnd");
        Assert.NotNull(GameObject.Find("StoneMoved"));

        Host.Run(2f);
        GoTo(134f);
        // Still on screen at 134, the button's collider is off, so the push can't be replayed. At
        // 110 it is all off screen: the stone is back, StoneMoved is gone and Stegosaurus_Tears
        // has started once.
        Assert.False(GameObject.Find("HelpDragonButton").GetComponent<Collider2D>().enabled);
        GoTo(110f);
        Assert.Single(TimesOf("Stegosaurus plays Stegosaurus_Tears"));
        Assert.NotNull(GameObject.Find("Stone"));
        Assert.Null(GameObject.Find("StoneMoved"));
    }

    [Fact]
    public void WalkingRightOntoTheLedgeJumpsTheDragonDownButWalkingLeftDoesNot()
    {
        GoTo(153f);
        Walk(false, 0.1f);
        Host.Run(1f);
        // From 153, walking left takes the dragon past 149 without a jump. The ledge only fires
        // when walking right, from 146.
        Assert.True(m_Dragon.transform.position.x < 149f);
        Assert.Empty(TimesOf("Player_JumpDown Load plays Player_JumpDown"));

        GoTo(146f);
        Walk(true, 0.1f);
        Host.Run(1.5f);
        Assert.Single(TimesOf("Player_JumpDown Load plays Player_JumpDown"));
        Assert.False(GameObject.Find("JumpTree").GetComponent<SpriteRenderer>().enabled);
        Assert.False(m_Dragon.activeSelf);
        Host.Run(2.4f);
        AssertBackAt("JumpDownEnd");
        // After the jump the camera settles at 155 and the dragon's body is dynamic again.
        // JumpTree, hidden during the clip, shows again.
        Assert.Equal(155f, Camera.main.transform.position.x, 2);
        Assert.False(m_Dragon.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(GameObject.Find("JumpTree").GetComponent<SpriteRenderer>().enabled);
    }
}

/// <summary>The sky island's opening: the dragon basks there until pressed.</summary>
public class BaskTests : GameTest
{
    [Fact]
    public void TheIslandOpensWithTheDragonBaskingAndAPressBringsItOutWithItsGlasses()
    {
        // Purchase is set before loading, so the opening already runs as bought.
        Store.SetBought(true);
        LoadLevel("SkyIsland");
        Assert.Single(TimesOf("sound started: small-stream_loop"));
        Assert.Single(TimesOf("Bask Load plays Bask_Loop"));
        Assert.False(m_Dragon.GetComponent<SpriteRenderer>().enabled);
        // The dragon starts with its sprite hidden under the sunshade, under SystemControl.
        Assert.Equal(Player_Controller.ControlMode.SystemControl, m_Control._ControlMode);
        GameObject.Find("Bask Load").SendMessage("Bask_loop");

        Host.Tap(GameObject.Find("BaskLoopParent"));
        // No time runs between the tap and these checks, so the singing stops and Bask_Exit starts
        // on the tap itself.
        Assert.Single(TimesOf("sound stopped: cartoon_singing_loop"));
        Assert.Single(TimesOf("Bask Load plays Bask_Exit"));
        Host.Run(0.7f);
        Assert.Single(TimesOf("SunShade plays SunShade_Close"));
        Host.Run(0.8f);
        AssertBackAt("BaskExit");
        Assert.True(m_Dragon.GetComponent<SpriteRenderer>().enabled);
        Host.Run(0.3f);
        // The glasses fade just after the dragon shows and are gone 0.8 s later. By then control
        // is enabled.
        Assert.True(GameObject.Find("Glasses").GetComponent<SpriteRenderer>().color.a < 1f);
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("Glasses"));
        Assert.False(m_Control._Disable);
    }

    [Fact]
    public void OnAnUnboughtIslandTheDragonComesOutOfTheSunshadeStillLocked()
    {
        LoadLevel("SkyIsland");
        Host.Run(3.1f);
        Host.Tap(GameObject.Find("BaskLoopParent"));
        Host.Run(1.5f);
        // Unbought, the same exit still runs, but control stays disabled and the dragon can't be
        // dragged.
        Assert.True(m_Dragon.GetComponent<SpriteRenderer>().enabled);
        Assert.True(m_Control._Disable);
        Assert.False(m_Dragon.GetComponent<UIDragObject>()._Move);
    }
}
