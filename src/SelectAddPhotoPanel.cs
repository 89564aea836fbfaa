/*
 * Offers a choice between picking an existing photo and taking a new one. It forwards the texture
 * callback to DXLoad and destroys itself after any choice.
 */
using UnityEngine;

public class SelectAddPhotoPanel : BasePanel
{
    static SelectAddPhotoPanel instance = null;
    /// <summary>
    /// Builds the panel once from its prefab. Close destroys it, after which Unity's null check on
    /// instance is true and the next Show builds a fresh one.
    /// </summary>
    static void Init()
    {
        if (instance == null)
        {
            var prefeb = ResManager.GetGameObj("SelectAddPhotoPanel");
            prefeb.transform.parent = UICenter.instance.Root;
            prefeb.transform.localPosition = Vector3.zero;
            prefeb.transform.localScale = Vector3.one;
            instance = prefeb.AddComponent<SelectAddPhotoPanel>();
            LanguageManager.FilterUILable(prefeb.transform);
        }
    }

    System.Action<Texture2D> OnOk;

    public static void Show(System.Action<Texture2D> onOk)
    {
        // With a null callback, nothing is shown.
        if(onOk != null)
        {
            Init();
            instance.Open();
            instance.OnOk = onOk;
        }
    }


    public override void Awake()
    {
        base.Awake();
        var reff = this.GetComponent<UIReference>();
        if(reff != null)
        {
            reff.ObjectList[0].AddComponent<UIEventListener>().onClick = CloseClick;
            reff.ObjectList[1].AddComponent<UIEventListener>().onClick = PhotoClick;
            reff.ObjectList[2].AddComponent<UIEventListener>().onClick = TakePhotoClick;
        }
    }
    public override void Start()
    {
        base.Start();
        // Unloads resources 0.3 seconds after the panel starts, through Loom's delayed queue.
        Loom.QueueOnMainThread( ()=>
        {
            ResManager.Unload();
        },0.3f);
    }
    public void PhotoClick(GameObject go)
    {
        DXLoad.instance.SelectPhoto(OnOk);
        Close();
    }
    public void TakePhotoClick(GameObject go)
    {
        DXLoad.instance.TakePhoto(OnOk);
        Close();
    }

    public void CloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Replaces the base close: the panel is destroyed, not hidden.
    /// </summary>
    public override void Close()
    {
        Destroy(this.gameObject);
    }
}
