// Stand-in for Unity's engine: Application (language, level loading), Resources, Time.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese,
        English,
        Unknown,
    }

    public static class Application
    {
        /// <summary>The language of the machine's UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>The name of the last level loaded.</summary>
        public static string loadedLevelName
        {
            get { return Engine.s_LevelName; }
        }

        /// <summary>At the end of this frame, unloads the scene's objects (all but those kept by
        /// DontDestroyOnLoad), and the host builds the named level.</summary>
        public static void LoadLevel(string name)
        {
            Engine.s_PendingLevel = name;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>The asset of that name; art that is missing is a blank placeholder: a prefab is
        /// an object with an Animator and a SpriteRenderer, a clip is one second of silence.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            string key = typeof(T).Name + ":" + path;
            if (!s_Assets.TryGetValue(key, out asset))
            {
                if (typeof(T) == typeof(AudioClip))
                {
                    asset = new AudioClip(path, 1f);
                }
                else if (typeof(T) == typeof(GameObject))
                {
                    GameObject prefab = new GameObject(path, true);
                    prefab.AddComponent<Animator>();
                    prefab.AddComponent<SpriteRenderer>();
                    asset = prefab;
                }
                s_Assets[key] = asset;
            }
            return (T)asset;
        }

        /// <summary>Hands out prefab, a host's object kept under an inactive parent, under that name.</summary>
        public static void Add(string path, GameObject prefab)
        {
            s_Assets[typeof(GameObject).Name + ":" + path] = prefab;
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.s_Time; }
        }

        /// <summary>The length of this frame, or of the fixed step inside FixedUpdate.</summary>
        public static float deltaTime
        {
            get { return Engine.s_InFixedStep ? fixedDeltaTime : Engine.FrameTime; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }
    }
}
