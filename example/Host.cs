using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Unity's part as the host: it loads the levels the game asks for, advances game time, sends the
/// touches a player's fingers would cause, and reports what the game does.
/// </summary>
public static class Host
{
    static Action<string> s_Report;
    static string s_Dragon;
    static readonly Dictionary<Animator, KeyValuePair<string, float>> s_LastPlayed = new Dictionary<Animator, KeyValuePair<string, float>>();

    /// <summary>Starts a fresh game world whose levels are Scenes', reporting each level loaded,
    /// each sound started or stopped, each animation state played and each change of the dragon's
    /// state to report.</summary>
    public static void Start(Action<string> report)
    {
        Engine.Reset();
        FingerGestures.Touches.Clear();
        s_Report = report;
        s_Dragon = null;
        s_LastPlayed.Clear();
        Scenes.FirstRun = true;
        Engine.BuildLevel = level =>
        {
            Report("level loaded: " + level);
            Scenes.Build(level);
        };
        Engine.Played += Played;
        Engine.Sounded += (source, started) => Report("sound " + (started ? "started: " : "stopped: ") + source.clip.name);
    }

    /// <summary>Runs the game for that many seconds of game time.</summary>
    public static void Run(float seconds)
    {
        int frames = (int)Math.Round(seconds / Engine.FrameTime);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            Player_Controller control = player == null ? null : player.GetComponent<Player_Controller>();
            string dragon = control == null ? null : control._State.ToString();
            if (dragon != null && dragon != s_Dragon)
            {
                Report("dragon " + dragon + " at " + player.transform.position);
            }
            s_Dragon = dragon;
        }
    }

    /// <summary>A state told to play again each step is still the same playing: it is reported once.</summary>
    static void Played(Animator animator, string state)
    {
        KeyValuePair<string, float> last;
        bool again = s_LastPlayed.TryGetValue(animator, out last) && last.Key == state && Time.time - last.Value < Engine.FrameTime * 1.5f;
        s_LastPlayed[animator] = new KeyValuePair<string, float>(state, Time.time);
        if (!again)
        {
            Report(animator.name + " plays " + state);
        }
    }

    static void Report(string line)
    {
        s_Report(string.Format(CultureInfo.InvariantCulture, "{0,6:F2}s  {1}", Time.time, line));
    }

    /// <summary>A tap on go, as NGUI tells it: pressed, released, clicked. NGUI's camera finds an
    /// object only through an enabled collider on it: a tap on one without hits nothing.</summary>
    public static void Tap(GameObject go)
    {
        if (!Hit(go))
        {
            return;
        }
        Touch(go);
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnClick");
    }

    /// <summary>A finger going down on screen over the object under it; FingerGestures tells
    /// receiver.</summary>
    public static void FingerDown(GameObject receiver, Vector2 position, GameObject under)
    {
        Touch(under);
        FingerGestures.Touches.Add(position);
        receiver.SendMessage("OnFingerDown", new FingerDownEvent { Position = position });
    }

    public static void FingerUp(GameObject receiver, Vector2 position)
    {
        FingerGestures.Touches.Remove(position);
        receiver.SendMessage("OnFingerUp", new FingerUpEvent { Position = position });
    }

    /// <summary>Presses go, drags it by move (screen pixels) in steps, one a frame, and drops it.</summary>
    public static void Drag(GameObject go, Vector2 move, int steps)
    {
        if (!Hit(go))
        {
            return;
        }
        Touch(go);
        go.SendMessage("OnPress", true);
        go.SendMessage("OnDragStart");
        for (int i = 0; i < steps; i++)
        {
            go.SendMessage("OnDrag", move * (1f / steps));
            Run(Engine.FrameTime);
        }
        go.SendMessage("OnDragEnd");
        go.SendMessage("OnPress", false);
    }

    static bool Hit(GameObject go)
    {
        Collider2D collider = go.GetComponent<Collider2D>();
        return go.activeInHierarchy && collider != null && collider.enabled;
    }

    static void Touch(GameObject under)
    {
        UICamera.hoveredObject = under;
        UICamera.currentObject = under;
    }
}
