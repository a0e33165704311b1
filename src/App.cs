using UnityEngine;

/// <summary>
/// The game's framework: static access to the managers, which live on one GameObject made on first
/// use and kept across level loads.
/// </summary>
public class App : MonoBehaviour
{
    static App s_App;

    /// <summary>The current scene's manager; each MgrScene sets itself when it wakes.</summary>
    public static MgrScene MgrScene;

    public static MgrAudio MgrAudio
    {
        get { return Get<MgrAudio>(); }
    }

    public static MgrTool MgrTool
    {
        get { return Get<MgrTool>(); }
    }

    public static MgrLevel MgrLevel
    {
        get { return Get<MgrLevel>(); }
    }

    public static MgrPrefab MgrPrefab
    {
        get { return Get<MgrPrefab>(); }
    }

    public static MgrUnlock MgrUnlock
    {
        get { return Get<MgrUnlock>(); }
    }

    static T Get<T>() where T : Component
    {
        if (s_App == null)
        {
            GameObject go = new GameObject("App");
            DontDestroyOnLoad(go);
            s_App = go.AddComponent<App>();
        }
        T mgr = s_App.GetComponent<T>();
        return mgr != null ? mgr : s_App.gameObject.AddComponent<T>();
    }
}
