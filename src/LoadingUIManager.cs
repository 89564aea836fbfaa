using UnityEngine;

/// <summary>
/// The loading screen (prefab LoadingUI, when there is one) shown from the start until the first
/// panel opens.
/// </summary>
public class LoadingUIManager
{
    public static LoadingUIManager instance;
    private GameObject view;

    public LoadingUIManager()
    {
        view = ResManager.GetGameObj("LoadingUI");
        if (view != null)
        {
            view.transform.parent = GameObject.Find("UI Root").transform.GetChild(0);
            view.transform.localPosition = Vector3.zero;
            view.transform.localScale = Vector3.one;
        }
    }

    public void Dispose()
    {
        if (view != null)
        {
            Object.Destroy(view);
        }
    }
}
