/*
 * Drives the level-select scene through GameTest's helpers. Each test checks the log of animator
 * states and sounds: which islands' dragons start and loop before and after purchase, how a press
 * in the first second is ignored, and how a locked island greys out, ignores presses and unlocks
 * once Store reports it bought. Each Fact loads the scene itself. Purchase is set before loading
 * wherever the loaded scene must already show it.
 */
using UnityEngine;
using Xunit;

public class SelectLevelTests : GameTest
{
    static GameObject Island(string name)
    {
        return GameObject.Find(name);
    }

    [Fact]
    public void WhileNotBoughtOnlyTheFreeIslandsDragonStartsAndLoops()
    {
        Load(Scenes.SelectLevel);
        Host.Run(20f);
        // Before purchase only Forest's dragon starts, once, at 0.22 s. The loops after it come
        // every 3 to 5 s, so the roughly 19.8 s left allows 3 (19.8 / 5) to 7 (19.8 / 3) of them.
        Assert.Equal(new[] { 0.22f }, TimesOf("Dragon plays DragonStart"));
        var loops = TimesOf("Dragon plays DragonLoop");
        Assert.InRange(loops.Count, 3, 7);
        AssertGaps(loops, 3f, 5f);
    }

    [Fact]
    public void OnceBoughtEachIslandsDragonStartsAfterItsOwnDelay()
    {
        Store.SetBought(true);
        Load(Scenes.SelectLevel);
        var starts = new System.Collections.Generic.List<string>();
        // The handler is subscribed after loading, so only starts from the running scene are
        // caught. The invariant culture keeps the decimal point a dot, so the strings match on any
        // machine culture. The expected list shows a 0.2 s stagger: Forest, then SkyIsland, then
        // Mountain.
        Engine.Played += (animator, state) => starts.Add(animator.transform.parent.name + " " + state + " " + Time.time.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
        Host.Run(1f);
        Assert.Equal(new[] { "Forest DragonStart 0.22", "SkyIsland DragonStart 0.42", "Mountain DragonStart 0.62" }, starts);
        foreach (string island in new[] { "Forest", "SkyIsland", "Mountain" })
        {
            Assert.Equal(Color.white, Island(island).GetComponent<SpriteRenderer>().color);
        }
        Assert.Null(GameObject.Find("Lock"));
    }

    [Fact]
    public void APressOnAFreeIslandCountsAfterOneSecondAndLoadsItsLevel()
    {
        Load(Scenes.SelectLevel);
        Host.Run(0.9f);
        Host.Tap(Island("Forest"));
        Host.Run(1f);
        // The tap at 0.9 s falls inside the first second and counts for nothing: no click, no call
        // and no load.
        Assert.Empty(TimesOf("sound started: stage_click"));

        Host.Tap(Island("Forest"));
        Host.Run(0.1f);
        Assert.Single(TimesOf("sound started: stage_click"));
        Assert.Single(TimesOf("sound started: dino_island_2"));
        Assert.Single(TimesOf("Dragon plays DragonCall"));
        // The counted press plays the click, the island's sound and the dragon's call, and swells
        // the island past 1.1 scale.
        Assert.True(Island("Forest").transform.localScale.x > 1.1f);
        Host.Tap(Island("Forest"));
        Host.Run(0.5f);
        Assert.Equal("Forest", Application.loadedLevelName);
        // The third tap comes while the level is pending, yet the level is still loaded only once.
        Assert.Single(TimesOf("level loaded: Forest"));
    }

    [Fact]
    public void APaidIslandIsGreyLockedAndLoadsNothingUntilBought()
    {
        Load(Scenes.SelectLevel);
        GameObject mountain = Island("Mountain");
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1f), mountain.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, Island("Forest").GetComponent<SpriteRenderer>().color);
        Assert.NotNull(GameObject.Find("Lock"));
        Host.Run(1.1f);
        Host.Tap(mountain);
        Host.Run(1f);
        Assert.Single(TimesOf("sound started: stage_click"));
        Assert.Empty(TimesOf("sound started: dino_island_1"));
        Assert.Empty(TimesOf("Dragon plays DragonCall"));
        // The locked island still clicks on a press, but it plays no island sound, no call and
        // loads nothing.
        Assert.Equal(Scenes.SelectLevel, Application.loadedLevelName);

        Store.SetBought(true);
        // The grey and the lock go as soon as purchase is set, with no reload of the scene.
        Assert.Equal(Color.white, mountain.GetComponent<SpriteRenderer>().color);
        Assert.Null(GameObject.Find("Lock"));
        Host.Tap(mountain);
        Host.Run(0.6f);
        Assert.Single(TimesOf("sound started: dino_island_1"));
        Assert.Equal("Mountain", Application.loadedLevelName);
    }
}
