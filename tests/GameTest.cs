using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays in a fresh world hosted as the example hosts it, on a store where
/// nothing is bought, past the game's first run; Log holds what the host reported.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();

    protected GameTest()
    {
        Store.SetBought(false);
        Host.Start(Log.Add);
        // The forest opens as on a later run, without the birth, unless a test asks for it.
        Scenes.FirstRun = false;
    }

    public void Dispose()
    {
        Store.SetBought(false);
        Engine.Reset();
    }

    /// <summary>Loads the level and runs the frame that builds it.</summary>
    protected static void Load(string level)
    {
        Application.LoadLevel(level);
        Host.Run(Engine.FrameTime);
    }

    protected GameObject m_Dragon;
    protected Player_Controller m_Control;

    /// <summary>Loads an island's level and lets it settle.</summary>
    protected void LoadLevel(string island)
    {
        Load(island);
        Host.Run(0.1f);
        m_Dragon = GameObject.FindGameObjectWithTag("Player");
        m_Control = m_Dragon.GetComponent<Player_Controller>();
    }

    /// <summary>Loads a paid island, bought, and brings the dragon out of the island's opening with
    /// a press: basking on the sky island, asleep and dreaming on the mountain.</summary>
    protected void OpenPaidIsland(string island)
    {
        Store.SetBought(true);
        LoadLevel(island);
        Host.Run(1.2f);
        Host.Tap(GameObject.Find(island == "Mountain" ? "Sleep" : "BaskLoopParent"));
        Host.Run(2.6f);
    }

    /// <summary>How many times the dragon's surprise sounded: a01, a02 or a03.</summary>
    protected int Surprises()
    {
        return Log.FindAll(line => line.EndsWith("sound started: a01") || line.EndsWith("sound started: a02") || line.EndsWith("sound started: a03")).Count;
    }

    /// <summary>A finger down this many pixels right (or left, when negative) of the dragon.</summary>
    protected Vector2 BesideDragon(float pixels)
    {
        return (Vector2)Camera.main.WorldToScreenPoint(m_Dragon.transform.position) + new Vector2(pixels, 0f);
    }

    /// <summary>A finger held down right (or left) of the dragon for that long, over the ground.</summary>
    protected void Walk(bool right, float seconds)
    {
        Vector2 at = BesideDragon(right ? 200f : -200f);
        Host.FingerDown(m_Dragon, at, GameObject.Find("Ground"));
        Host.Run(seconds);
        Host.FingerUp(m_Dragon, at);
    }

    /// <summary>Drags the dragon by that many world units, in steps of a frame each, and drops it.</summary>
    protected void DragBy(float x, float y, int steps)
    {
        Host.Drag(m_Dragon, new Vector2(x, y) * (Screen.height / (2f * Camera.main.orthographicSize)), steps);
    }

    /// <summary>Drops the dragon by x onto a prop's button and taps the button once it has landed,
    /// during the drop's one-second wait, then lets the prop play.</summary>
    protected void DropOnAndTap(string button, float x)
    {
        DragBy(x, 0.7f, 10);
        Host.Run(0.4f);
        Host.Tap(GameObject.Find(button));
        Host.Run(2f);
    }

    /// <summary>Drags the dragon over to x, drops it and lets it land.</summary>
    protected void GoTo(float x)
    {
        DragBy(x - m_Dragon.transform.position.x, 2f, 10);
        Host.Run(1.5f);
    }

    protected static float Alpha(string name)
    {
        return GameObject.Find(name).GetComponent<SpriteRenderer>().color.a;
    }

    /// <summary>The ride is over: the dragon stands shown at the spot, under the player's control,
    /// and the camera follows it again.</summary>
    protected void AssertBackAt(string spot)
    {
        Assert.True(m_Dragon.activeSelf);
        AssertNear(GameObject.Find(spot).transform.position, m_Dragon.transform.position);
        Assert.Equal(Player_Controller.ControlMode.PlayerControl, m_Control._ControlMode);
        Assert.True(Camera.main.GetComponent<CameraFollow>()._IsFollow);
    }

    /// <summary>The game times at which the host reported exactly this.</summary>
    protected List<float> TimesOf(string report)
    {
        List<float> times = new List<float>();
        foreach (string line in Log)
        {
            int s = line.IndexOf("s  ", StringComparison.Ordinal);
            if (line.Substring(s + 3) == report)
            {
                times.Add(float.Parse(line.Substring(0, s), CultureInfo.InvariantCulture));
            }
        }
        return times;
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
    }

    /// <summary>Each gap between the times lies in [min, max], with a frame's leeway.</summary>
    protected static void AssertGaps(List<float> times, float min, float max)
    {
        for (int i = 1; i < times.Count; i++)
        {
            float gap = times[i] - times[i - 1];
            Assert.InRange(gap, min - 0.03f, max + 0.03f);
        }
    }
}
