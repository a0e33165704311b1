using UnityEngine;

/// <summary>
/// The scenes the editor would have made, built in code with only the objects and inspector fields
/// that the scripts look up. Each is built inactive, its fields set, then activated, so that every
/// Awake sees a whole scene.
/// </summary>
public static class Scenes
{
    public const string Logo = "Logo";
    public const string HomePage = "HomePage";
    public const string SelectLevel = "SelectLevel";

    /// <summary>Whether the game has yet to open the forest: its first opening in a run is the
    /// baby's birth (PlayerBorn's _FirstRun).</summary>
    public static bool FirstRun = true;

    /// <summary>Builds the level of that name; each island's level is named after its island.</summary>
    public static void Build(string level)
    {
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        switch (level)
        {
            case Logo: BuildLogo(root); break;
            case HomePage: BuildHomePage(root); break;
            case SelectLevel: BuildSelectLevel(root); break;
            default: BuildIslandLevel(root, level); break;
        }
        root.SetActive(true);
    }

    static void BuildLogo(GameObject root)
    {
        Logo logo = Make("Logo", root).AddComponent<Logo>();
        logo.gameObject.AddComponent<BoxCollider2D>();
        logo._Logo = Make("LogoImage", logo.gameObject);
        logo._NextLevelName = HomePage;
    }

    static void BuildHomePage(GameObject root)
    {
        HomePage page = Make("HomePage", root).AddComponent<HomePage>();
        page._Eye = Make("Eye", root);
        page._Eye.AddComponent<Animator>();
        page._Button = Make("Button", root);
        page._Button.AddComponent<BoxCollider2D>();
        page._EnglishTitle = Make("EnglishTitle", root);
        page._ChineseTitle = Make("ChineseTitle", root);
        page._NextLevelName = SelectLevel;

        HomePage_Fish fish = Make("FishPath", root).AddComponent<HomePage_Fish>();
        fish._Fish = Make("YellowFish", fish.gameObject);
        fish._Fish.AddComponent<Animator>();
        fish._Fish.transform.localScale = new Vector3(-1f, 1f, 1f);
        float[] xs = { -4f, 2f, 2.5f, 3f };
        fish._Points = new Transform[xs.Length];
        for (int i = 0; i < xs.Length; i++)
        {
            fish._Points[i] = Make("Point" + i, fish.gameObject).transform;
            fish._Points[i].localPosition = new Vector3(xs[i], -2f, 0f);
        }
        fish._Fish.transform.localPosition = fish._Points[0].localPosition;
    }

    static void BuildSelectLevel(GameObject root)
    {
        MS_SL ms = Make("MS_SL", root).AddComponent<MS_SL>();
        ms.SelectLevels = new[]
        {
            Island(root, ms, SelectLevels.IslandType.Forest, SelectLevels.PayMode.Free, -3f),
            Island(root, ms, SelectLevels.IslandType.SkyIsland, SelectLevels.PayMode.Pay, 0f),
            Island(root, ms, SelectLevels.IslandType.Mountain, SelectLevels.PayMode.Pay, 3f),
        };
    }

    /// <summary>An island named after the level it loads; only a paid island has a lock.</summary>
    static SelectLevels Island(GameObject root, MS_SL ms, SelectLevels.IslandType type, SelectLevels.PayMode pay, float x)
    {
        GameObject island = Make(type.ToString(), root);
        island.transform.localPosition = new Vector3(x, 0f, 0f);
        island.AddComponent<SpriteRenderer>();
        island.AddComponent<BoxCollider2D>();
        SelectLevels select = island.AddComponent<SelectLevels>();
        select._Island = type;
        select._PayMode = pay;
        select._MS = ms;
        select._Dragon = Make("Dragon", island);
        select._Dragon.AddComponent<Animator>();
        if (pay == SelectLevels.PayMode.Pay)
        {
            select._Lock = Make("Lock", island);
            select._Lock.SetActive(false);
        }
        return select;
    }

    /// <summary>An island's level: the scene manager, the camera, the ground and its water, the sky
    /// where a dropped dragon falls, the dragon, and the island's scenery and props.</summary>
    static void BuildIslandLevel(GameObject root, string level)
    {
        Make("MS_EXP", root).AddComponent<MS_EXP>()._IsFree = level == "Forest";
        GameObject camera = Make("Main Camera", root);
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow._MinXAndY = new Vector2(-15f, 0f);
        follow._MaxXAndY = new Vector2(250f, 10f);

        // The ground's top is at y -2, where the dragon stands at y -1; the pool at its left end
        // has a deeper bed.
        Box(Make("Ground", root), 125f, -3f, 270f, 2f, false);
        Box(Make("PoolBed", root), -15f, -6f, 10f, 2f, false);
        Box(Tagged("Floor", "Floor", root), 125f, -1.9f, 270f, 0.2f, true);
        Water water = Box(Tagged("Water", "Water", root), -15f, -3.25f, 10f, 3.5f, true).AddComponent<Water>();
        // Just under the ground and the pool's bed: a dragon that went through them is pushed back up.
        Box(Make("RestZone", root), 125f, -4f, 270f, 3.9f, true).AddComponent<RestPlayerPos>();
        Box(Make("PoolRestZone", root), -15f, -7f, 10f, 3.9f, true).AddComponent<RestPlayerPos>();
        GameObject limit = Box(Make("DragLimit", root), 120f, 11f, 280f, 20f, true);
        limit.AddComponent<DragLimit>();

        GameObject dragon = Tagged("Player", "Player", root);
        dragon.transform.localPosition = new Vector3(0f, -1f, 0f);
        dragon.AddComponent<SpriteRenderer>();
        dragon.AddComponent<Animator>();
        dragon.AddComponent<Rigidbody2D>().mass = 20f;
        dragon.AddComponent<UIDragObject>();
        dragon.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 2f);
        BoxCollider2D head = dragon.AddComponent<BoxCollider2D>();
        head.size = new Vector2(0.8f, 0.8f);
        head.offset = new Vector2(0.6f, 0.4f);
        dragon.AddComponent<CircleCollider2D>();
        dragon.AddComponent<FloatingObject>();
        dragon.AddComponent<PlayerCollisionEvent>()._Player = dragon;
        Player_Controller control = dragon.AddComponent<Player_Controller>();
        control._FrontLegSp = Make("FrontLeg", dragon).AddComponent<SpriteRenderer>();
        control._HindLegSp = Make("HindLeg", dragon).AddComponent<SpriteRenderer>();
        control._HeadSp = Make("Head", dragon).AddComponent<SpriteRenderer>();
        control._CenterOfMass = new Vector2(0f, -0.5f);
        Box(Tagged("Foot", "Player_Foot", dragon), 0f, -0.9f, 0.6f, 0.2f, true);

