/*
 * Checks the baby dragon's hatching on a first run, its jump with its mother and the mother's
 * idle, by loading the forest and reading the log and the scene. Scenes.FirstRun is set before
 * LoadLevel because the hatch is already logged right after the load, with no time run.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The egg and the mother at the forest's start.</summary>
public class MotherTests : GameTest
{
    [Fact]
    public void OnTheFirstRunTheBabyHatchesAndOnLaterOnesItIsShownAtOnce()
    {
        Scenes.FirstRun = true;
        LoadLevel("Forest");
        AudioSource forest = Array.Find(App.MgrAudio.gameObject.GetComponents<AudioSource>(), s => s.clip.name == "nature_forest_loop");
        Assert.True(forest.isPlaying);
        // The forest ambience loops at volume 0.3 from the moment the level loads.
        Assert.Equal(0.3f, forest.volume);
        Assert.Single(TimesOf("Born Load plays Player_Born"));
        Assert.Null(GameObject.Find("Egg"));
        Assert.False(m_Dragon.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(Player_Controller.ControlMode.SystemControl, m_Control._ControlMode);
        Host.Run(3.7f);
        Assert.True(m_Dragon.GetComponent<SpriteRenderer>().enabled);
        AssertBackAt("BornPos");
        Assert.Null(GameObject.Find("Born Load"));

        // The log keeps its lines across loads, so a count still at one shows the reload played no
        // second hatch.
        LoadLevel("Forest");
        Assert.True(m_Dragon.GetComponent<SpriteRenderer>().enabled);
        Assert.Null(GameObject.Find("Egg"));
        Assert.Single(TimesOf("Born Load plays Player_Born"));
    }

    [Fact]
    public void TheBabyJumpsWithItsMotherAndComesBackWhereItWasBorn()
    {
        LoadLevel("Forest");
        GoTo(1.5f);
        Host.Tap(GameObject.Find("MotherButton"));
        Host.Run(1f);
        Assert.Single(TimesOf("WithMotherPlay Load plays PlayerJump_Left"));
        Assert.False(m_Dragon.activeSelf);
        Host.Run(0.5f);
        Assert.Single(TimesOf("Mother plays Player_Mother"));
        Host.Run(3.2f);
        AssertBackAt("BornPos");
        Assert.Null(GameObject.Find("WithMotherPlay Load"));

        // Dropped on the button, it jumps once, though tapped during the drop's wait.
        DropOnAndTap("MotherButton", 3f);
        // The pattern matches both jump directions, so two lines in all means the dropped round
        // jumped only once.
        Assert.Equal(2, Log.FindAll(line => line.Contains("WithMotherPlay Load plays PlayerJump_")).Count);
    }

    [Fact]
    public void TheMotherIdlesOnlyWhileHerHeadIsSeen()
    {
        LoadLevel("Forest");
        Host.Run(30f);
        // With idles at least 8 s apart, 30 s can hold no more than 4.
        Assert.InRange(TimesOf("Mother plays Player_MotherIdle").Count, 2, 4);
        AssertGaps(TimesOf("Mother plays Player_MotherIdle"), 8f, 14.02f);
        GoTo(30f);
        int idles = TimesOf("Mother plays Player_MotherIdle").Count;
        Host.Run(20f);
        // Once the view is at x 30, the idle count stays unchanged for 20 s.
        Assert.Equal(idles, TimesOf("Mother plays Player_MotherIdle").Count);
    }
}
