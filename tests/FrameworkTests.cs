using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
    [Fact]
    public void PlayKeepsOneSourceAClipWhileMultPlayOverlaps()
    {
        AudioSource loop = App.MgrAudio.Play("music", true);
        Assert.Same(loop, App.MgrAudio.Play("music", true));
        Host.Run(3f);
        Assert.True(App.MgrAudio.IsPlaying("music"));
        App.MgrAudio.Stop("music");
        Assert.False(App.MgrAudio.IsPlaying("music"));

        AudioSource first = App.MgrAudio.MultPlay("splash");
        AudioSource second = App.MgrAudio.MultPlay("splash");
        Assert.NotSame(first, second);
        Assert.True(first.isPlaying && second.isPlaying);
        Assert.False(App.MgrAudio.IsPlaying("splash"));
        Host.Run(1.1f);
        Assert.False(first.isPlaying);
        Assert.Same(first, App.MgrAudio.MultPlay("splash"));
    }

    [Fact]
    public void TheManagersAndTheirSoundsOutliveALevelLoad()
    {
        Load(Scenes.HomePage);
        Load(Scenes.SelectLevel);
        Assert.True(App.MgrAudio.IsPlaying("amusement-park_loop1"));
        Assert.Null(GameObject.Find("HomePage"));
    }

    [Fact]
    public void RandomMethodWaitsMinToMaxAndStopsWithItsOwner()
    {
        GameObject owner = new GameObject("Owner");
        List<float> times = new List<float>();
        List<float> waits = new List<float>();
        App.MgrTool.RandomMethod(owner, (float wait) =>
        {
            times.Add(Time.time);
            waits.Add(wait);
        }, 1f, 2f);
        Host.Run(20f);
        Assert.InRange(times.Count, 10, 20);
        AssertGaps(times, 1f, 2f);
        Assert.All(waits, w => Assert.InRange(w, 1f, 2f));

        Object.Destroy(owner);
        int count = times.Count;
        Host.Run(5f);
        Assert.Equal(count, times.Count);
    }

    [Fact]
    public void CreatePutsAPrefabCopyUnderItsParentAndUnloadRemovesIt()
    {
        GameObject parent = new GameObject("Parent");
        parent.transform.position = new Vector3(2f, 1f, 0f);
        GameObject made = null;
        App.MgrPrefab.Create(parent, "Mice Load", go => made = go);
        Assert.Equal("Mice Load", made.name);
        Assert.Same(parent.transform, made.transform.parent);
        AssertNear(parent.transform.position, made.transform.position);
        Assert.NotNull(made.GetComponent<Animator>());

        App.MgrPrefab.Unload(made, 0.5f);
        Host.Run(0.4f);
        Assert.True(made);
        Host.Run(0.2f);
        Assert.False(made);
    }
}

public class PhysicsRulesTests : GameTest
{
    static GameObject Box(string name, float y, bool trigger)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(0f, y, 0f);
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    [Fact]
    public void TriggersNeedABodyAndAnEnabledColliderAndAnEventWithoutSubscriberIsNoError()
    {
        GameObject zone = Box("Zone", 0.5f, true);
        GameObject still = Box("Still", 0f, false);
        var seen = new List<string>();
        Collider2DEvent.Get(zone).Event_TriggerEnter2D += (go, other) => seen.Add("enter " + other.name);
        Collider2DEvent.Get(zone).Event_TriggerExit2D += (go, other) => seen.Add("exit " + other.name);
        Collider2DEvent.Get(still);
        Host.Run(0.1f);
        Assert.Empty(seen);

        GameObject falling = Box("Falling", 3f, false);
        falling.AddComponent<Rigidbody2D>();
        Host.Run(1f);
        Assert.Equal(new[] { "enter Falling" }, seen);
        Assert.Equal(1f, falling.transform.position.y, 3);
        Assert.Equal(0f, falling.rigidbody2D.velocity.y);

        zone.GetComponent<Collider2D>().enabled = false;
        Host.Run(Engine.FrameTime);
        Assert.Equal(new[] { "enter Falling", "exit Falling" }, seen);
    }

    [Fact]
    public void ATapOnAnObjectWithoutAnEnabledColliderReachesNothing()
    {
        GameObject button = Box("Button", 0f, true);
        int clicks = 0;
        UIEventListener.Get(button).onClick += go => clicks++;
        Host.Tap(button);
        button.GetComponent<Collider2D>().enabled = false;
        Host.Tap(button);
        Assert.Equal(1, clicks);
    }
}
