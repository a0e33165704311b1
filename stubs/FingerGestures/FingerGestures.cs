// Stand-in for the FingerGestures input library: the fingers down, and the finger down and up
// events that reach the scripts as OnFingerDown and OnFingerUp messages, sent by the host.
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    /// <summary>The screen positions of the fingers down; the host keeps it.</summary>
    public static readonly List<Vector2> Touches = new List<Vector2>();
}

public class FingerDownEvent
{
    /// <summary>Where the finger went down, on screen.</summary>
    public Vector2 Position { get; set; }
}

public class FingerUpEvent
{
    /// <summary>Where the finger went up, on screen.</summary>
    public Vector2 Position { get; set; }
}
