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
            default: BuildIslandLevel(root, level == "Forest"); break;
        }
        root.SetActive(true);
    }

    static void BuildLogo(GameObject root)
    {
        Logo logo = Make("Logo", root).AddComponent<Logo>();
        logo._Logo = Make("LogoImage", logo.gameObject);
        logo._NextLevelName = HomePage;
    }

    static void BuildHomePage(GameObject root)
    {
        HomePage page = Make("HomePage", root).AddComponent<HomePage>();
        page._Eye = Make("Eye", root);
        page._Eye.AddComponent<Animator>();
        page._Button = Make("Button", root);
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

    /// <summary>An island's level: the scene manager, the camera, the ground and the dragon.</summary>
    static void BuildIslandLevel(GameObject root, bool isFree)
    {
        Make("MS_EXP", root).AddComponent<MS_EXP>()._IsFree = isFree;
        GameObject camera = Make("Main Camera", root);
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        Make("Ground", root).transform.localPosition = new Vector3(0f, -3f, 0f);

        GameObject dragon = Make("Player", root);
        dragon.tag = "Player";
        dragon.transform.localPosition = new Vector3(0f, -1f, 0f);
        dragon.AddComponent<SpriteRenderer>();
        dragon.AddComponent<Animator>();
        dragon.AddComponent<Rigidbody2D>();
        dragon.AddComponent<UIDragObject>();
        Player_Controller control = dragon.AddComponent<Player_Controller>();
        control._FrontLegSp = Make("FrontLeg", dragon).AddComponent<SpriteRenderer>();
        control._HindLegSp = Make("HindLeg", dragon).AddComponent<SpriteRenderer>();
        control._HeadSp = Make("Head", dragon).AddComponent<SpriteRenderer>();
        control._CenterOfMass = new Vector2(0f, -0.5f);
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
