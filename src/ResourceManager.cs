/*
 * Loads assets and prefabs by their path under Resources.
 */
using UnityEngine;

public static class ResourceManager
{
    public static T GetObject<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    public static GameObject GetGameObject(string path)
    {
        return GetObject<GameObject>(path);
    }
}
