/*
 * Drives one row of the recycle list. Initialize finds its child widgets by path, hooks up the add
 * and reduce buttons, and fills date, icon and name from the item's ShopConfig. The chosen count
 * is shared with RecyclePopPanel through DictCountRecord, keyed by item id. Each change adds or
 * subtracts RMoney from the panel's running Currency. Update redraws the count, the button
 * visibility and the selected look every frame, so the click handlers only need to change count.
 */
using UnityEngine;
using System;
using Config.ConfigObj;

public class UIRecycleNode : MonoBehaviour
{
    UILabel m_lbValidTime;
    UITexture m_texIcon;
    UILabel m_lbName;
    UILabel m_lbCount;
    Transform m_transReduce;
    Transform m_transAdd;

    public int Count
    {
        get { return count; }
    }

    int count = 0;
    Transform m_transCurrency;
    UILabel m_lbCurrency;
    usercmd.RetWidgetShop.WidNode m_node;
    UISprite m_spT;
    UISprite m_spM;

    void Awake()
    {

    }

    void OnDisable()
    {
        UIEventListener.Get(m_transAdd.gameObject).onClick -= OnAddClick;
        UIEventListener.Get(m_transReduce.gameObject).onClick -= OnReduceClick;
    }

    void OnAddClick(GameObject go)
    {
        // The count never passes the owned Num, so the panel total only grows by a real unit.
        if (count < m_node.Num)
        {
            count++;
            RecyclePopPanel.Instance.DictCountRecord[(int)m_node.Id] = count;
            // Keeps the panel total in step with this row's count; with RMoney 20, two clicks add
            // 40.
            RecyclePopPanel.Instance.Currency += m_conf.RMoney;
        }
    }

    void OnReduceClick(GameObject go)
    {
        if (count > 0)
        {
            count--;
            // Writes the new count whether or not this id already has an entry in the record.
            if (RecyclePopPanel.Instance.DictCountRecord.ContainsKey((int)m_node.Id))
            {
                RecyclePopPanel.Instance.DictCountRecord[(int)m_node.Id] = count;
            }
            else
            {
                RecyclePopPanel.Instance.DictCountRecord.Add((int)m_node.Id, count);
            }
            RecyclePopPanel.Instance.Currency -= m_conf.RMoney;
        } 
    }

    ShopConfig m_conf;
    public void Initialize(usercmd.RetWidgetShop.WidNode node)
    {
        m_lbValidTime = transform.Find("Date").GetComponent<UILabel>();
        m_texIcon = transform.Find("Icon").GetComponent<UITexture>();
        m_lbName = transform.Find("Name").GetComponent<UILabel>();
        m_lbCount = transform.Find("Count/Count").GetComponent<UILabel>();
        m_transAdd = transform.Find("Count/Add");
        m_transReduce = transform.Find("Count/Reduce");
        m_transCurrency = transform.Find("Currency");
        m_lbCurrency = transform.Find("Currency/Title").GetComponent<UILabel>();
        UIEventListener.Get(m_transAdd.gameObject).onClick += OnAddClick;
        UIEventListener.Get(m_transReduce.gameObject).onClick += OnReduceClick;

        m_spT = transform.Find("BG/T").GetComponent<UISprite>();
        m_spM = transform.Find("BG/M").GetComponent<UISprite>();
        m_node = node;
        ShopConfig conf = ShopConfig.getEquip((int)node.Id);
        m_conf = conf;

        // UseTime is in seconds. For example, 90061 gives 1 day, 1 hour and 1 minute, formatted
        // with texts 144, 145 and 146. Leftover seconds are dropped, so a value from 1 to 59
        // leaves the label empty.
        if (conf.UseTime > 0)
        {
            TimeSpan ts = new TimeSpan(0, 0, conf.UseTime);
            string str = string.Empty;
            if (ts.Days > 0)
            {
                str += string.Format(LanguageManager.GetLanguage("144"), ts.Days);
            }
            if (ts.Hours > 0)
            {
                str += string.Format(LanguageManager.GetLanguage("145"), ts.Hours);
            }
            if (ts.Minutes > 0)
            {
                str += string.Format(LanguageManager.GetLanguage("146"), ts.Minutes);
            }
            m_lbValidTime.text = str;
        }
        else
        {
            m_lbValidTime.text = LanguageManager.GetLanguage("1600");
        }

        m_texIcon.mainTexture = ResManager.GetResouse<Texture2D>(conf.Icon);
        m_lbName.text = LanguageManager.GetLanguage(conf.Name);
        // Restores a count chosen earlier for this id, so rebuilding the list keeps the selection.
        count = RecyclePopPanel.Instance.DictCountRecord.ContainsKey((int)m_node.Id) ? RecyclePopPanel.Instance.DictCountRecord[(int)m_node.Id] : 0;
        m_lbCount.text = count + "/" + node.Num;

        // Both start hidden; Update shows them from the next frame once count allows it.
        m_transReduce.gameObject.SetActive(false);
        m_transCurrency.gameObject.SetActive(false);
    }

    void Update()
    {
        m_lbCount.text = count + "/" + m_node.Num;
        // The add button hides at the owned Num and the reduce button hides at zero, matching the
        // bounds the click handlers check.
        m_transAdd.gameObject.SetActive(!(count >= m_node.Num));
        m_transReduce.gameObject.SetActive(!(count <= 0));

        if (count > 0)
        {
            m_spT.color = new Color32(92, 232, 49, 255);
            m_spM.spriteName = "xuanze";
            m_lbValidTime.color = Color.white;
            m_transCurrency.gameObject.SetActive(true);
            m_lbCurrency.text = Currency.ToString();
        }
        else
        {
            m_spT.color = new Color32(151,177,128,255);
            m_spM.spriteName = "liebiao1";
            m_lbValidTime.color = new Color32(151,177,128,255);
            m_transCurrency.gameObject.SetActive(false);
        }
    }

    //当前消耗
    public int Currency
    {
        get
        {
            // This row's share of the panel total, count times RMoney; for example 3 × 20 gives
            // 60.
            return count * m_conf.RMoney;
        }
    }
}
