using UnityEngine;
using Xunit;

/// <summary>The sky island's props, tried from its level once the game is bought.</summary>
public class SkyIslandTests : GameTest
{
    public SkyIslandTests()
    {
        Store.SetBought(true);
        LoadLevel("SkyIsland");
        // The island opens with the dragon basking; a press brings it out.
        Host.Tap(GameObject.Find("BaskLoopParent"));
        Host.Run(1.5f);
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
        Assert.Equal(0.8f, load.GetComponent<Animator>().speed);
        Assert.False(GameObject.Find("Pachycephalosaur").GetComponent<SpriteRenderer>().enabled);
        Assert.False(m_Dragon.activeSelf);
        Host.Run(2f);
        Assert.Equal(18f, Camera.main.transform.position.x, 3);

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
        Assert.True(TimesOf("Crocodile plays Crocodile_Idle").Count >= 2);
        AssertGaps(TimesOf("Crocodile plays Crocodile_Idle"), 1f, 3f);

        Host.Tap(GameObject.Find("CrocodileButton"));
        Host.Run(0.5f);
        Assert.Single(TimesOf("Player_Crocodile Load plays Player_Crocodile"));
        Assert.Null(GameObject.Find("CrocodileSprite"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(35.6f, Camera.main.transform.position.x, 3);
        Assert.Single(Log.FindAll(line => line.EndsWith("sound started: a01") || line.EndsWith("sound started: a02") || line.EndsWith("sound started: a03")));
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
        AssertNear(GameObject.Find("CottonCandyLeft").transform.position, m_Dragon.transform.position);

        GameObject load = GameObject.Find("EatCottonCandy Load");
        load.SendMessage("CreatCandy", 1);
        load.SendMessage("CreatEatCandyAni", 0);
        Host.Run(0.5f);
        Assert.Single(TimesOf("PlayerEat plays Eat"));
        Assert.False(m_Dragon.activeSelf);
        string eaten = Log.Find(line => line.Contains(" plays CottonCandy0"));
        Assert.NotNull(eaten);
        GameObject candy = GameObject.Find(eaten.Substring(eaten.IndexOf("Candy"), 6));
        float top = candy.transform.position.y;

        load.SendMessage("CandyDown");
        Host.Run(0.5f);
        Assert.True(candy.transform.position.y < top);
        Assert.True(candy.GetComponent<SpriteRenderer>().color.a < 1f);
        Host.Run(1f);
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

        GoTo(95f);
        Assert.Single(TimesOf("SmallMushroom plays Mushroom_Loop"));
        Assert.NotNull(GameObject.Find("MushroomButton"));
    }
}
