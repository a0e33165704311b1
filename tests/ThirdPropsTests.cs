using UnityEngine;
using Xunit;

/// <summary>The forest's stone bridge and doors.</summary>
public class ForestPropTests : GameTest
{
    public ForestPropTests()
    {
        LoadLevel("Forest");
    }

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
        Assert.InRange(Cracks(), 0, 1);
        Host.Run(3f);
        Assert.Equal(6, Cracks());
        for (int i = 0; i < 6; i++)
        {
            Assert.False(GameObject.Find("BridgeCollider" + i).GetComponent<Collider2D>().enabled);
            Assert.True(GameObject.Find("BridgeStone" + i).transform.position.y < -2f);
        }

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
        for (int i = 1; i < order.Length; i++)
        {
            Assert.True(GameObject.Find("BridgeStone" + order[i - 1]).transform.position.y < GameObject.Find("BridgeStone" + order[i]).transform.position.y);
        }
        Host.Run(1f);
        Assert.Equal(6, Cracks());
        Assert.False(GameObject.Find("BridgeCollider0").GetComponent<Collider2D>().enabled);
        Assert.False(GameObject.Find("BridgeCollider5").GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void AnArrowAtOneDoorTakesTheDragonOutOfTheOther()
    {
        GoTo(186f);
        Walk(true, 0.1f);
        Host.Run(1f);
        Host.Tap(GameObject.Find("ArrowUp"));
        Host.Run(0.5f);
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

/// <summary>The mountain's bridge, sea monster and portal lift.</summary>
public class MountainRideTests : GameTest
{
    public MountainRideTests()
    {
        Store.SetBought(true);
        LoadLevel("Mountain");
        Host.Run(1.2f);
        Host.Tap(GameObject.Find("Sleep"));
        Host.Run(2.6f);
    }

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
        Assert.Equal(9f, Tilt(), 1);
        Assert.False(GameObject.Find("SeaMonsterButton").GetComponent<Collider2D>().enabled);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);

        Walk(true, 0.1f);
        Host.Run(1f);
        Assert.Equal((m_Dragon.transform.position.x - 150f) * 1.5f, Tilt(), 1);
        GoTo(155f);
        Assert.Equal(7.5f, Tilt(), 1);

        GoTo(135f);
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
        Assert.Equal(6f, monster._Speed);
        Host.Run(1.5f);
        Assert.Single(TimesOf("SeaMonster Load plays SeaMonster_Up"));
        Assert.Single(TimesOf("Player_SeaMonster Load plays Player_SeaMonster"));
        Assert.Null(GameObject.Find("SeaMonster"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(4f);
        Assert.Single(Log.FindAll(line => line.EndsWith("sound started: a01") || line.EndsWith("sound started: a02") || line.EndsWith("sound started: a03")));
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
        Assert.True(GameObject.Find("PortalLift").transform.position.y < -2f);
        Host.Run(0.6f);
        Assert.True(m_Dragon.activeSelf);
        Assert.InRange(m_Dragon.transform.position.y, -6f, -3f);
        Host.Run(2f);
        Assert.Single(TimesOf("sound started: falling-deflating-hit"));
        Assert.Single(TimesOf("DustLeft plays Dust"));
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        Host.Run(1f);
        Assert.Equal(198f, m_Dragon.transform.position.x, 3);
        Assert.Equal(-1f, m_Dragon.transform.position.y, 2);
    }
}
