/*
 * Fills one gift-record row from a RetGiftList.GiftNode: a formatted time, an icon and name looked
 * up in the shop config by WidgetId, and a line naming the giver.
 */
using usercmd;
using UnityEngine;
using Config;
using ConfigObj = Config.ConfigObj;
using datalocal;

public class UIGiftNode : MonoBehaviour
{
    private UILabel m_lbDate;
    private UITexture m_texIcon;
    private UILabel m_lbName;
    private UILabel m_lbWhoPresent;
    private void Awake()
    {
        m_lbDate = transform.Find("Date").GetComponent<UILabel>();
        m_texIcon = transform.Find("Icon").GetComponent<UITexture>();
        m_lbName = transform.Find("Name").GetComponent<UILabel>();
        m_lbWhoPresent = transform.Find("Whopresent").GetComponent<UILabel>();
    }

    /// <summary>
    /// Account is passed twice into the giver format string, and a LinkOnClick carrying node.Id is
    /// added to the giver label.
    /// </summary>
    public void Initialize(RetGiftList.GiftNode node)
    {
        m_lbDate.text = QQMath.FormatUnixTime(node.Time.ToString());
        m_texIcon.mainTexture = ResManager.GetResouse<Texture2D>(ConfigObj.ShopConfig.getEquip((int)node.WidgetId).Icon);
        m_lbName.text = LanguageManager.GetLanguage(ConfigObj.ShopConfig.getEquip((int)node.WidgetId).Name);
        m_lbWhoPresent.text = string.Format(LanguageManager.GetLanguage("1682"), node.Account,node.Account);
        m_lbWhoPresent.transform.gameObject.AddComponent<LinkOnClick>().UserID = node.Id;
    }
}
