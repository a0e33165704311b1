/*
 * Drives the logo and home-page levels through the engine's 0.02-second frames and checks what
 * they do by when it happens. It covers the logo's timed or pressed move to the home page, the
 * title picked by the UI culture, and the home page's music, blinks, button and swimming fish.
 * Timings allow a frame or so of slack, because time moves only in whole frames.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class FirstScreensTests : GameTest
{
    [Fact]
    public void LogoLoadsTheHomePageAfterTwoAndAHalfSeconds()
    {
        Load(Scenes.Logo);
        // 2.45 s stays short of the 2.5 s timer, and 0.1 s more passes it, so the load must fall
        // between the two checks.
        Host.Run(2.45f);
        Assert.Equal(Scenes.Logo, Application.loadedLevelName);
        Host.Run(0.1f);
        Assert.Equal(Scenes.HomePage, Application.loadedLevelName);
    }

    [Fact]
    public void APressOnTheLogoLoadsTheHomePageAtOnceAndOnlyOnce()
    {
        Load(Scenes.Logo);
        Host.Run(2.4f);
        // The tap comes at 2.4 s, before the timer is due, so a load one frame later comes from
        // the press; the extra second then runs past the timer to show it loads nothing more.
        Host.Tap(GameObject.Find("Logo"));
        Host.Run(Engine.FrameTime);
        Assert.Equal(Scenes.HomePage, Application.loadedLevelName);
        Host.Run(1f);
        Assert.Single(TimesOf("level loaded: HomePage"));
    }

    [Theory]
    [InlineData("zh-CN", true)]
    [InlineData("en-US", false)]
    [InlineData("fr-FR", false)]
    public void TheHomePageTitleFollowsTheUICulture(string culture, bool chinese)
    {
        CultureInfo was = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            Load(Scenes.HomePage);
        }
        finally
        {
            // The culture is restored in finally so other tests keep theirs; the titles are
            // checked after the restore, so the choice must be made while the level loads.
            CultureInfo.CurrentUICulture = was;
        }
        Assert.Equal(chinese, GameObject.Find("ChineseTitle") != null);
        Assert.Equal(!chinese, GameObject.Find("EnglishTitle") != null);
    }

    [Fact]
    public void TheHomePageLoopsItsMusicBlinksAndItsButtonLoadsTheLevelSelectOnce()
    {
        Load(Scenes.HomePage);
        Host.Run(20f);
        Assert.True(App.MgrAudio.IsPlaying("amusement-park_loop1"));
        var blinks = TimesOf("Eye plays Eye");
        // Blinks 2 to 5 s apart over 20 s give from 4 to 10 of them.
        Assert.InRange(blinks.Count, 4, 10);
        Assert.InRange(blinks[0], 2f, 5.1f);
        AssertGaps(blinks, 2f, 5f);

        GameObject button = GameObject.Find("Button");
        Host.Tap(button);
        Host.Run(0.1f);
        Assert.True(button.transform.localScale.x > 1.1f);
        // A second tap during the scale-up must add no second press sound and no second load.
        Host.Tap(button);
        Host.Run(0.8f);
        Assert.Equal(1f, button.transform.localScale.x, 3);
        Assert.Equal(Scenes.HomePage, Application.loadedLevelName);
        Host.Run(0.2f);
        Assert.Equal(Scenes.SelectLevel, Application.loadedLevelName);
        Assert.Single(TimesOf("sound started: play_press"));
        Host.Run(1f);
        Assert.Single(TimesOf("level loaded: SelectLevel"));
    }

    [Fact]
    public void TheHomePageFishSwimsItsLapAndStartsItAgain()
    {
        Load(Scenes.HomePage);
        Transform fish = GameObject.Find("YellowFish").transform;
        Transform[] points = GameObject.Find("FishPath").GetComponent<HomePage_Fish>()._Points;
        Host.Run(2.6f);
        AssertNear(points[1].localPosition, fish.localPosition);
        Host.Run(3f);
        AssertNear(points[0].localPosition, fish.localPosition);
        Assert.Equal(-1f, fish.localScale.x);
        Host.Run(6f);
        var turns = TimesOf("YellowFish plays YellowFish_TurnAround");
        Assert.Equal(2, turns.Count);
        Assert.InRange(turns[1] - turns[0], 5.35f, 5.35f + 3 * Engine.FrameTime);
    }
}
