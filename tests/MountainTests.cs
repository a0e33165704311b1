using UnityEngine;
using Xunit;

/// <summary>The mountain's props, tried from its level once the game is bought.</summary>
public class MountainTests : GameTest
{
    public MountainTests()
    {
        Store.SetBought(true);
        LoadLevel("Mountain");
        // The mountain opens with the dragon asleep; once it dreams, a press wakes it.
        Host.Run(1.2f);
        Host.Tap(GameObject.Find("Sleep"));
        Host.Run(2.6f);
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
        Assert.Null(GameObject.Find("Sand"));
        Assert.NotNull(GameObject.Find("SandShape0"));
        Host.Run(4f);
        AssertBackAt("SandLeft");
        Assert.Null(GameObject.Find("SandButton"));
        Assert.Null(GameObject.Find("PlaySand Load"));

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
        Assert.Equal(0.5f, GameObject.Find("PlaySoil Load").GetComponent<Animator>().speed);
        Assert.False(m_Dragon.activeSelf);
        Host.Run(5.6f);
        Assert.Equal(36f, Camera.main.transform.position.x, 3);
        Assert.Equal(0f, Camera.main.transform.position.y, 3);
        Host.Run(0.6f);
        AssertBackAt("SoilEnd");
        Assert.Null(GameObject.Find("PlaySoil Load"));
    }

    [Fact]
    public void TheSkunkDarkensTheMaskAndTheDragonFaints()
    {
        GoTo(42.5f);
        Host.Tap(GameObject.Find("SkunkButton"));
        Host.Run(1f);
        Assert.Equal(0.4f, Alpha("SkunkMask"), 3);
        Assert.Single(TimesOf("Skunk Load plays Skunk"));
        Assert.Null(GameObject.Find("SkunkScene"));
        Host.Run(0.6f);
        Assert.Single(TimesOf("Player_Faint Load plays Player_Faint"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(2.8f);
        Assert.Equal(1f, Alpha("SkunkMask"), 3);
        AssertBackAt("SkunkStart");
        Assert.NotNull(GameObject.Find("SkunkScene"));
        Assert.Null(GameObject.Find("Skunk Load"));
        Assert.Null(GameObject.Find("Player_Faint Load"));
    }

    [Fact]
    public void TheTyrannosaurusFrightensTheDragonAndRunsOnlyWhileItsHeadIsSeen()
    {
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
        Assert.Single(Log.FindAll(line => line.EndsWith("sound started: a01") || line.EndsWith("sound started: a02") || line.EndsWith("sound started: a03")));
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
    }
}
