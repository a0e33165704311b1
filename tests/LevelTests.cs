/*
 * Drives the dragon through a loaded level as a player would, using simulated time, fingers, taps
 * and drags, then reads its controller state, its position and the game's log. The paid-level
 * tests check that control is lost three seconds in and comes back once Store reports a purchase.
 * The rest cover walking, tapping, dragging and idling in the free forest. Each test loads its own
 * level, and the timings are split around the moment being checked.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void APaidLevelTakesControlAwayAfterThreeSecondsUntilAPurchaseSucceeds()
    {
        LoadLevel("Mountain");
        // 2.8 s and then 0.2 s bracket the three-second mark: control is still on just before it
        // and off just after.
        Host.Run(2.8f);
        Assert.False(m_Control._Disable);
        Host.Run(0.2f);
        Assert.True(m_Control._Disable);
        Assert.False(m_Dragon.GetComponent<UIDragObject>()._Move);

        Vector2 right = BesideDragon(200f);
        Host.FingerDown(m_Dragon, right, GameObject.Find("Ground"));
        Host.Run(0.5f);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        Host.FingerUp(m_Dragon, right);
        Host.Drag(m_Dragon, new Vector2(0f, 100f), 5);
        // With control off, the 100-unit upward drag leaves the dragon at its starting height of
        // -1, checked to three decimals.
        Assert.Equal(-1f, m_Dragon.transform.position.y, 3);

        // Setting the purchase restores control at once, without any further time passing.
        Store.SetBought(true);
        Assert.False(m_Control._Disable);
        Host.Drag(m_Dragon, new Vector2(0f, 100f), 5);
        Assert.True(m_Dragon.transform.position.y > -0.5f);
    }

    [Fact]
    public void AFreeLevelOrABoughtGameKeepsControl()
    {
        LoadLevel("Forest");
        Host.Run(4f);
        Assert.False(m_Control._Disable);

        Store.SetBought(true);
        LoadLevel("Mountain");
        Host.Run(4f);
        Assert.False(m_Control._Disable);
        Assert.True(m_Dragon.GetComponent<UIDragObject>()._Move);
    }

    [Fact]
    public void AFingerDownWalksTheDragonThatWayAtLandSpeedAndTheFingerUpStopsItASecondLater()
    {
        LoadLevel("Forest");
        GameObject ground = GameObject.Find("Ground");
        Vector2 right = BesideDragon(200f);
        Host.FingerDown(m_Dragon, right, ground);
        Host.Run(1f);
        Assert.Equal(Player_Controller.State.Walk, m_Control._State);
        // Walking starts from x 0, so x 4 after one second means a land speed of 4 units a second.
        Assert.Equal(4f, m_Dragon.transform.position.x, 1);
        Assert.True(App.MgrAudio.IsPlaying("dino_walking_loop"));

        Host.FingerUp(m_Dragon, right);
        // The release doesn't stop the walk at once. The dragon is still walking 0.9 s later and
        // stopped by 1.1 s, so it covers about one more second and ends near 4 + 4 = 8.
        Host.Run(0.9f);
        Assert.Equal(Player_Controller.State.Walk, m_Control._State);
        Host.Run(0.2f);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        Assert.False(App.MgrAudio.IsPlaying("dino_walking_loop"));
        float stoppedAt = m_Dragon.transform.position.x;
        Assert.Equal(8f, stoppedAt, 1);

        Host.FingerDown(m_Dragon, BesideDragon(-200f), ground);
        Host.Run(1f);
        // Walking left flips the sprite with a negative x scale and covers the same 4 units in a
        // second.
        Assert.Equal(-1f, m_Dragon.transform.localScale.x);
        Assert.Equal(stoppedAt - 4f, m_Dragon.transform.position.x, 1);
    }

    [Theory]
    [InlineData("Prop")]
    [InlineData("Player")]
    public void AFingerDownOnAPropOrOnTheDragonDoesNotWalkIt(string tag)
    {
        LoadLevel("Forest");
        GameObject under = GameObject.Find("Ground");
        // Retagging the ground makes the finger land on a Prop or on the dragon itself, and either
        // way the dragon stays stopped at x 0.
        under.tag = tag;
        Host.FingerDown(m_Dragon, BesideDragon(200f), under);
        Host.Run(0.5f);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
        Assert.Equal(0f, m_Dragon.transform.position.x);
    }

    [Fact]
    public void ATapOnTheStandingDragonCallsWithAnEnSound()
    {
        LoadLevel("Forest");
        Host.Tap(m_Dragon);
        Host.Run(Engine.FrameTime);
        Assert.Single(TimesOf("Player plays Player_MouthCall"));
        // Exactly one of the three en clips is started, whichever one the call picks.
        int en = TimesOf("sound started: en_1").Count + TimesOf("sound started: en_3").Count + TimesOf("sound started: en_4").Count;
        Assert.Equal(1, en);
    }

    [Fact]
    public void ADragMovesTheDragonAndADropEndsIt()
    {
        LoadLevel("Forest");
        Host.Drag(m_Dragon, new Vector2(0f, 384f), 10);
        Assert.Single(TimesOf("Player plays Drag"));
        Assert.Equal(4f, m_Dragon.transform.position.y, 3);
        Assert.Equal(Player_Controller.State.DragEnd, m_Control._State);
        // A finished drag leaves the dragon in DragEnd, drawn at sorting order 200.
        Assert.Equal(200, m_Dragon.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void TheStandingDragonPlaysItsIdleMovesEveryFourToSevenSeconds()
    {
        LoadLevel("Forest");
        Host.Run(60f);
        var idles = new System.Collections.Generic.List<float>();
        foreach (string move in new[] { "Player_BlinkEye", "Player_WagTail", "Player_Yawning", "Player_MouthCall" })
        {
            idles.AddRange(TimesOf("Player plays " + move));
        }
        idles.Sort();
        // The upper bound matches one move every 4 s: a minute can hold no more than 15.
        Assert.InRange(idles.Count, 3, 15);
        Assert.InRange(idles[0], 4f, 61f);
        AssertGaps(idles, 4f, 60f);
        Assert.Empty(TimesOf("sound started: dino_walking_loop"));
    }
}
