using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the game's assets from Resources: config tables from AbResType.CONFIG, prefabs from
/// GameDefine.PANELPATH, icon materials from GameData.IconMaterialPath, any other asset by its name.
/// </summary>
public static class ResManager
{
    /// <summary>
    /// Resources need no download, so the callback runs on the next frame, as after a load.
    /// </summary>
    public static void LoadRes(Action onLoaded)
    {
        Driver.Instance.StartCoroutine(Loaded(onLoaded));
    }

    private static IEnumerator Loaded(Action onLoaded)
    {
        yield return null;
        onLoaded();
    }

    /// <summary>
    /// A new instance of the prefab, or null when there is none.
    /// </summary>
    public static GameObject GetGameObj(string name)
    {
        GameObject prefab = GetResouse<GameObject>(name);
        return prefab == null ? null : (GameObject)Object.Instantiate(prefab);
    }

    /// <summary>
    /// The asset itself (null when missing), from folder or else from the folder of its type.
    /// </summary>
    public static T GetResouse<T>(string name, string folder = null) where T : Object
    {
        if (folder == null)
        {
            Type t = typeof(T);
            folder = t == typeof(TextAsset) ? AbResType.CONFIG : t == typeof(GameObject) ? GameDefine.PANELPATH : t == typeof(Material) ? GameData.IconMaterialPath : string.Empty;
        }
        return Resources.Load<T>(folder + name);
    }

    public static void Unload()
    {
        Resources.UnloadUnusedAssets();
    }
}
