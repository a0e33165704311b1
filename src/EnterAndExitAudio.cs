/*
 * Maps character and scene moments to sound effects: each method plays one clip, or picks one from
 * a small set, through App.MgrAudio. The class keeps no fields and no method calls another, so
 * calls are independent and can come in any order. The one link between methods is that
 * DragonMatherIntimacy stops the clip DragonMatherCall starts. Methods taking an int map certain
 * values to clips and play nothing for any other value. The random ones draw with the integer
 * Random.Range, which excludes its upper bound, so every listed branch can be reached and no draw
 * misses.
 */
using UnityEngine;

/// <summary>
/// Only PlayerIdle_WagTail is public; every other method is private and has no caller inside this
/// class.
/// </summary>
public class EnterAndExitAudio : MonoBehaviour {

    void Logo1()
    {
        App.MgrAudio.Play("cartoon-slide_down", false);
    }
    void Logo2()
    {
        App.MgrAudio.Play("magic_token", false);
    }

    void Logo_BlickEye(int n)
    {
        // Only n equal to 1 or 2 gives a sound; 0, negative or larger values pass every test and
        // the method returns silently.
        if (n == 1)
        {
            App.MgrAudio.Play("cartoon-curious-birdie", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("en_2", false);
        }
    }
    void EnterAndFallDown()
    {
        // Same clip as ExitAndFallDown and Land; of the three, only Land touches the object that
        // Play returns.
        App.MgrAudio.Play("jump_land", false);
    }
    void ExitAndFallDown()
    {
        App.MgrAudio.Play("jump_land", false);
    }
    void Enter()
    {
        App.MgrAudio.Play("jump", false);
    }
    void Land()
    {
        // Plays the same jump_land clip, then sets time to 0.8 on the returned object straight
        // after the request, unlike the other jump_land callers.
        App.MgrAudio.Play("jump_land", false).time = 0.8f;
    }
    void FallDown()
    {
        App.MgrAudio.Play("dino_down", false);
    }
    void Smile()
    {
        // Random.Range(0, 5) yields 0 to 4, one value per branch, so each of the five clips has an
        // equal chance; for example n = 3 selects m_aha_7.
        int n = Random.Range(0, 5);
        if (n == 0)
        {
            App.MgrAudio.Play("m_aha_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("m_aha_3", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("m_aha_4", false);
        }
        else if (n == 3)
        {
            App.MgrAudio.Play("m_aha_7", false);
        }
        else if (n == 4)
        {
            App.MgrAudio.Play("m_aha_8", false);
        }
    }
    void Inflatable()
    {
        App.MgrAudio.Play("gas_fill", false);
    }
    void Frustrated()
    {
        App.MgrAudio.Play("gas_out", false);
    }
    void EatFruit()
    {
        // Range(0, 2) gives only 0 or 1, so when the first test fails the else-if always matches.
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            App.MgrAudio.Play("human_eat_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("human_eat_2", false);
        }
    }
    void MusselsClose()
    {
        App.MgrAudio.Play("cartoon-island-close", false);
    }
    void MusselsClamp()
    {
        // Same two clips and the same draw as EatMushroomFaintCall.
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            App.MgrAudio.Play("oh_3", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("oh_4", false);
        }
    }
    void TryingToPull(int n)
    {
        // The mapping runs against the argument: n = 1 plays m_en_3 and n = 3 plays m_en_1, while
        // any other n is silent.
        if (n == 1)
        {
            App.MgrAudio.Play("m_en_3", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("m_en_2", false);
        }
        else if (n == 3)
        {
            App.MgrAudio.Play("m_en_1", false);
        }
    }
    void PlayerDisappointed()
    {
        // Range(0, 3) covers 0, 1 and 2, matching the three branches; the clip suffixes 1, 2 and 7
        // are not consecutive and carry no link to n.
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("m_disapoint_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("m_disapoint_2", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("m_disapoint_7", false);
        }
    }
    void Take()
    {
        App.MgrAudio.Play("robot-alert-beep", false);
    }
    void Place()
    {
        App.MgrAudio.Play("robot-alert-beep2", false);
    }
    void EatCottonCandy()
    {
        // Goes through MultPlay with only a clip name, unlike the Play calls here that pass false;
        // EatFood plays the same dino_eat clip through Play instead.
        App.MgrAudio.MultPlay("dino_eat");
    }
    void LickingLips()
    {
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("after_eat_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("after_eat_2", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("after_eat_3", false);
        }
    }
    void BubbleBorn()
    {
        App.MgrAudio.Play("slicer_done", false);
    }
    void BubbleBurst()
    {
        App.MgrAudio.Play("bubble-pop", false);
    }
    void CrocodileCall()
    {
        App.MgrAudio.Play("cartoon-character-pain", false);
    }
    void SandFog()
    {
        App.MgrAudio.Play("sand_dig", false);
    }
    void SandStars()
    {
        App.MgrAudio.MultPlay("unlock-secret-area");
    }
    void SandStarsAfterSmile()
    {
        // Draws from three of the five clips that Smile uses, leaving out m_aha_4 and m_aha_8.
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("m_aha_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("m_aha_3", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("m_aha_7", false);
        }
    }
    void EggRupture()
    {
        App.MgrAudio.Play("crushing-egg-shell", false);
    }
    void WithMumIntimacy()
    {
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("baby_dino_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("baby_dino_2", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("baby_dino_3", false);
        }
    }
    void DragonMatherCall()
    {
        App.MgrAudio.Play("female_waiting", false);
    }
    void DragonMatherIntimacy()
    {
        // Stops the waiting clip that DragonMatherCall starts before starting the laugh, so the
        // laugh does not begin over it; if that clip is not playing, only the laugh starts.
        if (App.MgrAudio.IsPlaying("female_waiting")) App.MgrAudio.Stop("female_waiting");
        App.MgrAudio.Play("female_laugh", false);
    }
    void JumpDownTree()
    {
        App.MgrAudio.Play("falling_tree-branch", false);
    }
    void HelpDragonCall()
    {
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("cute_meows_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("cute_meows_2", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("cute_meows_3", false);
        }
    }
    void HelpDragonStandCall()
    {
        // Same single clip as AnkylosaurusDownCall.
        App.MgrAudio.Play("cute_meows_4", false);
    }
    void PushStone()
    {
        App.MgrAudio.Play("rolling-down-muddy-stone", false);
    }
    public void PlayerIdle_WagTail()//摇尾巴
    {
        // Both branches use MultPlay rather than Play, with an even two-way draw.
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            App.MgrAudio.MultPlay("heheng_1");
        }
        else if (n == 1)
        {
            App.MgrAudio.MultPlay("heheng_2");
        }
    }
    void PressRod()
    {
        App.MgrAudio.Play("simple-confirm-button", false);
    }
    void Printing()
    {
        App.MgrAudio.Play("3d_print", false);
    }
    void PrintOutOfProduct()
    {
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("cartoon_jump_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("cartoon_jump_2", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("cartoon_jump_3", false);
        }
    }
    void EatFood()
    {
        App.MgrAudio.Play("dino_eat", false);
    }
    void EatFoodAfterBurp()
    {
        // Range(0, 4) gives 0 to 3, one per hiccup clip; n = 1 plays hiccuping_2.
        int n = Random.Range(0, 4);
        if (n == 0)
        {
            App.MgrAudio.Play("hiccuping_1", false);
        }
        else if(n == 1)
        {
            App.MgrAudio.Play("hiccuping_2", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("hiccuping_3", false);
        }
        else if (n == 3)
        {
            App.MgrAudio.Play("hiccuping_4", false);
        }
    }
    void Rockets()
    {
        App.MgrAudio.Play("rocket-whoosh-1", false);
    }
    void SpaceCraft()
    {
        App.MgrAudio.Play("rocket-whoosh-2", false);
    }
    void SeesawUp()
    {
        // Both seesaw motion sounds go through MultPlay, while SeesawCall picks its voice line
        // through Play.
        App.MgrAudio.MultPlay("seesaw_up");
    }
    void SeesawDown()
    {
        App.MgrAudio.MultPlay("seesaw_down");
    }
    void SeesawCall()
    {
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            App.MgrAudio.Play("cartoon_ah_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("cartoon_ah_2", false);
        }
    }
    void SkunkFart()
    {
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("fart_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("fart_2", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("fart_3", false);
        }
    }
    void PlayerFaint()
    {
        App.MgrAudio.Play("going_down", false);
    }
    void FaintCall()
    {
        App.MgrAudio.Play("whimps_1", false);
    }
    void PlayerBumpTree()
    {
        App.MgrAudio.Play("cartoon_hit", false);
    }
    void FruitDropDown()
    {
        App.MgrAudio.Play("cartoon_hit_2", false);
    }
    void PlayerEatFruit()
    {
        App.MgrAudio.Play("cartoon_eat_2", false);
    }
    void PlayerPlaySoil()
    {
        App.MgrAudio.MultPlay("water_2");
    }
    void SlingMud()
    {
        App.MgrAudio.Play("dog_shake_1", false);
    }
    void PlayerJumpStake()
    {
        App.MgrAudio.MultPlay("jump_water");
    }
    void TyrannosauruSleep()
    {
        // The object returned by MultPlay gets its time set to 0.2, the only MultPlay result this
        // class changes.
        App.MgrAudio.MultPlay("snoring_2_loop").time = 0.2f;
    }
    void TyrannosauruHowl()
    {
        App.MgrAudio.Play("Therizinosaurus_voice", false);
    }
    void PlayerFrightened()
    {
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("a01", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("a02", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("a03", false);
        }
    }
    void SunShadeOpen()
    {
        App.MgrAudio.Play("umbrella_open", false);
    }
    void SunShadeClose()
    {
        App.MgrAudio.Play("umbrella_close", false);
    }
    void Bask_loop()
    {
        App.MgrAudio.Play("cartoon_singing_loop", false);
    }
    void WithSeaMosterPlay()
    {
        App.MgrAudio.Play("m_heng", false);
    }
    void TrampolineJump(int n)
    {

        // n = 0 goes through MultPlay and n = 1 through Play with false; any other value plays
        // nothing.
        if (n == 0)
        {
            App.MgrAudio.MultPlay("trampoline_1");
        }
        else if(n == 1)
        {
            App.MgrAudio.Play("trampoline_2", false);
        }
    }
    void BitFace()
    {
        // The branches run against the clip numbers: n = 0 plays pain_ohch_2 and n = 1 plays
        // pain_ohch_1.
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            App.MgrAudio.Play("pain_ohch_2", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("pain_ohch_1", false);
        }
    }
    void AnkylosaurusDown()
    {
        App.MgrAudio.Play("big_dino_down", false);
    }
    void AnkylosaurusDownCall()
    {
        // Shares cute_meows_4 with HelpDragonStandCall.
        App.MgrAudio.Play("cute_meows_4", false);
    }
    void AnkylosaurusCall()
    {
        App.MgrAudio.Play("ei_hey", false);
    }
    void PushWoodPile()
    {
        App.MgrAudio.Play("wood-impact", false);
    }
    void AgainPushWoodPile()
    {
        App.MgrAudio.Play("wood-impact_2", false);
    }
    void PushWoodPileCall()
    {
        // Three unrelated clips with equal odds; Range(0, 3) never returns 3, so no case is left
        // out.
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("hate_2", false);
        }
        else if(n == 1)
        {
            App.MgrAudio.Play("m_haqian", false);
        } 
        else if(n == 2)
        {
            App.MgrAudio.Play("m_heng_2", false);
        }
    }
    void PushWoodPile_aha()
    {
        // A fixed clip, unlike Smile and the other m_aha users that draw at random.
        App.MgrAudio.Play("m_aha_1", false);
    }
    void BarBeuceEatFood()
    {
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("cartoon_eat_1", false);
        }
        else if(n == 1)
        {
            App.MgrAudio.Play("cartoon_eat_2", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("cartoon_eat_3", false);
        }
    }
    void BarBeuceEatAfterHappy()
    {
        // Two-way draw between m_aha_2 and m_aha_6; WithMousePlayCall uses the same pair plus
        // m_aha_5.
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            App.MgrAudio.Play("m_aha_2", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("m_aha_6", false);
        }
    }
    void BarBeuceDragonHappy()
    {
        App.MgrAudio.Play("cartoon_aah", false);
    }
    void EatMushroom()
    {
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            App.MgrAudio.Play("human_eat_3", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("human_eat_4", false);
        }
    }
    void EatMushroomFaint()
    {
        App.MgrAudio.Play("fall_cartoon", false);
    }
    void EatMushroomFaintCall()
    {
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            App.MgrAudio.Play("oh_3", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("oh_4", false);
        }
    }
    void MouseUp()
    {
        App.MgrAudio.Play("mouse_up", false);
    }
    void MouseDown()
    {
        App.MgrAudio.Play("mouse_down", false);
    }
    void WithMousePlayCall()
    {
        // Three equal cases from Range(0, 3); n = 1 plays m_aha_5.
        int n = Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("m_aha_2", false);
        }
        else if(n == 1)
        {
            App.MgrAudio.Play("m_aha_5", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("m_aha_6", false);
        }
    }
    void FlowersCataclastic()
    {
        App.MgrAudio.Play("rock-crack", false);
    }
    /// <summary>
    /// Each remaining method plays a single fixed clip with no branching or argument.
    /// </summary>
    void PlayerInCaveRotate()
    {
        App.MgrAudio.Play("slide_skids", false);
    }
    void PlayerBrake()
    {
        App.MgrAudio.Play("braking_slide", false);
    }
	

}
