/*
 * Fills one season honor row from a HonorPage.HonorItemInfo. The row gets a season text, either a
 * medal icon or a half-size level badge, a title, a rank text, and a background tint that depends
 * on whether the personal center panel is current.
 */
using UnityEngine;
using Config;
using ConfigObj = Config.ConfigObj;


public class UIHonorItemController : MonoBehaviour
{
    private UILabel m_lbSeason;
    private UISprite m_sp;
    private UILabel m_lbTitle;
    private UILabel m_lbRanking;
    private UISprite BGsprite;
    private void Awake()
    {
        BGsprite = transform.Find("BG").GetComponent<UISprite>();
        m_lbSeason = transform.Find("Season").GetComponent<UILabel>();
        m_sp = transform.Find("Icon").GetComponent<UISprite>();
        m_lbTitle = transform.Find("Title").GetComponent<UILabel>();
        m_lbRanking = transform.Find("Rank").GetComponent<UILabel>();
    }

    public void Initialize(HonorPage.HonorItemInfo info)
    {
        m_lbSeason.text = string.Format(LanguageManager.GetLanguage("1635"), info.Season);
        // A medal above zero shows its icon. Otherwise the icon is hidden and a LevelBigItem is
        // built under this row from Level and Score; the title makes the same choice.
        if (info.Medal > 0)
        {
            m_sp.enabled = true;
            m_sp.spriteName = ConfigObj.HonorConfig.GetHonorIconByID((int)info.Medal);
        }
        else
        {
            m_sp.enabled = false;

            LevelBigItem item = LevelBigItem.Create(transform);
            item.transform.localPosition = new Vector3(0, -10, 0);
            item.transform.localScale = Vector3.one * 0.5f;
            item.InitInfo((int)info.Level, (int)info.Score);
        }
        m_lbTitle.text = LanguageManager.GetLanguage(info.Medal > 0 ? ConfigObj.HonorConfig.GetHonorDicNameByID((int)info.Medal) : ConfigObj.LevelConfig.GetNameByID((int)info.Level));
        // Ranks 1 to 100 show the rank number after a prefix; 0 or anything above 100 shows a
        // fixed text instead.
        if (info.Rank > 0 && info.Rank <= 100)
        {
            m_lbRanking.text = LanguageManager.GetLanguage("118") + info.Rank.ToString();
        }
        else
        {
            m_lbRanking.text = LanguageManager.GetLanguage("1681");
        }

        if (UICenter.instance.CurUIPanel != UIPanelType.PersonalCenter)
        {
            BGsprite.color = new Color(206f/255, 245f/255, 171f/255);
        }
        else
        {
            BGsprite.color = new Color(247f/255, 254/255f, 223/255f);
        }
    }
}
