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

    bool Solid
    {
        get { return !m_Dragon.GetComponents<Collider2D>()[0].isTrigger; }
    }

    [Fact]
    public void ADroppedDragonFallsLandsHardOnTheFloorAndWalksAgain()
    {
        DragBy(0f, 5f, 10);
        Assert.Equal(Player_Controller.State.DragEnd, m_Control._State);
        Host.Run(0.1f);
        Assert.False(Solid);
        Host.Run(1f);
        Assert.NotEmpty(TimesOf("Player plays FallDown"));
        Assert.NotEmpty(TimesOf("sound started: dino_down"));
        Assert.True(Solid);
        Assert.Equal(Player_Controller.State.Stop, m_Control._State);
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
        float afloat = m_Dragon.transform.position.y;
        Host.Run(2f);
        Assert.Equal(afloat, m_Dragon.transform.position.y, 2);

        Walk(true, 0.3f);
        Assert.Equal(Player_Controller.WalkState.SwimWalk, m_Control._WalkState);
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
        Assert.True(m_Dragon.rigidbody2D.velocity.y > 0f || m_Dragon.transform.position.y > -0.5f);
        Host.Run(3f);
        int releases = 0;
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

        DragBy(-25f, 0f, 10);
        Assert.Equal(-15f, camera.position.x, 3);

        camera.GetComponent<CameraFollow>()._IsFollow = false;
        DragBy(8f, 0f, 10);
        Assert.Equal(-15f, camera.position.x, 3);
    }

    [Fact]
    public void ADragIsHeldAtTheLimitAndADropInTheZoneHandsTheDragonToGravity()
    {
        Vector2 was = Physics2D.gravity;
        Physics2D.gravity = new Vector2(0f, 0f);
        try
        {
            DragBy(0f, 5f, 5);
            float lifted = m_Dragon.transform.position.y;
            DragBy(0f, -3f, 10);
            Assert.True(m_Dragon.GetComponent<UIDragObject>()._isLimit);
            // One step's move gets through before the limit holds; what is left is the speed it had.
            Assert.InRange(m_Dragon.transform.position.y, lifted - 0.5f, lifted);
        }
        finally
        {
            Physics2D.gravity = was;
        }
        Host.Run(Engine.FrameTime);
        Assert.Equal(Player_Controller.State.DragEnd, m_Control._State);
        Assert.Equal(3f, m_Dragon.rigidbody2D.gravityScale);
        Assert.All(m_Dragon.GetComponents<Collider2D>(), c => Assert.True(c.isTrigger));
        Assert.False(m_Dragon.rigidbody2D.isKinematic);
    }
}
