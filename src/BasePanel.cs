using UnityEngine;

/// <summary>
/// Sub-page or pop-up that its owner opens and closes itself.
/// </summary>
public class BasePanel : MonoBehaviour
{
    public UIPanel curUIPanel;
    public UIPlayTween PlayTween;

    public virtual void Awake()
    {
        curUIPanel = GetComponent<UIPanel>();
        PlayTween = GetComponent<UIPlayTween>();
    }

    public virtual void Start() { }

    public virtual void Update() { }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
