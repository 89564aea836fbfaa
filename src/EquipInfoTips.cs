/*
 * Shows a single equipment tip popup. The instance property loads the prefab on first access,
 * parents it under the UI root at z -200 and attaches this component. Awake binds the icon, title,
 * text and close button from UIReference slots, and Show fills them from the shop equipment config
 * for an id. Close destroys the object, and since a destroyed Unity object compares equal to null,
 * the next access to instance builds a fresh one.
 */
using UnityEngine;
public class EquipInfoTips : BasePanel
{
    private static EquipInfoTips minstance;
    public static EquipInfoTips instance
    {
        get
        {
            if (minstance == null)
            {
                var ob = ResManager.GetGameObj("EquipInfoTips");
                ob.transform.parent = UICenter.instance.Root;
                ob.transform.localPosition = new Vector3(0, 0, -200);
                ob.transform.localScale = Vector3.one;
                minstance = ob.AddComponent<EquipInfoTips>();
            }
            return minstance;
        }
    }

    UIReference r;
    UITexture Icon;
    UILabel Title;
    UILabel TextLable;

    public new void Awake()
    {
        base.Awake();
        r = GetComponent<UIReference>();
        if (r != null)
        {
            Icon = r.ObjectList[0].GetComponent<UITexture>();
            Title = r.ObjectList[1].GetComponent<UILabel>();
            TextLable = r.ObjectList[2].GetComponent<UILabel>();
            r.ObjectList[3].AddComponent<UIEventListener>().onClick = Close;
        }
    }

    public void Close(GameObject go)
    {
        GameObject.Destroy(gameObject);
    }

    public void Show(int id)
    {
        PlayTween.Play(true);
        Title.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(id).Name);
        TextLable.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(id).Tips);
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getEquip(id).Icon);
    }
}
