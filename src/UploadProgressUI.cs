/*
 * Shows a slider that tracks a WWW request's progress and destroys itself when the progress
 * reaches 1.
 */
using UnityEngine;

public class UploadProgressUI : MonoBehaviour
{
    static UploadProgressUI instance = null;
    static void Init()
    {
        if (instance == null)
        {
            var prefeb = ResManager.GetGameObj("UploadProgressUI");
            prefeb.transform.parent = UICenter.instance.Root;
            prefeb.transform.localPosition = Vector3.zero;
            prefeb.transform.localScale = Vector3.one;
            instance = prefeb.AddComponent<UploadProgressUI>();
            LanguageManager.FilterUILable(prefeb.transform);
        }
    }
    UISlider curSlider;
    void Awake()
    {
        curSlider = GetComponent<UISlider>();
    }

    WWW www;
    /// <summary>
    /// Reuses the existing bar if one is alive and resets it to 0 for the new request.
    /// </summary>
    public static void Show(WWW www)
    {
        Init();
        instance.www = www;
        instance.curSlider.value = 0;
    }

    void Update()
    {
        if (www != null)
        {
            curSlider.value = www.progress;
            // Compares exactly with 1; the bar stays open while progress is below it.
            if (www.progress == 1)
            {
                Close();
            }
        }
    }

    public static void Close()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
    }
}
