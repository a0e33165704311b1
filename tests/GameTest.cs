using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays in a fresh world hosted as the example hosts it, on a store where
/// nothing is bought; Log holds what the host reported.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();

    protected GameTest()
    {
        Store.SetBought(false);
        Host.Start(Log.Add);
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
