/*
 * Checks scenery that runs by itself or answers animation events. The tests send the event
 * messages directly with SendMessage and watch transforms, sprite colours and sounds. Every sound
 * start is caught through Engine.Sounded into m_Started, so a test can clear the list, send one
 * event and see exactly which clips it started. Behaviour tied to the screen is checked by using
 * GoTo to move on and off it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The forest's animated scenery and the scripts that answer animation events.</summary>
public class SceneryTests : GameTest
{
    /// <summary>
    /// Holds the sources started since the list was last cleared, in start order.
    /// </summary>
    readonly List<AudioSource> m_Started = new List<AudioSource>();

    /// <summary>
    /// xUnit builds a new instance per test, so each test gets a freshly loaded forest and an empty
    /// list.
    /// </summary>
    public SceneryTests()
    {
        LoadLevel("Forest");
        // The handler is hooked after the load, so sounds started during loading are not recorded,
        // and calls with started false are ignored.
        Engine.Sounded += (source, started) =>
        {
            if (started)
            {
                m_Started.Add(source);
            }
        };
    }

    static void Send(string name, string message)
    {
        // Sends the event to the object found by name, the way an animation event reaches its
        // script.
        GameObject.Find(name).SendMessage(message);
    }

    [Fact]
    public void TheFireSoundsItsEventsOnlyOnScreenAndStopsItsLoopWhenLeft()
    {
        // Sent while the fire is off screen, the event starts nothing.
        Send("Fire", "FireIdle");
        Assert.Empty(m_Started);
        GoTo(70f);
        m_Started.Clear();
        Send("Fire", "FireIdle");
        AudioSource loop = Assert.Single(m_Started);
        Assert.True(loop.loop && loop.clip.name == "fire_b_loop");
        // The idle loop starts at volume 0.3.
        Assert.Equal(0.3f, loop.volume);
        Send("Fire", "FireBigIdle");
        // The big idle starts no second loop; it only raises the same source to full volume.
        Assert.Single(m_Started);
        Assert.Equal(1f, loop.volume);
        Send("Fire", "FireUp");
        Send("Fire", "FireDown");
        // The list holds the loop, then fire_a and fire_c, one for each event.
        Assert.Equal(new[] { "fire_b_loop", "fire_a", "fire_c" }, m_Started.ConvertAll(s => s.clip.name));
        GoTo(50f);
        Assert.False(loop.isPlaying);
    }

    [Fact]
    public void TheBigFishMovesEveryFourSecondsOnScreenWithItsSmallFishAndRestsOffScreen()
    {
        BigFish big = GameObject.Find("BigFish").GetComponent<BigFish>();
        // Target and start are read before any movement, so the first move can be measured from
        // the start.
        Transform target = big._TargetGo.transform;
        Vector3 start = big.transform.localPosition;
        // A small fish seen before the big fish swims to the big fish's first target; the wait
        // keeps the big fish's four-second beat where it was.
        GoTo(77.8f);
        Assert.False(big.renderer.isVisible);
        Host.Run(2.3f);
        // 2.3 s after GoTo(77.8f), with the big fish still unseen, the first small fish is within
        // 4 units of the target.
        Assert.InRange(Vector3.Distance(big._SmallFishs[0].transform.position, target.position), 0f, 4f);
        GoTo(85f);
        Vector3 first = target.localPosition;
        // The first target lies at least 3 units from where the fish started.
        Assert.True(Vector3.Distance(first, start) >= 3f);
        // Each round takes 4 s. Halfway through, the target's range, the fish's facing and the
        // small fish's closeness are checked, then the other 2 s complete the beat.
        for (int move = 0; move < 5; move++)
        {
            Host.Run(2f);
            Vector3 aim = target.localPosition;
            Assert.InRange(aim.x, -5f, 5f);
            Assert.InRange(aim.y, -2f, 2f);
            // Facing left shows as a negative x scale, facing right as a positive one.
            Assert.Equal(big._Dir == BigFish.Direction.Left, big.transform.localScale.x < 0f);
            foreach (SmallFish small in big._SmallFishs)
            {
                Assert.InRange(Vector3.Distance(small.transform.position, target.position), 0f, 4f);
            }
            Host.Run(2f);
        }
        Assert.NotEmpty(TimesOf("BigFish plays Fish_TurnAround"));

        GoTo(60f);
        Host.Run(4f);
        // Off screen, after a 4 s settle, the fish stays where it is for the next 8 s.
        Vector3 rest = big.transform.localPosition;
        Host.Run(8f);
        AssertNear(rest, big.transform.localPosition);
    }

    [Fact]
    public void TheMonsterPatrolsBetweenItsMarksWhileItMoves()
    {
        Monster monster = GameObject.Find("MonsterPath").GetComponent<Monster>();
        Transform body = monster._Monster.transform;
        // At 1.3 s the monster still faces right, near x 2.8, and by 1.6 s it has turned.
        Host.Run(1.3f);
        Assert.Equal(1f, body.localScale.x);
        Assert.Equal(2.8f, body.localPosition.x, 1);
        Host.Run(0.3f);
        Assert.Equal(-1f, body.localScale.x);
        Host.Run(3f);
        Assert.Equal(1f, body.localScale.x);
        // At 4.6 s it faces right again, between x -3.1 and -2.5.
        Assert.InRange(body.localPosition.x, -3.1f, -2.5f);
        // Clearing _Move freezes the monster where it is.
        monster._Move = false;
        float x = body.localPosition.x;
        Host.Run(1f);
        Assert.Equal(x, body.localPosition.x);
    }

    [Fact]
    public void TheDiplodocusBlinksEveryThreeToFiveSeconds()
    {
        Host.Run(20f);
        List<float> blinks = TimesOf("Diplodocus plays Diplodocus_BlinkEye");
        // Gaps of 3 to 5 s fit 4 to 7 blinks into 20 s: blinks at 0, 3 and so on up to 18 give at
        // most 7.
        Assert.InRange(blinks.Count, 4, 7);
        AssertGaps(blinks, 3f, 5f);
    }

    [Fact]
    public void TheShellsFadeOutInHalfASecond()
    {
        Send("Shells", "ShellHideEvent");
        Host.Run(0.26f);
        // At 0.26 s, roughly halfway through the fade, Shell1's alpha lies between 0.4 and 0.6.
        Assert.InRange(GameObject.Find("Shell1").GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
        Host.Run(0.26f);
        foreach (string shell in new[] { "Shell0", "Shell1", "Shell2" })
        {
            // By 0.52 s all three shells are fully transparent.
            Assert.Equal(0f, GameObject.Find(shell).GetComponent<SpriteRenderer>().color.a);
        }
    }

    [Fact]
    public void EachSprayLetsItsDropFallWithItsSplash()
    {
        Transform left = GameObject.Find("LeftDrop").transform, right = GameObject.Find("RightDrop").transform;
        Send("Spray", "RightSprayEffect");
        Host.Run(0.5f);
        // The right drop falls below y 1 while the left drop stays at y 2.
        Assert.True(right.position.y < 1f);
        Assert.Equal(2f, left.position.y);
        Send("Spray", "LeftSprayEffect");
        Host.Run(0.5f);
        Assert.True(left.position.y < 1f);
        // Between them, the two sprays start exactly two sounds, with the splash-out first.
        Assert.Equal(new[] { "water-splash_out", "water-splash_in" }, m_Started.ConvertAll(s => s.clip.name));
    }

    /// <summary>
    /// Counts children by asking for child 0, 1, 2 and so on until GetChild throws
    /// ArgumentOutOfRangeException. With three children, GetChild(3) throws and 3 is returned.
    /// </summary>
    static int Children(Transform parent)
    {
        int count = 0;
        try
        {
            for (; ; count++)
            {
                parent.GetChild(count);
            }
        }
        catch (System.ArgumentOutOfRangeException)
        {
            return count;
        }
    }

    [Fact]
    public void TheBubblesAreMadeOnceAfterARandomWaitAFifthOfASecondApart()
    {
        Transform bubbles = GameObject.Find("Bubbles").transform;
        List<float> made = new List<float>();
        for (int frame = 0; frame < 300; frame++)
        {
            // The child count before and after each frame gives the bubbles made in that frame,
            // each stamped with Time.time after the frame.
            int count = Children(bubbles);
            Host.Run(Engine.FrameTime);
            for (int i = count; i < Children(bubbles); i++)
            {
                made.Add(Time.time);
            }
        }
        // Four bubbles are made in the 300 frames, spaced 0.2 s apart.
        Assert.Equal(4, made.Count);
        AssertGaps(made, 0.2f, 0.2f);
        // Made a whole 0 to 3 s after the script's start (0.04 s), plus the first 0.2 s.
        float delay = made[0] - 0.2f - 0.04f;
        Assert.InRange(delay, -0.05f, 3.05f);
        // Precision 1 rounds both sides to one decimal, so delay must lie within about 0.05 of a
        // whole second; a first bubble at 2.24 s gives a delay of 2.0.
        Assert.Equal(System.Math.Round(delay), delay, 1);
    }

    [Fact]
    public void TheGearTurnsAndSoundsOnlyOnScreen()
    {
        Transform gear = GameObject.Find("Gear").transform;
        GoTo(124f);
        float angle = gear.rotation.eulerAngles.z;
        Host.Run(1f);
        // On screen, the gear turns 20 degrees a second and its loop plays.
        Assert.Equal(angle + 20f, gear.rotation.eulerAngles.z, 1);
        Assert.True(App.MgrAudio.IsPlaying("small_gear_loop"));
        GoTo(100f);
        angle = gear.rotation.eulerAngles.z;
        Host.Run(1f);
        // After GoTo(100f), the gear holds its angle and the loop stops.
        Assert.Equal(angle, gear.rotation.eulerAngles.z);
        Assert.False(App.MgrAudio.IsPlaying("small_gear_loop"));
    }

    /// <summary>
    /// Maps each sound event to its clip names, space-separated where the event picks one of
    /// several.
    /// </summary>
    static readonly Dictionary<string, string> s_EventSounds = new Dictionary<string, string>
    {
        { "Logo1", "cartoon-slide_down" },
        { "Logo2", "magic_token" },
        { "EnterAndFallDown", "jump_land" },
        { "ExitAndFallDown", "jump_land" },
        { "Enter", "jump" },
        { "Land", "jump_land" },
        { "FallDown", "dino_down" },
        { "Smile", "m_aha_1 m_aha_3 m_aha_4 m_aha_7 m_aha_8" },
        { "Inflatable", "gas_fill" },
        { "Frustrated", "gas_out" },
        { "EatFruit", "human_eat_1 human_eat_2" },
        { "MusselsClose", "cartoon-island-close" },
        { "MusselsClamp", "oh_3 oh_4" },
        { "PlayerDisappointed", "m_disapoint_1 m_disapoint_2 m_disapoint_7" },
        { "Take", "robot-alert-beep" },
        { "Place", "robot-alert-beep2" },
        { "EatCottonCandy", "dino_eat" },
        { "LickingLips", "after_eat_1 after_eat_2 after_eat_3" },
        { "BubbleBorn", "slicer_done" },
        { "BubbleBurst", "bubble-pop" },
        { "CrocodileCall", "cartoon-character-pain" },
        { "SandFog", "sand_dig" },
        { "SandStars", "unlock-secret-area" },
        { "SandStarsAfterSmile", "m_aha_1 m_aha_3 m_aha_7" },
        { "EggRupture", "crushing-egg-shell" },
        { "WithMumIntimacy", "baby_dino_1 baby_dino_2 baby_dino_3" },
        { "DragonMatherCall", "female_waiting" },
        { "DragonMatherIntimacy", "female_laugh" },
        { "JumpDownTree", "falling_tree-branch" },
        { "HelpDragonCall", "cute_meows_1 cute_meows_2 cute_meows_3" },
        { "HelpDragonStandCall", "cute_meows_4" },
        { "PushStone", "rolling-down-muddy-stone" },
        { "PlayerIdle_WagTail", "heheng_1 heheng_2" },
        { "PressRod", "simple-confirm-button" },
        { "Printing", "3d_print" },
        { "PrintOutOfProduct", "cartoon_jump_1 cartoon_jump_2 cartoon_jump_3" },
        { "EatFood", "dino_eat" },
        { "EatFoodAfterBurp", "hiccuping_1 hiccuping_2 hiccuping_3 hiccuping_4" },
        { "Rockets", "rocket-whoosh-1" },
        { "SpaceCraft", "rocket-whoosh-2" },
        { "SeesawUp", "seesaw_up" },
        { "SeesawDown", "seesaw_down" },
        { "SeesawCall", "cartoon_ah_1 cartoon_ah_2" },
        { "SkunkFart", "fart_1 fart_2 fart_3" },
        { "PlayerFaint", "going_down" },
        { "FaintCall", "whimps_1" },
        { "PlayerBumpTree", "cartoon_hit" },
        { "FruitDropDown", "cartoon_hit_2" },
        { "PlayerEatFruit", "cartoon_eat_2" },
        { "PlayerPlaySoil", "water_2" },
        { "SlingMud", "dog_shake_1" },
        { "PlayerJumpStake", "jump_water" },
        { "TyrannosauruSleep", "snoring_2_loop" },
        { "TyrannosauruHowl", "Therizinosaurus_voice" },
        { "PlayerFrightened", "a01 a02 a03" },
        { "SunShadeOpen", "umbrella_open" },
        { "SunShadeClose", "umbrella_close" },
        { "Bask_loop", "cartoon_singing_loop" },
        { "WithSeaMosterPlay", "m_heng" },
        { "BitFace", "pain_ohch_2 pain_ohch_1" },
        { "AnkylosaurusDown", "big_dino_down" },
        { "AnkylosaurusDownCall", "cute_meows_4" },
        { "AnkylosaurusCall", "ei_hey" },
        { "PushWoodPile", "wood-impact" },
        { "AgainPushWoodPile", "wood-impact_2" },
        { "PushWoodPileCall", "hate_2 m_haqian m_heng_2" },
        { "PushWoodPile_aha", "m_aha_1" },
        { "BarBeuceEatFood", "cartoon_eat_1 cartoon_eat_2 cartoon_eat_3" },
        { "BarBeuceEatAfterHappy", "m_aha_2 m_aha_6" },
        { "BarBeuceDragonHappy", "cartoon_aah" },
        { "EatMushroom", "human_eat_3 human_eat_4" },
        { "EatMushroomFaint", "fall_cartoon" },
        { "EatMushroomFaintCall", "oh_3 oh_4" },
        { "MouseUp", "mouse_up" },
        { "MouseDown", "mouse_down" },
        { "WithMousePlayCall", "m_aha_2 m_aha_5 m_aha_6" },
        { "FlowersCataclastic", "rock-crack" },
        { "PlayerInCaveRotate", "slide_skids" },
        { "PlayerBrake", "braking_slide" },
        { "ReceivedBallAudio", "rubber_ball" },
        { "BallFlyAudio", "kick_ball" },
    };

    [Fact]
    public void EachAnimationEventPlaysItsSoundOneOfItsSetWhereItHasSeveral()
    {
        GameObject sounds = GameObject.Find("AnimationSounds");
        foreach (KeyValuePair<string, string> each in s_EventSounds)
        {
            m_Started.Clear();
            sounds.SendMessage(each.Key);
            // Each event starts exactly one source, and its clip must be among the listed names.
            AudioSource played = Assert.Single(m_Started);
            Assert.Contains(played.clip.name, each.Value.Split(' '));
        }
        // Lists the events that take an int: the method, its argument and the single clip that
        // argument must start.
        var byInt = new[] { ("Logo_BlickEye", 1, "cartoon-curious-birdie"), ("Logo_BlickEye", 2, "en_2"), ("TryingToPull", 1, "m_en_3"),
            ("TryingToPull", 2, "m_en_2"), ("TryingToPull", 3, "m_en_1"), ("TrampolineJump", 0, "trampoline_1"), ("TrampolineJump", 1, "trampoline_2") };
        foreach (var (method, n, clip) in byInt)
        {
            m_Started.Clear();
            sounds.SendMessage(method, n);
            Assert.Equal(clip, Assert.Single(m_Started).clip.name);
        }
        m_Started.Clear();
        // Logo_BlickEye with argument 3 starts nothing.
        sounds.SendMessage("Logo_BlickEye", 3);
        Assert.Empty(m_Started);

        sounds.SendMessage("Land");
        // Land starts its clip 0.8 s in, not from the beginning.
        Assert.Equal(0.8f, m_Started[0].time);
        sounds.SendMessage("DragonMatherCall");
        sounds.SendMessage("DragonMatherIntimacy");
        // The intimacy event stops the mother's waiting call.
        Assert.False(App.MgrAudio.IsPlaying("female_waiting"));
    }

    [Fact]
    public void SortingEventsSetTheirOrdersAndTheSleeperSnores()
    {
        Send("TrampolineScenery", "TrampolineAfter");
        SpriteRenderer dragon = GameObject.Find("TrampolineDragon").GetComponent<SpriteRenderer>();
        // TrampolineAfter draws the dragon behind at -15, and TrampolineBefore draws it in front
        // at 50.
        Assert.Equal(-15, dragon.sortingOrder);
        Send("TrampolineScenery", "TrampolineBefore");
        Assert.Equal(50, dragon.sortingOrder);
        SpriteRenderer sleeper = GameObject.Find("Sleeper").GetComponent<SpriteRenderer>();
        Send("Sleeper", "ChangeSprite35");
        Assert.Equal(35, sleeper.sortingOrder);
        Send("Sleeper", "ChangeSprite40");
        Assert.Equal(40, sleeper.sortingOrder);
        Send("Sleeper", "SleepAudio");
        // SleepAudio starts snoring_loop, the only sound started in this test.
        Assert.Equal("snoring_loop", Assert.Single(m_Started).clip.name);
    }

    [Fact]
    public void TheSpringCoilsStandEvenlyBetweenItsEndsTiltedInTurn()
    {
        springEvent spring = GameObject.Find("Spring").GetComponent<springEvent>();
        // Raising the spring's top to y 2 and running one frame lets the script lay out its coils.
        spring._SpringTop.transform.localPosition = new Vector3(0f, 2f, 0f);
        Host.Run(Engine.FrameTime);
        // atan2(0.225, 1.2) is about 0.1853, so the tilt is about 11.12.
        float tilt = Mathf.Atan2(0.225f, 1.2f) * 60f;
        for (int i = 0; i < spring._Springs.Length; i++)
        {
            Transform coil = spring._Springs[i].transform;
            // Coil i stands at 0.45 times (i + 1): 0.45, 0.9, 1.35 and so on.
            Assert.Equal(0.45f * (i + 1), coil.localPosition.y, 3);
            // Even coils tilt by +tilt and odd ones by -tilt; eulerAngles reads angles back in 0
            // to 360, so -tilt shows as about 348.88.
            Assert.Equal((i % 2 == 0 ? tilt : 360f - tilt), coil.localRotation.eulerAngles.z, 2);
        }
    }
}
