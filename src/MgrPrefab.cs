using System;
using UnityEngine;

/// <summary>Where a prefab is loaded from; Auto is the game's resources.</summary>
public enum PrefabFrom
{
    Auto,
}

/// <summary>Makes objects from prefabs by name and unloads them.</summary>
public class MgrPrefab : MonoBehaviour
{
    /// <summary>Puts a copy of the named prefab under parent, keeping the prefab's local position,
    /// rotation and scale, and hands it to callback.</summary>
    public void Create(GameObject parent, string name, Action<GameObject> callback, PrefabFrom from = PrefabFrom.Auto)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        GameObject go = (GameObject)Instantiate(prefab);
        go.name = name;
        go.transform.parent = parent.transform;
        go.transform.localPosition = prefab.transform.localPosition;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.localScale = prefab.transform.localScale;
        if (callback != null)
        {
            callback(go);
        }
    }

    public void Unload(GameObject go, float delay = 0f)
    {
        Destroy(go, delay);
    }
}
