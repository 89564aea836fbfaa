/*
 * Base class for the game's buttons. Awake caches the transform and GameObject that Open and Close
 * toggle, and OnClick plays the button sound when isPlaySound is true.
 */
using UnityEngine;

public class BaseGameButton : MonoBehaviour
{
    
    protected Transform _trans;
    protected GameObject _obj;
    public bool isPlaySound = true;

    public virtual void Awake()
    {
        _trans = transform;
        _obj = gameObject;
    }
    /// <summary>
    /// 赋予按钮新的值
    /// </summary>
    public virtual void ReSet()
    {
        Open();
    }

    public virtual void Open()
    {
        _obj.SetActive(true);
    }
    public virtual void Close()
    {
        _obj.SetActive(false);
    }
    public virtual void OnClick()
    {
        if (isPlaySound)
        {
            SoundManager.instance.PlayEvent(SoundType.Btn, false);
        }
    }
}