        switch (level)
        {
            case "Forest":
                BuildMotherAndBaby(root, dragon, FirstRun);
                FirstRun = false;
                BuildForest(root, camera);
                BuildScenery(root);
                BuildBumpTree(root, 150f);
                BuildJumpStakes(root, 160f, 166f);
                BuildStoneBridge(root, 175f);
                BuildPortals(root, 190f, 198f);
                BuildDigger(root, 230f);
                break;
            case "SkyIsland":
                BuildCave(root, water);
                BuildBask(root, -5f);
                BuildSeesaw(root, 15f);
                BuildCrocodile(root, 30f);
                BuildCottonCandy(root, 45f);
                BuildFlowers(root, 60f);
                BuildMushroom(root, 75f);
                BuildAnkylosaurus(root, 90f);
                BuildBarbecue(root, 105f);
                BuildBubbleMachine(root, 120f);
                BuildHelpDragon(root, 135f);
                BuildJumpDown(root, 150f);
                BuildSlide(root, 172f);
                BuildElevator(root, limit, 156f);
                break;
            case "Mountain":
                BuildFish(root, water);
                BuildPearl(root, water);
                BuildSleep(root, -5f);
                BuildSandpit(root, 15f);
                BuildSoil(root, 30f);
                BuildSkunk(root, 45f);
                BuildTyrannosaurus(root, 60f);
                BuildWoodPile(root, 75f);
                BuildMice(root, 90f);
                BuildBall(root, 105f);
                BuildSpringIsland(root, 120f);
                BuildTrampoline(root, 135f);
                BuildSeaMonsterAndBridge(root, 150f, 175f);
                BuildPortalLift(root, 195f);
                BuildPrinter(root, 215f);
                break;
        }
    }

    /// <summary>The forest's scenery, each piece at its own place along the island.</summary>
    static void BuildForest(GameObject root, GameObject camera)
    {
        Box(Make("Obstacle", root), -8f, -1f, 1f, 2f, true).AddComponent<Obstacles>();

        Box(Tagged("Mushroom", "Up", root), -4f, -1.5f, 2f, 1f, true);

        GameObject door = Box(Make("Door", root), 6f, -1f, 1.5f, 3f, true);
        door.AddComponent<SpriteRenderer>();
        door.AddComponent<DoorEvent>();


        GameObject marker = Sprite("CaneMarker", root, 16f, 0f);
        GameObject cane = Box(Make("Cane", root), 16f, -1f, 0.4f, 2f, true);
        cane.AddComponent<Rigidbody2D>().gravityScale = 0f;
        cane.AddComponent<CaneTriggerEvent>();
        marker.AddComponent<CaneVisible>()._Cane = cane;

        GameObject windmill = Sprite("Windmill", root, 24f, 1f);
        windmill.AddComponent<Animator>();
        windmill.AddComponent<AnimatorPlayAndStop>();

        Rain rain = Make("Rain", root).AddComponent<Rain>();
        rain._Visible = Sprite("RainCloud", root, 30f, 3f);

        MoveBG bg = Make("Backgrounds", root).AddComponent<MoveBG>();
        bg._CameraTra = camera.transform;
        bg._Background01 = Make("Background01", bg.gameObject);
        bg._Background02 = Make("Background02", bg.gameObject);
        bg._Background02.transform.localPosition = new Vector3(20f, 0f, 0f);
        bg.m_Space = 20f;

        Adjust adjust = Box(Make("SoftLanding", root), 40f, 1f, 4f, 6f, true).AddComponent<Adjust>();
        adjust._FloorCollider = Box(Make("Branch", root), 40f, 2f, 3f, 0.4f, false).GetComponent<Collider2D>();

        PlayerSurprised surprised = Box(Make("SurpriseZone", root), 61.5f, -1.9f, 3f, 0.4f, true).AddComponent<PlayerSurprised>();
        PanicMiceEvent mice = Box(Make("MiceZone", root), 60f, -1.9f, 1f, 0.4f, true).AddComponent<PanicMiceEvent>();
        mice._PlayerSurprised = surprised;
        mice._LoadMiceParent = Make("MiceParent", root);
        mice._LoadMiceParent.transform.localPosition = new Vector3(60.5f, -1.5f, 0f);
    }

    /// <summary>The forest's animated scenery, further along the island.</summary>
    static void BuildScenery(GameObject root)
    {
        GameObject fire = Sprite("Fire", root, 70f, 0f);
        fire.AddComponent<Animator>();
        fire.AddComponent<FireAudio>()._Visible = fire;

        GameObject sea = Make("Sea", root);
        sea.transform.localPosition = new Vector3(85f, 0f, 0f);
        BigFish big = Sprite("BigFish", sea, 0f, 0f).AddComponent<BigFish>();
        big.gameObject.AddComponent<Animator>();
        big.m_LimitMinX = -5f;
        big.m_LimitMaxX = 5f;
        big._TargetGo = Make("FishTarget", sea);
        big._SmallFishs = new SmallFish[2];
        for (int i = 0; i < big._SmallFishs.Length; i++)
        {
            big._SmallFishs[i] = Sprite("SmallFish" + i, sea, i - 1f, -1f).AddComponent<SmallFish>();
            big._SmallFishs[i].gameObject.AddComponent<Animator>();
            big._SmallFishs[i]._BigFish = big;
        }

        Monster monster = Make("MonsterPath", root).AddComponent<Monster>();
        monster._Monster = Make("Monster", monster.gameObject);
        monster._LeftTr = Make("MonsterLeft", monster.gameObject).transform;
        monster._LeftTr.localPosition = new Vector3(-3f, 0f, 0f);
        monster._RightTr = Make("MonsterRight", monster.gameObject).transform;
        monster._RightTr.localPosition = new Vector3(3f, 0f, 0f);
        monster.transform.localPosition = new Vector3(100f, -1f, 0f);

        GameObject diplodocus = Sprite("Diplodocus", root, 108f, 1f);
        diplodocus.AddComponent<Animator>();
        diplodocus.AddComponent<Diplodocus_BlinkEye>();

        ShellHide shells = Make("Shells", root).AddComponent<ShellHide>();
        shells._Shells = new[] { Sprite("Shell0", root, 111f, -1.8f), Sprite("Shell1", root, 112f, -1.8f), Sprite("Shell2", root, 113f, -1.8f) };

        SprayEffect spray = Make("Spray", root).AddComponent<SprayEffect>();
        spray._Left = Sprite("LeftDrop", root, 115f, 2f);
        spray._Right = Sprite("RightDrop", root, 117f, 2f);
        spray._Left.AddComponent<Rigidbody2D>().isKinematic = true;
        spray._Right.AddComponent<Rigidbody2D>().isKinematic = true;

        BubbleEvent bubbles = Make("Bubbles", root).AddComponent<BubbleEvent>();
        bubbles.transform.localPosition = new Vector3(120f, -1f, 0f);
        bubbles._Bubble = Resources.Load<GameObject>("Bubble");

        Sprite("Gear", root, 124f, 1f).AddComponent<GearRotate>();

        GameObject sounds = Make("AnimationSounds", root);
        sounds.transform.localPosition = new Vector3(128f, 0f, 0f);
        sounds.AddComponent<Animator>();
        sounds.AddComponent<EnterAndExitAudio>();
        sounds.AddComponent<PlayBallAudio>();

        ChangeSpriterLayer layer = Make("TrampolineScenery", root).AddComponent<ChangeSpriterLayer>();
        layer._Player = Sprite("TrampolineDragon", layer.gameObject, 130f, 0f);
        Sprite("Sleeper", root, 134f, -1f).AddComponent<SleepEvent>();

        springEvent spring = Make("Spring", root).AddComponent<springEvent>();
        spring._SpringLow = Make("SpringLow", spring.gameObject);
        spring._SpringTop = Make("SpringTop", spring.gameObject);
        spring._SpringTop.transform.localPosition = new Vector3(0f, 4f, 0f);
        spring._Springs = new GameObject[4];
        for (int i = 0; i < spring._Springs.Length; i++)
        {
            spring._Springs[i] = Make("Coil" + i, spring.gameObject);
        }
        spring.transform.localPosition = new Vector3(138f, -2f, 0f);
        Make("Fountain", root).AddComponent<FountainEvent>();
    }

    /// <summary>The egg at the dragon's start, where it hatches on a first run, and the mother it
    /// jumps with from either side of her zone.</summary>
    static void BuildMotherAndBaby(GameObject root, GameObject dragon, bool firstRun)
    {
        PlayerBorn born = Box(Make("MotherZone", root), 3f, -1f, 4f, 2f, true).AddComponent<PlayerBorn>();
        born._FirstRun = firstRun;
        born._Player = dragon;
        born._Egg = Sprite("Egg", root, 0f, -1.5f);
        born._BornPos = Spot("BornPos", root, 0f).transform;
        born._BornParent = Spot("BornParent", root, 0f);
        born._Button = ScaledButton("MotherButton", root, 3f, 1f);
        born._LeftJumpPos = Spot("MotherLeft", root, 2.5f).transform;
        born._RightJumpPos = Spot("MotherRight", root, 3.5f).transform;
        born._JumpLeftParent = Spot("JumpLeftParent", root, 2.5f);
        born._JumpRightParent = Spot("JumpRightParent", root, 3.5f);
        born._ScenePlayerMother = Sprite("Mother", root, 4.5f, 0f);
        born._ScenePlayerMother.AddComponent<Animator>();
        born._SceneMotherHead = Sprite("MotherHead", root, 4.5f, 1.5f);
    }

    /// <summary>The apple tree that the dragon bumps, its spots at the dragon's standing height.</summary>
    static void BuildBumpTree(GameObject root, float x)
    {
        GameObject tree = Sprite("AppleTree", root, x, 1f);
        tree.AddComponent<Animator>();
        BumpTree bump = tree.AddComponent<BumpTree>();
        bump._Tree = Sprite("TreeSprite", root, x, 1f).GetComponent<SpriteRenderer>();
        bump._StartPos = Box(Make("BumpTreeStart", root), x - 2f, -1f, 3f, 2f, true);
        bump._EndPos = Make("BumpTreeEnd", root);
        bump._EndPos.transform.localPosition = new Vector3(x + 2f, -1f, 0f);
        bump._Button = Button("BumpTreeButton", root, x - 2f, 1f);
        bump._AppleTrue = Make("Apples", root);
        bump._AppleFlase = Make("ApplesFallen", root);
    }

    /// <summary>Two stakes the dragon jumps between, each with its trigger, button and spot.</summary>
    static void BuildJumpStakes(GameObject root, float left, float right)
    {
        GameObject stakes = Make("JumpStakes", root);
        stakes.transform.localPosition = new Vector3((left + right) / 2f, 0f, 0f);
        stakes.AddComponent<Animator>();
        JumpStake jump = stakes.AddComponent<JumpStake>();
        jump._TriggerLeft = Box(Make("StakeLeftTrigger", root), left, -1f, 3f, 2f, true);
        jump._TriggerRight = Box(Make("StakeRightTrigger", root), right, -1f, 3f, 2f, true);
        jump._ButtonLeft = Button("StakeLeftButton", root, left, 1f);
        jump._ButtonRight = Button("StakeRightButton", root, right, 1f);
        jump._ButtonLeft.GetComponent<Collider2D>().enabled = false;
        jump._ButtonRight.GetComponent<Collider2D>().enabled = false;
        jump._JumpLeftPos = Make("StakeLeft", root);
        jump._JumpLeftPos.transform.localPosition = new Vector3(left, -1f, 0f);
        jump._JumpRightPos = Make("StakeRight", root);
        jump._JumpRightPos.transform.localPosition = new Vector3(right, -1f, 0f);
    }

    /// <summary>The seesaw: its start zone, the partner's sprite and the spot where the ride ends.</summary>
    static void BuildSeesaw(GameObject root, float x)
    {
        GameObject seesaw = Sprite("Seesaw", root, x, 0f);
        seesaw.AddComponent<Animator>();
        PlaySeesaw play = seesaw.AddComponent<PlaySeesaw>();
        play._StartPos = Box(Make("SeesawStart", root), x - 2f, -1f, 3f, 2f, true).transform;
        play._EndPos = Spot("SeesawEnd", root, x + 3f).transform;
        play._Button = Button("SeesawButton", root, x - 2f, 1f);
        play._PachycephalosaurSp = Sprite("Pachycephalosaur", root, x + 2f, -1f).GetComponent<SpriteRenderer>();
    }

    /// <summary>The crocodile: its animator on the prop, its sprite apart, so that hiding the
    /// sprite leaves the prop running.</summary>
    static void BuildCrocodile(GameObject root, float x)
    {
        GameObject prop = Make("Crocodile", root);
        prop.AddComponent<Animator>();
        Player_Crocodile crocodile = prop.AddComponent<Player_Crocodile>();
        crocodile._Crocodile = Sprite("CrocodileSprite", root, x + 2f, -1f);
        crocodile._Trigger = Box(Make("CrocodileTrigger", root), x, -1f, 5f, 2f, true);
        crocodile._Button = ScaledButton("CrocodileButton", root, x, 1f);
        crocodile._StartPos = Spot("CrocodileStart", root, x - 1f).transform;
    }

    /// <summary>The cotton candy machine with a spot on each side, and the prefab whose clip makes,
    /// eats and drops the candy.</summary>
    static void BuildCottonCandy(GameObject root, float x)
    {
        GameObject prop = Make("CottonCandy", root);
        Player_EatCottonCandy eat = prop.AddComponent<Player_EatCottonCandy>();
        eat._Tigger = Box(Make("CottonCandyTrigger", root), x, -1f, 5f, 2f, true);
        eat._Button = ScaledButton("CottonCandyButton", root, x, 1f);
        eat._EatCottonCandy = Sprite("CottonCandyMachine", root, x, 0f);
        eat._LeftTr = Spot("CottonCandyLeft", root, x - 1.5f).transform;
        eat._RightTr = Spot("CottonCandyRight", root, x + 1.5f).transform;

        GameObject load = Prefab("EatCottonCandy Load", root);
        load.AddComponent<Animator>();
        EatCandyEvent events = load.AddComponent<EatCandyEvent>();
        events._Candys = new GameObject[3];
        for (int i = 0; i < events._Candys.Length; i++)
        {
            events._Candys[i] = Prefab("Candy" + (i + 1), root);
            events._Candys[i].AddComponent<SpriteRenderer>();
            events._Candys[i].AddComponent<Animator>();
            events._Candys[i].AddComponent<Rigidbody2D>().isKinematic = true;
        }
        events._PlayerEat = Prefab("PlayerEat", root);
        events._PlayerEat.AddComponent<Animator>();
        events._EatCottonCandyLeftParent = Make("EatLeft", load);
        events._EatCottonCandyRightParent = Make("EatRight", load);
        events._CandyTr = Make("CandyHolder", load).transform;
    }

    /// <summary>The flower, the flowers each bite leaves, and its top, whose leaving the screen
    /// grows it back.</summary>
    static void BuildFlowers(GameObject root, float x)
    {
        GameObject prop = Make("Flowers", root);
        Player_EatFlowers eat = prop.AddComponent<Player_EatFlowers>();
        eat._Trigger = Box(Make("FlowerTrigger", root), x, -1f, 5f, 2f, true);
        eat._Button = ScaledButton("FlowerButton", root, x, 1f);
        eat._Flower = Sprite("Flower", root, x, 0f);
        // The flower's top stays in view while the camera looks up at the bite.
        eat._Visible = Sprite("FlowerTop", root, x, 2f);
        eat._LeftPos = Spot("FlowerLeft", root, x - 1.5f).transform;
        eat._RightPos = Spot("FlowerRight", root, x + 1.5f).transform;
        eat._EatFlowerLeftParent = Spot("EatFlowerLeft", root, x - 1.5f);
        eat._EatFlowerRightParent = Spot("EatFlowerRight", root, x + 1.5f);
        eat._Flowers = SpritePrefabs("Flower", 4, root);
    }

    /// <summary>The small mushroom the dragon eats from either side.</summary>
    static void BuildMushroom(GameObject root, float x)
    {
        GameObject prop = Make("MushroomPatch", root);
        Player_EatMushroom eat = prop.AddComponent<Player_EatMushroom>();
        eat._Trigger = Box(Make("MushroomTrigger", root), x, -1f, 5f, 2f, true);
        eat._Button = ScaledButton("MushroomButton", root, x, 1f);
        eat._Visible = Sprite("MushroomBed", root, x, -1.5f);
        eat._LoadParentLeft = Spot("MushroomLeft", root, x - 1.5f).transform;
        eat._LoadParentRight = Spot("MushroomRight", root, x + 1.5f).transform;
        eat._SmallMushroomAni = Sprite("SmallMushroom", root, x, -1.5f).AddComponent<Animator>();
    }

    /// <summary>The sandpit, its three sand shapes, and its edge whose leaving the screen smooths
    /// the sand again.</summary>
    static void BuildSandpit(GameObject root, float x)
    {
        GameObject prop = Make("Sandpit", root);
        Player_PlaySand play = prop.AddComponent<Player_PlaySand>();
        play._Trigger = Box(Make("SandTrigger", root), x, -1f, 5f, 2f, true);
        play._Button = ScaledButton("SandButton", root, x, 1f);
        play._Sand = Sprite("Sand", root, x, -1.8f);
        play._VisibleGo = Sprite("SandpitEdge", root, x, -1.9f);
        play._PlayerLeftParent = Spot("SandLeft", root, x - 1.5f);
        play._PlayerRightParent = Spot("SandRight", root, x + 1.5f);
        play._Sands = SpritePrefabs("SandShape", 3, root);
    }

    /// <summary>The soil, which is its own trigger; the ride ends further right.</summary>
    static void BuildSoil(GameObject root, float x)
    {
        GameObject soil = Box(Make("Soil", root), x, -1f, 5f, 2f, true);
        Player_PlaySoil play = soil.AddComponent<Player_PlaySoil>();
        play._Button = Button("SoilButton", root, x, 1f);
        play._PlaySoilParent = Spot("SoilParent", root, x);
        // Its spots mirror with it: from the left (scale x -1) they lie at x - 1.5 and x + 6.
        play._StartPos = Make("SoilStart", soil).transform;
        play._StartPos.localPosition = new Vector3(1.5f, 0f, 0f);
        play._EndPos = Make("SoilEnd", soil).transform;
        play._EndPos.localPosition = new Vector3(-6f, 0f, 0f);
    }

    /// <summary>The skunk, whose start spot is also its trigger, and the night mask it darkens.</summary>
    static void BuildSkunk(GameObject root, float x)
    {
        GameObject prop = Make("Skunk", root);
        Player_Skunk skunk = prop.AddComponent<Player_Skunk>();
        skunk._StartPos = Box(Make("SkunkStart", root), x - 1.5f, -1f, 3f, 2f, true).transform;
        skunk._Button = Button("SkunkButton", root, x, 1f);
        skunk._SkunkParent = Spot("SkunkParent", root, x + 1f);
        skunk._PlayerFaintParent = Spot("PlayerFaintParent", root, x - 1.5f);
        skunk._SkunkScene = Sprite("SkunkScene", root, x + 1f, -1f);
        skunk._Mask = Sprite("SkunkMask", root, x, 0f);
        skunk._Mask.AddComponent<Ferr2DT_PathTerrain>();
    }

    /// <summary>The tyrannosaurus, its head on screen keeping its animator running.</summary>
    static void BuildTyrannosaurus(GameObject root, float x)
    {
        GameObject prop = Make("Tyrannosaurus", root);
        Player_Tyrannosaurus rex = prop.AddComponent<Player_Tyrannosaurus>();
        rex._StartPos = Box(Make("RexStart", root), x - 2f, -1f, 3f, 2f, true);
        rex._EndPos = Spot("RexEnd", root, x - 5f);
        rex._Button = ScaledButton("RexButton", root, x - 2f, 1f);
        rex._PlayerParent = Spot("RexPlayerParent", root, x - 2f);
        rex._SceneTyrannosaurus = Sprite("RexScene", root, x + 1f, 0f);
        rex._SceneTyrannosaurus.AddComponent<Animator>();
        rex._TyrannosaurusHead = Sprite("RexHead", root, x + 1f, 2f);
    }

    /// <summary>The woodpile in its start and end states, with the spot the dragon ends on.</summary>
    static void BuildWoodPile(GameObject root, float x)
    {
        GameObject prop = Make("WoodPile", root);
        Player_WoodPile pile = prop.AddComponent<Player_WoodPile>();
        pile._Trigger = Box(Make("WoodPileTrigger", root), x, -1f, 5f, 2f, true);
        pile._Button = ScaledButton("WoodPileButton", root, x, 1f);
        pile._WoodPileParent = Spot("WoodPileParent", root, x);
        pile._WoodStartState = Sprite("WoodStart", root, x + 1f, -1f);
        pile._WoodEndState = Sprite("WoodEnd", root, x + 1f, -1f);
        pile._Visible = Sprite("WoodPileBase", root, x + 1f, -1.5f);
        pile._StartTr = Spot("WoodPileStart", root, x - 1.5f).transform;
        pile._EndTr = Spot("WoodPileEnd", root, x + 3f).transform;
    }

    /// <summary>The sunshade where the dragon basks; the island opens with it basking there.</summary>
    static void BuildBask(GameObject root, float x)
    {
        Player_Bask bask = Make("Bask", root).AddComponent<Player_Bask>();
        bask._First = true;
        bask._Trigger = Box(Make("BaskTrigger", root), x, -1f, 4f, 2f, true);
        bask._Button = ScaledButton("BaskButton", root, x, 1f);
        bask._Glasses = Sprite("Glasses", root, x + 2f, -0.5f);
        bask._SunShadeAni = Sprite("SunShade", root, x, 1f).AddComponent<Animator>();
        bask._SaskIdle = Sprite("BaskIdle", root, x - 1f, -1f);
        bask._LoadBaskEnterParent = Spot("BaskEnterParent", root, x - 1f);
        // The basking dragon is pressed through the collider of the loop's parent.
        bask._LoadBaskLoopParent = Box(Make("BaskLoopParent", root), x - 1f, -1f, 2f, 1f, true);
        bask._BaskEnterPos = Spot("BaskEnter", root, x - 1f).transform;
        bask._BaskExitPos = Spot("BaskExit", root, x + 2f).transform;
        // Its clip sounds the singing loop.
        GameObject load = Prefab("Bask Load", root);
        load.AddComponent<Animator>();
        load.AddComponent<EnterAndExitAudio>();
    }

    /// <summary>The ankylosaurus: the dragon walks to the end spot, then to the start spot beside it.</summary>
    static void BuildAnkylosaurus(GameObject root, float x)
    {
        Player_Ankylosaurus play = Make("Ankylosaurus", root).AddComponent<Player_Ankylosaurus>();
        play._Trigger = Box(Make("AnkylosaurusTrigger", root), x, -1f, 5f, 2f, true);
        play._Button = ScaledButton("AnkylosaurusButton", root, x, 1f);
        play._AnkylosaurusScene = Sprite("AnkylosaurusScene", root, x + 1f, 0f);
        play._AnkylosaurusScene.AddComponent<Animator>();
        play._Visible = Sprite("AnkylosaurusTail", root, x + 1f, -1f);
        play._AnkylosaurusParent = Spot("AnkylosaurusParent", root, x + 1f);
        play._PlayerPlayParent = Spot("PlayerPlayParent", root, x);
        play._EndTr = Spot("AnkylosaurusEnd", root, x - 1.5f).transform;
        play._StartTr = Spot("AnkylosaurusStart", root, x + 1.5f).transform;
        play._CameraTr = Sprite("AnkylosaurusView", root, x, 0f).transform;
    }

    /// <summary>The barbecue: its fire, the kebab and the dragon who grills with ours.</summary>
    static void BuildBarbecue(GameObject root, float x)
    {
        Player_Barbecue play = Make("Barbecue", root).AddComponent<Player_Barbecue>();
        play._Trigger = Box(Make("BarbecueTrigger", root), x, -1f, 5f, 2f, true);
        play._Button = ScaledButton("BarbecueButton", root, x, 1f);
        play._Dragon = Sprite("BarbecueDragon", root, x + 2f, -1f);
        play._Dragon.AddComponent<Animator>();
        play._Kebab = Sprite("Kebab", root, x, 0f);
        play._Fire = Sprite("BarbecueFire", root, x, -1.5f);
        play._Fire.AddComponent<Animator>();
        play._PlayerBarbeuceParen = Spot("BarbecueParent", root, x);
        play._StartTr = Spot("BarbecueStart", root, x - 1.5f).transform;
        play._EndTr = Spot("BarbecueEnd", root, x - 3f).transform;
    }

    /// <summary>The bubble machine, which is its own trigger, with its control rod.</summary>
    static void BuildBubbleMachine(GameObject root, float x)
    {
        Player_BubbleMachine play = Box(Make("BubbleMachine", root), x, -1f, 5f, 2f, true).AddComponent<Player_BubbleMachine>();
        play._Button = ScaledButton("BubbleMachineButton", root, x, 1f);
        play._ControlRod = Sprite("ControlRod", root, x, 0f);
        play._StartLeft = Spot("BubbleStartLeft", root, x - 1.5f).transform;
        play._StartRight = Spot("BubbleStartRight", root, x + 1.5f).transform;
        play._LoadLeftParent = Spot("BubbleLeftParent", root, x - 1.5f);
        play._LoadRightParent = Spot("BubbleRightParent", root, x + 1.5f);
        play._EndLeft = Spot("BubbleEndLeft", root, x - 4f).transform;
        play._EndRight = Spot("BubbleEndRight", root, x + 4f).transform;
    }

    /// <summary>The stegosaurus whose stone the dragon pushes away, and the stone moved.</summary>
    static void BuildHelpDragon(GameObject root, float x)
    {
        Player_HelpDragon help = Box(Make("HelpDragon", root), x, -1f, 5f, 2f, true).AddComponent<Player_HelpDragon>();
        help._Button = Button("HelpDragonButton", root, x, 1f);
        help._SceneDragon = Sprite("Stegosaurus", help.gameObject, 1f, 1f);
        help._SceneDragon.AddComponent<Animator>();
        help._Stone = new[] { Sprite("Stone", root, x + 2f, -1.5f), Sprite("StoneMoved", root, x + 6f, -1.5f) };
        help._LeftTra = Spot("HelpLeft", root, x - 1.5f).transform;
        help._PlayerBow = Spot("PlayerBowParent", root, x - 1.5f);
        help._PushStartTra = Spot("PushStart", root, x).transform;
        help._PlayerPush = Spot("PlayerPushParent", root, x);
        help._PushEndTra = Spot("PushEnd", root, x + 3f).transform;
    }

    /// <summary>The tree's ledge where a dragon walking right jumps down to the end spot.</summary>
    static void BuildJumpDown(GameObject root, float x)
    {
        Player_JumpDown jump = Box(Make("JumpDown", root), x, -1f, 1f, 2f, true).AddComponent<Player_JumpDown>();
        jump._PlayerJumpParent = Spot("JumpDownSpot", root, x);
        jump._TreeSp = Sprite("JumpTree", root, x + 1f, 1f).GetComponent<SpriteRenderer>();
        jump._CenterPos = Spot("JumpDownCenter", root, x + 2f).transform;
        jump._EndPos = Spot("JumpDownEnd", root, x + 5f).transform;
    }

    /// <summary>The bed where the dragon sleeps; the mountain opens with it asleep there.</summary>
    static void BuildSleep(GameObject root, float x)
    {
        // Its own collider is where the sleeping dragon is pressed.
        Player_Sleep sleep = Box(Make("Sleep", root), x, -1f, 3f, 1f, true).AddComponent<Player_Sleep>();
        sleep._First = true;
        sleep._Trigger = Box(Make("SleepTrigger", root), x, -1f, 5f, 2f, true);
        sleep._Button = ScaledButton("SleepButton", root, x, 1f);
        sleep._Sleep = Sprite("SleepScene", root, x, -1f);
        sleep._SleepTr = Spot("SleepView", root, x).transform;
        sleep._LeftPos = Spot("SleepLeft", root, x - 1.5f).transform;
        sleep._RightPos = Spot("SleepRight", root, x + 1.5f).transform;
        sleep._SleepLeftParent = Spot("SleepLeftParent", root, x - 1.5f);
        sleep._SleepRightParent = Spot("SleepRightParent", root, x + 1.5f);
        sleep._Foods = SpritePrefabs("DreamFood", 3, root);
        // Its clip snores and changes its draw order; its child 0 is the dream bubble.
        GameObject load = Prefab("PlayerSleep Load", root);
        load.AddComponent<Animator>();
        load.AddComponent<SpriteRenderer>();
        load.AddComponent<SleepEvent>();
        Make("DreamBubble", load);
    }

    /// <summary>The mice, set lunging from either side's button.</summary>
    static void BuildMice(GameObject root, float x)
    {
        Player_Mouse mice = Make("Mice", root).AddComponent<Player_Mouse>();
        mice._MousePrefab = Prefab("Mouse", root);
        mice._MousePrefab.AddComponent<Animator>();
        mice._TriggerLeft = Box(Make("MiceTriggerLeft", root), x - 3f, -1f, 3f, 2f, true);
        mice._TriggerRight = Box(Make("MiceTriggerRight", root), x + 3f, -1f, 3f, 2f, true);
        mice._ButtonLeft = ScaledButton("MiceButtonLeft", root, x - 3f, 1f);
        mice._ButtonRight = ScaledButton("MiceButtonRight", root, x + 3f, 1f);
        mice._LoadPlayerParentLeft = Spot("MiceLeft", root, x - 3f);
        mice._LoadPlayerParentRight = Spot("MiceRight", root, x + 3f);
        mice._LoadMouseLeftParent = Sprite("MouseHoleLeft", root, x - 1f, -1.5f).transform;
        mice._LoadMouseRightParent = Sprite("MouseHoleRight", root, x + 1f, -1.5f).transform;
        mice._EndPosLeft = Spot("MiceEndLeft", root, x + 6f).transform;
        mice._EndPosRight = Spot("MiceEndRight", root, x - 6f).transform;
    }

    /// <summary>The dragon who plays ball, its animator on the prop, and the ball.</summary>
    static void BuildBall(GameObject root, float x)
    {
        GameObject prop = Make("BallGame", root);
        prop.AddComponent<Animator>();
        Player_PlayBall ball = prop.AddComponent<Player_PlayBall>();
        ball._KuytDragon = Sprite("BallDragon", root, x + 2f, -1f);
        ball._BallVisible = Sprite("Ball", root, x + 1f, -1.5f);
        ball._Trigger = Box(Make("BallTrigger", root), x, -1f, 5f, 2f, true);
        ball._Button = ScaledButton("BallButton", root, x, 1f);
        ball._StartPos = Spot("BallStart", root, x - 1.5f).transform;
        ball._EndPos = Spot("BallEnd", root, x + 4f).transform;
        prop.transform.localPosition = new Vector3(x, 0f, 0f);
    }

    /// <summary>The spring and the island bobbing high above it.</summary>
    static void BuildSpringIsland(GameObject root, float x)
    {
        Player_SpringEvent spring = Make("SpringIsland", root).AddComponent<Player_SpringEvent>();
        spring._Island = Sprite("FloatingIsland", spring.gameObject, 0f, 9f);
        spring._ScenePlaySpringAni = Sprite("SpringBoard", root, x, -1.5f).AddComponent<Animator>();
        spring._Trigger = Box(Make("SpringTrigger", root), x, -1f, 5f, 2f, true);
        spring._Button = ScaledButton("SpringButton", root, x, 1f);
        spring._LeftTr = Spot("SpringLeft", root, x - 1.5f).transform;
        spring._RightTr = Spot("SpringRight", root, x + 1.5f).transform;
        spring._EndTr = Spot("SpringEnd", root, x + 4f).transform;
        spring.transform.localPosition = new Vector3(x, 0f, 0f);
    }

    /// <summary>The trampoline, and the prefab for each side whose dragon the camera follows.</summary>
    static void BuildTrampoline(GameObject root, float x)
    {
        Player_Trampoline play = Make("Trampoline", root).AddComponent<Player_Trampoline>();
        play._Trigger = Box(Make("TrampolineTrigger", root), x, -1f, 5f, 2f, true);
        play._Button = ScaledButton("TrampolineButton", root, x, 1f);
        play._Trampoline = Sprite("TrampolineBed", root, x, -1.5f);
        play._StartPosLeft = Spot("TrampolineStartLeft", root, x - 1.5f).transform;
        play._StartPosRight = Spot("TrampolineStartRight", root, x + 1.5f).transform;
        play._EndPosLeft = Spot("TrampolineEndLeft", root, x + 4f).transform;
        play._EndPosRight = Spot("TrampolineEndRight", root, x - 4f).transform;
        foreach (string side in new[] { "LoadTrampoline_Left", "LoadTrampoline_Right" })
        {
            GameObject load = Prefab(side, root);
            load.AddComponent<Animator>();
            load.AddComponent<ChangeSpriterLayer>()._Player = Sprite("TrampolineRider", load, 0f, 3f);
        }
        play.transform.localPosition = new Vector3(x, 0f, 0f);
    }

    /// <summary>Six stones flush with the ground, each over its bridge collider, with a pebble under it.</summary>
    static void BuildStoneBridge(GameObject root, float x)
    {
        GravelBridgeEvent bridge = Make("StoneBridge", root).AddComponent<GravelBridgeEvent>();
        bridge._Gravels = new GameObject[6];
        bridge._Colliders = new Collider2D[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject stone = Box(Make("BridgeStone" + i, bridge.gameObject), x + i, -1.8f, 1f, 0.6f, true);
            stone.AddComponent<Rigidbody2D>().isKinematic = true;
            GravelTriggerEvent trigger = stone.AddComponent<GravelTriggerEvent>();
            trigger._Index = i;
            trigger._GravelBridgeEvent = bridge;
            GameObject pebble = Make("Pebble" + i, stone);
            pebble.AddComponent<Rigidbody2D>().isKinematic = true;
            trigger._ChildGravels = new[] { pebble };
            bridge._Gravels[i] = stone;
            bridge._Colliders[i] = Box(Make("BridgeCollider" + i, bridge.gameObject), x + i, -2.2f, 1f, 0.4f, false).GetComponent<Collider2D>();
        }
        bridge._Visible = Sprite("BridgeSign", root, x + 2.5f, 0f);
    }

    /// <summary>Two doors: an arrow at either walks the dragon in there and out of the other.</summary>
    static void BuildPortals(GameObject root, float up, float down)
    {
        PortalEvent portal = Make("Portals", root).AddComponent<PortalEvent>();
        portal._UpEnter = Box(Make("UpDoor", root), up, -1f, 2f, 2f, true).transform;
        portal._DownEnter = Box(Make("DownDoor", root), down, -1f, 2f, 2f, true).transform;
        portal._ArrowUp = Button("ArrowUp", root, up, 1.5f);
        portal._ArrowDown = Button("ArrowDown", root, down, 1.5f);
        portal._UpPortalPr = Prefab("UpPortal", root);
        portal._UpPortalPr.AddComponent<Animator>();
        portal._DownPortalPr = Prefab("DownPortal", root);
        portal._DownPortalPr.AddComponent<Animator>();
    }

    /// <summary>The bridge that tilts about its left end by where the dragon stands, and the sea
    /// monster patrolling past the spot where it surprises the dragon.</summary>
    static void BuildSeaMonsterAndBridge(GameObject root, float bridgeX, float x)
    {
        Monster monster = Make("SeaMonsterPath", root).AddComponent<Monster>();
        monster._Monster = Sprite("SeaMonster", monster.gameObject, 0f, 0f);
        monster._LeftTr = Make("SeaMonsterLeft", monster.gameObject).transform;
        monster._LeftTr.localPosition = new Vector3(-5f, 0f, 0f);
        monster._RightTr = Make("SeaMonsterRight", monster.gameObject).transform;
        monster._RightTr.localPosition = new Vector3(5f, 0f, 0f);
        monster.transform.localPosition = new Vector3(x + 3f, -1.5f, 0f);

        Player_SeaMonster sea = Make("SeaMonsterRide", root).AddComponent<Player_SeaMonster>();
        sea._Monster = monster;
        sea._Trigger = Box(Make("SeaMonsterTrigger", root), x, -1f, 5f, 2f, true);
        sea._Button = ScaledButton("SeaMonsterButton", root, x, 1f);
        sea._PlayerStartTr = Spot("SeaMonsterPlayerStart", root, x - 1.5f).transform;
        sea._SeaMonsterStartTr = Sprite("SeaMonsterStart", root, x + 1f, -1.5f).transform;
        sea._CameraTr = Sprite("SeaMonsterView", root, x + 1f, 0f).transform;
        sea._PlayerParent = Spot("SeaMonsterPlayerParent", root, x - 1.5f);
        sea._SeaMonsterParent = Spot("SeaMonsterParent", root, x + 1f);

        RotateBridge bridge = Make("RotatingBridge", root).AddComponent<RotateBridge>();
        bridge._PlayerAndSeaMonster = sea;
        bridge._PointTr = bridge.transform;
        // Tall boxes along the deck and past its end, so that a tilted deck still holds the dragon's
        // feet and body; the rail rises with the deck's end, so it is seen wherever the dragon stands.
        bridge._BridgeCollider = Box(Make("BridgeDeck", bridge.gameObject), 7f, 0f, 14f, 6f, true);
        bridge._BridgeTrigger = Box(Make("BridgeDrop", bridge.gameObject), 7f, 0f, 14f, 6f, true);
        bridge._WailBridgeTrigger = Box(Make("BridgeTail", bridge.gameObject), 14.75f, 0f, 1.5f, 12f, true);
        bridge._Visible = Sprite("BridgeRail", bridge.gameObject, 6.3f, 6.5f);
        bridge._Button = ScaledButton("BridgeButton", root, bridgeX + 3f, 3f);
        bridge.transform.localPosition = new Vector3(bridgeX, -1.9f, 0f);
    }

    /// <summary>The portal that drops the dragon down a shaft, whose lift carries it back up.</summary>
    static void BuildPortalLift(GameObject root, float x)
    {
        Player_Portal portal = Make("PortalRide", root).AddComponent<Player_Portal>();
        portal._Trigger = Box(Make("PortalTrigger", root), x, -1f, 5f, 2f, true);
        portal._Button = ScaledButton("PortalButton", root, x, 1f);
        portal._StartTr = Spot("PortalStart", root, x - 1.5f).transform;
        portal._PlayerParent = Spot("PortalPlayerParent", root, x - 1.5f);
        // The end spot is at the shaft's foot; the lift carries the dragon 5 units up to the ground.
        portal._EndTr = Spot("PortalEnd", root, x + 3f, -6f).transform;
        portal._EnterPortalPr = Prefab("EnterPortal", root);
        portal._EnterPortalPr.AddComponent<Animator>();
        portal._Lift = Sprite("PortalLift", Spot("PortalShaft", root, x + 3f), 0f, 0f);
        portal._DustAni = new[] { Sprite("DustLeft", root, x + 2f, -2f).AddComponent<Animator>(), Sprite("DustRight", root, x + 4f, -2f).AddComponent<Animator>() };
    }

    /// <summary>The cave at the bottom of the pool's left end, and the bank it leaves the dragon on.</summary>
    static void BuildCave(GameObject root, Water water)
    {
        Player_EnterCave cave = Make("Cave", root).AddComponent<Player_EnterCave>();
        cave._Water = water;
        cave._Button = ScaledButton("CaveButton", root, -11f, 0.5f);
        cave._StartTr = Sprite("CaveStart", root, -15f, -3f).transform;
        cave._EnterTr = Sprite("CaveMouth", root, -19f, -4f).transform;
        // The dragon falls out of the cave onto the bank, so the fall starts above it.
        cave._FallTr = Spot("CaveFall", root, -8.5f, 1.5f).transform;
    }

    /// <summary>The deep spot in the pool where yellow fish swim up to the dragon from both sides.</summary>
    static void BuildFish(GameObject root, Water water)
    {
        Player_Fish fish = Make("FishSpot", root).AddComponent<Player_Fish>();
        fish._Water = water;
        fish._Button = ScaledButton("FishButton", root, -18f, 0.5f);
        fish._TargetTr = Sprite("FishTarget", root, -15f, -3.5f).transform;
        fish._YellowFishEvents = new YellowFishEvent[2];
        for (int i = 0; i < 2; i++)
        {
            float side = i == 0 ? -1f : 1f;
            YellowFishEvent school = Make("School" + i, root).AddComponent<YellowFishEvent>();
            school.isLeftMove = i == 1;
            school._BornTr = Make("SchoolBorn" + i, school.gameObject).transform;
            school._BornTr.localPosition = new Vector3(4f * side, 0f, 0f);
            school._TargetTr = Make("SchoolTarget" + i, school.gameObject).transform;
            school._TargetTr.localPosition = new Vector3(1f * side, 0f, 0f);
            school.transform.localPosition = new Vector3(-15f, -3.5f, 0f);
            fish._YellowFishEvents[i] = school;
        }
    }

    /// <summary>The clam with its pearl between two boats, one at each end of the pool.</summary>
    static void BuildPearl(GameObject root, Water water)
    {
        Player_Pearl pearl = Make("Pearl", root).AddComponent<Player_Pearl>();
        pearl._Water = water;
        pearl._Button = ScaledButton("PearlButton", root, -12f, 0.5f);
        pearl._PearlAni = Sprite("Clam", root, -15f, -4.5f).AddComponent<Animator>();
        pearl._LoadLeft = Sprite("BoatLeft", root, -18.5f, -4f);
        pearl._LoadRight = Sprite("BoatRight", root, -11.5f, -4f);
        pearl._LeftEnd = Sprite("PearlEndLeft", root, -18f, -2f).transform;
        pearl._RightEnd = Sprite("PearlEndRight", root, -12f, -2f).transform;
    }

    /// <summary>The slide: climbed from its foot, it ends further right; slid down from its top
    /// spot, it ends at its foot.</summary>
    static void BuildSlide(GameObject root, float x)
    {
        PlaySlideEvent slide = Make("Slide", root).AddComponent<PlaySlideEvent>();
        slide._StartPos = Box(Make("SlideFoot", root), x, -1f, 3f, 2f, true).transform;
        slide._DownStartPos = Box(Make("SlideTop", root), x + 8f, -1f, 3f, 2f, true).transform;
        slide._EndPos = Spot("SlideEnd", root, x + 12f).transform;
        // High enough that a dragon dropped beside them does not land on them.
        slide._ButtonUp = ScaledButton("SlideUpButton", root, x, 3f);
        slide._ButtonDown = ScaledButton("SlideDownButton", root, x + 8f, 3f);
        slide._PlaySlideUp = Spot("SlideUpParent", root, x);
        slide._PlaySlideDown = Spot("SlideDownParent", root, x + 8f);
        slide._Mask = Sprite("SlideMask", root, x + 4f, 0f);
        slide._Mask.AddComponent<Ferr2DT_PathTerrain>();
        slide._GrassAni = Sprite("Grass", root, x + 6f, -1.5f).AddComponent<Animator>();
        slide._FlowersAni = Sprite("Flowers", root, x + 2f, -1.5f).AddComponent<Animator>();
        LeavesEvent leaves = Make("SlideLeaves", root).AddComponent<LeavesEvent>();
        leaves._Leaves = new Animator[3];
        for (int i = 0; i < leaves._Leaves.Length; i++)
        {
            leaves._Leaves[i] = Sprite("Leaf" + i, leaves.gameObject, x + 5f + i, 2f).AddComponent<Animator>();
        }
        slide._Leaves = leaves.gameObject;
        // The dragon spins on the way down, as the climb's clip opens and closes it.
        GameObject climb = Prefab("Player_PlaySlideUp Load", root);
        climb.AddComponent<Animator>();
        climb.AddComponent<PlaySlideRotate>();
    }

    /// <summary>The elevator whose right pedal lifts the dragon from the ground to the platform
    /// 11 units up, its left pedal the counterweight; its pedal positions are local to it. The sky
    /// over the platform is left out of the drag limit, so that the dragon can stand there.</summary>
    static void BuildElevator(GameObject root, GameObject limit, float e)
    {
        limit.transform.localPosition = new Vector3(84.5f, 11f, 0f);
        limit.GetComponent<BoxCollider2D>().size = new Vector2(209f, 20f);
        Box(Make("DragLimitBeyond", root), 232.5f, 11f, 55f, 20f, true).AddComponent<DragLimit>();
        Box(Make("ElevatorPlatform", root), e + 43f, 9.75f, 6f, 0.5f, false);
        Box(Tagged("ElevatorPlatformFloor", "Floor", root), e + 43f, 10.1f, 6f, 0.2f, true);

        GameObject elevator = Make("Elevator", root);
        Player_Elevator lift = elevator.AddComponent<Player_Elevator>();
        lift._PedalLeft = Sprite("PedalLeft", elevator, 34.527f, 13.1f);
        lift._PedalRight = Sprite("PedalRight", elevator, 39.722f, -1.3f);
        lift._RopeLeft = Sprite("RopeLeft", elevator, 34.527f, 16f);
        lift._RopeRight = Sprite("RopeRight", elevator, 39.722f, 16f);
        lift._DownTrigger = Box(Make("ElevatorDownTrigger", elevator), 39.7f, -1f, 4f, 2f, true);
        lift._UpTrigger = Box(Make("ElevatorUpTrigger", elevator), 43f, 11f, 4f, 2f, true);
        lift._ButtonDown = ScaledButton("ElevatorDownButton", elevator, 39.7f, 3f);
        lift._ButtonUp = ScaledButton("ElevatorUpButton", elevator, 43f, 14f);
        lift._DownLeftTr = Spot("ElevatorDownLeft", elevator, 37.5f).transform;
        lift._DownRightTr = Spot("ElevatorDownRight", elevator, 42f).transform;
        lift._UpTr = Spot("ElevatorUp", elevator, 43f, 11f).transform;
        lift._CameraTr = Spot("ElevatorView", elevator, 38f, 5f).transform;
        lift._SceneKuytDragonParent = Make("ElevatorRiderParent", elevator);
        lift._SceneKuytDragon = Sprite("ElevatorRider", lift._SceneKuytDragonParent, 36f, 13f);
        lift._SceneKuytDragon.AddComponent<Animator>();

        // The rope's leaves rise and sink with it through the triggers that hide and show them.
        SimulateRopeEvent rope = Make("Rope", elevator).AddComponent<SimulateRopeEvent>();
        rope._StartPos = new Vector3(37f, 0f, 0f);
        rope._EnterPos = new Vector3(37f, 8f, 0f);
        rope._Leaves = Make("RopeLeaves", elevator);
        rope._Leaves.transform.localPosition = rope._StartPos;
        foreach (string tag in new[] { "Leaves", "False_Leaves" })
        {
            GameObject leaf = Box(Tagged(tag == "Leaves" ? "RopeLeaf" : "RopeFalseLeaf", tag, rope._Leaves), 0f, 0f, 0.5f, 0.5f, true);
            leaf.AddComponent<SpriteRenderer>();
            leaf.AddComponent<Rigidbody2D>().isKinematic = true;
        }
        lift._LeavesTriggerRight = Box(Make("LeavesTriggerRight", elevator), 37f, 4f, 1f, 1f, true);
        lift._LeavesTriggerLeft = Box(Make("LeavesTriggerLeft", elevator), 30f, 4f, 1f, 1f, true);
        rope._LeftTrigger = Box(Make("RopeTriggerLeft", elevator), 37f, 4f, 1f, 1f, true);
        rope._RightTrigger = Box(Make("RopeTriggerRight", elevator), 30f, 4f, 1f, 1f, true);
        rope._LeftGear = Sprite("GearLeft", elevator, 34.5f, 17f);
        rope._RightGear = Sprite("GearRight", elevator, 39.7f, 17f);
        lift.m_SimulateRopEvent = rope;
        elevator.transform.localPosition = new Vector3(e, 0f, 0f);

        // The dragon riding the pedal is the prefab's child 0.
        GameObject jump = Prefab("PlayerJumpLift Load", root);
        jump.AddComponent<SpriteRenderer>();
        Sprite("LiftRider", jump, 0f, 1f).AddComponent<Animator>();
    }

    /// <summary>The printer, which is its own trigger, with the three foods and two toys it prints;
    /// a toy's animated part is its child 0.</summary>
    static void BuildPrinter(GameObject root, float x)
    {
        GameObject printer = Box(Make("Printer", root), x, -1f, 5f, 2f, true);
        printer.AddComponent<Animator>();
        Player_OpenSwitch print = printer.AddComponent<Player_OpenSwitch>();
        print._Button = ScaledButton("PrinterButton", root, x, 3f);
        print._EatButton = ScaledButton("PrinterEatButton", root, x - 3f, 3f);
        print._Player3DPrintTr = Spot("PrinterSwitch", root, x - 1.5f).transform;
        print._PropTra = Sprite("PrinterTray", root, x, 0.5f).transform;
        print._LeftTra = Spot("PrinterLeft", root, x - 2.5f).transform;
        print._RightTra = Spot("PrinterRight", root, x + 2.5f).transform;
        print._LoadEatFoodLeftTr = Spot("EatFoodLeft", root, x - 2.5f).transform;
        print._LoadEatFoodRightTr = Spot("EatFoodRight", root, x + 2.5f).transform;
        print._ScenePropSps = new[] { Sprite("PrinterLid", root, x, 1f).GetComponent<SpriteRenderer>(), Sprite("PrinterPaper", root, x, 0f).GetComponent<SpriteRenderer>() };
        string[] props = { "IceCream", "Cake", "Cheese", "SpaceCraft", "Rockets" };
        print._Props = new GameObject[props.Length];
        for (int i = 0; i < props.Length; i++)
        {
            GameObject prop = Prefab(props[i], root);
            GameObject shown = i < 3 ? prop : Make(props[i] + "Body", prop);
            shown.AddComponent<SpriteRenderer>();
            shown.AddComponent<Animator>();
            print._Props[i] = prop;
        }
    }

    /// <summary>The digger the dragon drives left between its marks, pushing two stones into the
    /// collecting zone with the trigger at its front.</summary>
    static void BuildDigger(GameObject root, float x)
    {
        DiggerControl digger = Make("DiggerRig", root).AddComponent<DiggerControl>();
        digger._Trigger = Box(Make("DiggerTrigger", root), x + 2f, -1f, 3f, 2f, true);
        digger._Button = ScaledButton("DiggerButton", root, x + 2f, 3f);
        Box(Make("DiggerBackButton", root), x - 5f, 4f, 1f, 1f, true).AddComponent<SpriteRenderer>();
        digger._OriginTr = Spot("DiggerOrigin", root, x + 2f).transform;
        digger._LeftTr = Spot("DiggerLeftEnd", root, x - 18f).transform;
        digger._RightTr = Spot("DiggerRightEnd", root, x + 2f).transform;

        GameObject vehicle = Sprite("Digger", root, x, -1f);
        digger._Transform = vehicle.transform;
        digger._JumpDigger = Sprite("DiggerDriver", vehicle, 0f, 0.5f);
        digger._JumpDigger.AddComponent<Animator>();
        digger._JumpDigger.AddComponent<ChangeDiggerState>()._Rod = Sprite("DiggerRod", vehicle, 0.5f, 1f);
        digger._CaterpillarAni = Sprite("Caterpillar", vehicle, 0f, -0.8f).AddComponent<Animator>();
        digger._Arm01 = Sprite("DiggerArm1", vehicle, -1f, 0.5f);
        digger._Arm02 = Sprite("DiggerArm2", vehicle, -1.5f, 0.5f);
        digger._Arm03 = Sprite("DiggerArm3", vehicle, -2f, 0.5f);
        digger._Top = Sprite("DiggerTop", vehicle, 0f, 1.5f);
        digger._CameraTr = Make("DiggerView", vehicle).transform;
        digger._TriggerAddForce = Box(Make("DiggerBlade", vehicle), -2f, 0f, 1f, 2f, true);
        digger._TriggerFixedAngle = Box(Make("DiggerReach", vehicle), -2.5f, 0f, 2f, 2f, true);
        digger._Visible = Sprite("DiggerSite", root, x - 8f, 2f);
        digger._TriggerCollectStone = Box(Make("StonePile", root), x - 14f, -1f, 2f, 2f, true);
        // A stone set in the ground, which tilts the arm while the blade passes over it.
        Box(Tagged("DiggerEnterStone", "EnterStone", root), x - 5.5f, -1.5f, 1f, 1f, true).AddComponent<Rigidbody2D>().isKinematic = true;
        digger._StoneTr = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject stone = Box(Tagged("DiggerStone" + i, "Stone", root), x - 6f - 2f * i, -1.5f, 1f, 1f, false);
            Rigidbody2D body = stone.AddComponent<Rigidbody2D>();
            body.fixedAngle = true;
            digger._StoneTr[i] = stone.transform;
        }
    }

    /// <summary>A prop's button: hidden (alpha 0) until the prop shows it, tapped through its
    /// collider, which is also where a dropped dragon lands on it.</summary>
    static GameObject Button(string name, GameObject parent, float x, float y)
    {
        GameObject button = Box(Make(name, parent), x, y, 1f, 1f, true);
        button.AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        return button;
    }

    /// <summary>A button that swells a little while shown, through its TweenScale.</summary>
    static GameObject ScaledButton(string name, GameObject parent, float x, float y)
    {
        GameObject button = Button(name, parent, x, y);
        TweenScale scale = button.AddComponent<TweenScale>();
        scale.from = Vector3.one;
        scale.to = new Vector3(1.2f, 1.2f, 1f);
        return button;
    }

    /// <summary>A spot at the dragon's standing height, or at y where it is given.</summary>
    static GameObject Spot(string name, GameObject parent, float x, float y = -1f)
    {
        GameObject spot = Make(name, parent);
        spot.transform.localPosition = new Vector3(x, y, 0f);
        return spot;
    }

    /// <summary>A prefab that scripts load or copy by name, made like a scene object and kept
    /// under an inactive holder, so that only its copies run.</summary>
    static GameObject Prefab(string name, GameObject root)
    {
        GameObject holder = Make(name + " Prefab", root);
        holder.SetActive(false);
        GameObject prefab = Make(name, holder);
        Resources.Add(name, prefab);
        return prefab;
    }

    /// <summary>count plain sprite prefabs, named prefix0, prefix1 and on.</summary>
    static GameObject[] SpritePrefabs(string prefix, int count, GameObject root)
    {
        GameObject[] prefabs = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            prefabs[i] = Prefab(prefix + i, root);
            prefabs[i].AddComponent<SpriteRenderer>();
        }
        return prefabs;
    }

    /// <summary>An object with a SpriteRenderer at (x, y) under parent.</summary>
    static GameObject Sprite(string name, GameObject parent, float x, float y)
    {
        GameObject go = Make(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Tagged(string name, string tag, GameObject parent)
    {
        GameObject go = Make(name, parent);
        go.tag = tag;
        return go;
    }

    /// <summary>Puts go at (x, y) with a box collider of that size, solid or a trigger.</summary>
    static GameObject Box(GameObject go, float x, float y, float width, float height, bool trigger)
    {
        go.transform.localPosition = new Vector3(x, y, 0f);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>A new object at its parent's place, as the editor makes a child.</summary>
    static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }
}
