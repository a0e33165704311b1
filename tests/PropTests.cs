/*
 * Plays the forest's props as a player would, by walking up to them, tapping their buttons or
 * dropping the dragon on them. Each test checks the hand-over of control: the prop takes control
 * and hides the dragon, then gives control back at its end marker, with the scene it changed put
 * back.
 */
using UnityEngine;
using Xunit;

/// <summary>The props the dragon plays with, each tried from its level as a player would.</summary>
public class PropTests : GameTest
{
    [Fact]
    public void TheDragonBumpsTheTreeAndIsBackAtItsEndSpotThreeAndAHalfSecondsLater()
    {
        LoadLevel("Forest");
        GameObject button = GameObject.Find("BumpTreeButton");
        // The tree's button starts the level with its collider off.
        Assert.False(button.GetComponent<Collider2D>().enabled);
        GoTo(144f);
        Walk(true, 0.1f);
        Host.Run(1f);
        // After walking up to the tree and waiting a second, the button is fully opaque.
        Assert.Equal(1f, Alpha("BumpTreeButton"), 3);
        Host.Tap(button);
        Assert.Single(TimesOf("sound started: touch_blinking"));
        Assert.Equal(Player_Controller.ControlMode.SystemControl, m_Control._ControlMode);
        // A second tap while the prop is starting adds no blink sound, because control has already
        // been taken.
        Host.Tap(button);
        Assert.Single(TimesOf("sound started: touch_blinking"));
        Host.Run(0.6f);
        // 0.6 s after the tap, the bump plays on both the Load object and the tree, and the tree
        // sprite and apples are swapped for the fallen ones.
        Assert.Single(TimesOf("PlayerBumpTree Load plays Player_BumpTree"));
        Assert.Single(TimesOf("AppleTree plays Player_BumpTree"));
        Assert.False(m_Dragon.activeSelf);
        Assert.False(GameObject.Find("TreeSprite").GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(GameObject.Find("ApplesFallen"));
        Assert.Null(GameObject.Find("Apples"));
        // The camera stops following while the prop plays.
        Assert.False(Camera.main.GetComponent<CameraFollow>()._IsFollow);

        // 4.2 s after the tap, everything is put back and control is returned.
        Host.Run(3.6f);
        Assert.True(m_Dragon.activeSelf);
        AssertNear(GameObject.Find("BumpTreeEnd").transform.position, m_Dragon.transform.position);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        Assert.True(GameObject.Find("TreeSprite").GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(GameObject.Find("Apples"));
        Assert.Null(GameObject.Find("ApplesFallen"));
        Assert.True(Camera.main.GetComponent<CameraFollow>()._IsFollow);
        Assert.Null(GameObject.Find("PlayerBumpTree Load"));
        // A walk straight afterwards shows that control really is back.
        Walk(true, 0.3f);
        Assert.Equal(Player_Controller.State.Walk, m_Control._State);
    }

    [Fact]
    public void ADragonDroppedOnAButtonIsTakenAtOnceAndThePropStartsASecondLater()
    {
        LoadLevel("Forest");
        // DragBy(148f, 2f, 10) drops the dragon on the tree's button, which takes control within
        // 0.2 s.
        DragBy(148f, 2f, 10);
        Host.Run(0.2f);
        Assert.Equal(Player_Controller.ControlMode.SystemControl, m_Control._ControlMode);
        Assert.Empty(TimesOf("PlayerBumpTree Load plays Player_BumpTree"));
        // The bump has started by 1.4 s after the drop, and a drop never plays the tap's blink
        // sound.
        Host.Run(1.2f);
        Assert.Single(TimesOf("PlayerBumpTree Load plays Player_BumpTree"));
        Assert.Empty(TimesOf("sound started: touch_blinking"));
    }

    [Fact]
    public void TheDragonJumpsFromStakeToStakeAndBack()
    {
        LoadLevel("Forest");
        GoTo(157f);
        Walk(true, 0.1f);
        Host.Run(1f);
        Host.Tap(GameObject.Find("StakeLeftButton"));
        Host.Run(1f);
        Assert.Single(TimesOf("JumpStake Load plays JumpStake_Left"));
        // The jump's animator runs at half speed.
        Assert.Equal(0.5f, GameObject.Find("JumpStake Load").GetComponent<Animator>().speed);
        Assert.False(m_Dragon.activeSelf);
        Host.Run(4.5f);
        AssertNear(GameObject.Find("StakeRight").transform.position, m_Dragon.transform.position);
        // 5.5 s after the tap, the dragon stands on the right stake and the camera has followed it
        // to x 166.
        Assert.Equal(166f, Camera.main.transform.position.x, 1);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);

        Assert.Equal(1f, Alpha("StakeRightButton"), 3);
        Host.Tap(GameObject.Find("StakeRightButton"));
        // The jump back ends at the left stake within 5.2 s, after which the Load object is
        // removed.
        Host.Run(5.2f);
        Assert.Single(TimesOf("JumpStake Load plays JumpStake_Right"));
        AssertNear(GameObject.Find("StakeLeft").transform.position, m_Dragon.transform.position);
        Assert.Null(GameObject.Find("JumpStake Load"));
    }
}
