/*
 * Drives one selectable entry in an honor circle list. RefreshItem binds the widgets on its first
 * call and fills the name, id and tween delay. UpdateStatus swaps the background sprite and label
 * colour when the given icon id matches this entry. UpdateIconStatus picks the icon texture.
 * RefreshItem must run before the other two, since they use the widgets and the iconName it sets.
 */
using UnityEngine;

public class ChangeHonorCircleItem : MonoBehaviour
{
    private UIReference r;
    private Transform self;

    private UISprite mDoomBK;
    private UITexture mIcon;
    private UILabel mCircleName;
    private ChangeHonorCircleButton mSelectButton;
    private TweenScale mScaleTween;

    private string noDoomStr = "liebiao2";
    private string DoomStr = "xuanze";
    private string iconName = string.Empty;

    public GameObject ColliderObj { 
        get{ return mSelectButton.gameObject; }
        set { }
    }

    public void RefreshItem(int index, Config.ConfigObj.HonorConfig config)
    {
        self = transform;

        // Widgets are looked up only once, so repeated refreshes reuse them and do not add a
        // second select button.
        if (r == null)
        {
            r = GetComponent<UIReference>();
            mDoomBK = r.ObjectList[1].GetComponent<UISprite>();
            mIcon = r.ObjectList[2].GetComponent<UITexture>();
            mCircleName = r.ObjectList[3].GetComponent<UILabel>();
            mSelectButton = r.ObjectList[0].AddComponent<ChangeHonorCircleButton>();
            mScaleTween = mIcon.GetComponent<TweenScale>();
        }

        mSelectButton.Button = ChangeHonorCircleButton.ButtonType.Doom;
        mSelectButton._index = index;

        // Staggers the icon tween by position: index 0 waits 0.3 s and index 2 waits 0.7 s.
        mScaleTween.delay = 0.3f + 0.2f * index;

        if (config != null)
        {
            iconName = config.Icon;
            mCircleName.text = LanguageManager.GetLanguage(config.Name);
            mSelectButton._iconId = config.Id;
        }
        else
        {
            // Without a config, the label's current text is used as the language key, and the id
            // falls back to index + 1, so index 0 maps to id 1.
            mCircleName.text = LanguageManager.GetLanguage(mCircleName.text);
            mSelectButton._iconId = index + 1;
        }
    }

    public void UpdateStatus(int iconId)
    {
        bool selected = mSelectButton._iconId == iconId;
        mDoomBK.spriteName = selected ? DoomStr : noDoomStr;

        if (selected)
            mCircleName.color = new Color32(133, 156, 114, 255);
        else
            mCircleName.color = Color.white;
    }

    public void UpdateIconStatus(bool inRegion)
    {
        // Outside the region the texture name gets an "_0" suffix, for example "abc" becomes
        // "abc_0".
        mIcon.mainTexture = ResManager.GetResouse<Texture2D>(inRegion ? iconName : iconName + "_0");
    }
}
