/*
 * Checks the shared managers on their own. These are the audio manager's single looping source per
 * clip beside overlapping one-shot sources, and the managers surviving a level load. They also
 * include the tool manager's repeated random waits that end with their owner, and the prefab
 * manager placing a copy under a parent and removing it after a delay.
 */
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
        // IsPlaying answers only for the source Play keeps, so overlapping MultPlay sources don't
        // count.
        Assert.False(App.MgrAudio.IsPlaying("splash"));
        Host.Run(1.1f);
        Assert.False(first.isPlaying);
        // Once the first splash has ended, the next MultPlay reuses its source rather than making
        // another.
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
        // Waits of 1 to 2 s over 20 s allow from 10 to 20 calls.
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
        // This uses Object's bool conversion, which is true while the copy lives; the 0.5 s delay
        // falls between the 0.4 s and 0.6 s checks.
        Assert.True(made);
        Host.Run(0.2f);
        Assert.False(made);
    }
}
