/*
 * Lazily created popup like EquipInfoTips, but placed at z -100 and filled with caller-supplied
 * title and text instead of a config lookup. Awake binds the labels, the close button and the
 * tween from UIReference slots. Close destroys the object, so the instance property rebuilds it on
 * the next use.
 */
using UnityEngine;
public class HowTipsItem : MonoBehaviour
{
    private static HowTipsItem minstance;
    public static HowTipsItem instance
    {
        get
        {
            if (minstance == null)
            {
                var ob = ResManager.GetGameObj("HowTipsItem");
                ob.transform.parent = UICenter.instance.Root;
                ob.transform.localPosition = new Vector3(0, 0, -100);
                ob.transform.localScale = Vector3.one;
                minstance = ob.AddComponent<HowTipsItem>();
            }
            return minstance;
        }
    }

    UIReference r;
    UILabel Title;
    UILabel TextLable;
    UIPlayTween PlayTween;

    public void Awake()
    {
        r = GetComponent<UIReference>();
        if (r != null)
        {
            Title = r.ObjectList[2].GetComponent<UILabel>();
            TextLable = r.ObjectList[3].GetComponent<UILabel>();
            r.ObjectList[1].AddComponent<UIEventListener>().onClick = Close;
            PlayTween = GetComponent<UIPlayTween>();
            // resetOnPlay makes each Show replay the tween from its starting values.
            PlayTween.resetOnPlay = true;
        }
    }

    public void Close(GameObject go)
    {
        GameObject.Destroy(gameObject);
    }

    public void Show(string title,string text)
    {
        PlayTween.Play(true);
        Title.text = title;
        TextLable.text =text;
    }
}
