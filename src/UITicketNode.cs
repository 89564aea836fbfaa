/*
 * Shows one ticket offer and handles its button. Initialize reads eleven widgets from UIReference
 * slots 0 to 10. It finds how many of this ticket the player already took in
 * FlashStartUIPopPanel's ticket list, then sets the remaining-times label, the background and the
 * price display. OnBtnClick sends a free ticket to TicketUIPanel.Request and a priced one to
 * TicketUIPanel.Confirm. When no times are left, it shows a message instead. Clicks do nothing
 * while TicketUIPanel.isRequestOk is false.
 */
using UnityEngine;
using Config.ConfigObj;
using Config;

public class UITicketNode : MonoBehaviour
{
    public ShopConfig Conf
    {
        get { return m_conf; }
    }

    UILabel m_lbTimes;
    UISprite m_spIcon;
    UILabel m_lbName;
    Transform m_transCurrency;
    UILabel m_lbCurrency;
    UISprite m_spCurrency;
    UISprite m_spM;

    ShopConfig m_conf;
    
    UIReference uiR;
    UILabel m_lbTakeTimesDes;
    UISprite m_spObtainBG;
    UILabel mTicketTypeDes;

    void Awake()
    {
        
    }

    void OnDisable()
    {
        // Removes the click handler that Initialize added to the button in slot 4.
        UIEventListener.Get(uiR.ObjectList[4]).onClick -= OnBtnClick;
    }

    void OnBtnClick(GameObject go)
    {
        if (!TicketUIPanel.instance.isRequestOk)
        {
            return;
        }

        if (isFree)
        {
            if (isValid)
            {
                // Set before Request is called, so m_currentNode already points at this ticket
                // when Request runs.
                TicketUIPanel.instance.m_currentNode = this;
                TicketUIPanel.instance.Request();
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1764"), PopMessageUIItem.PopType.Success, false);
            }
        }
        else 
        {
            if (isValid)
            {
                TicketUIPanel.instance.Confirm(this);
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1717"), PopMessageUIItem.PopType.Success, false);
            }
        }
    }

    bool isFree = false;
    bool isValid = false;

    public void Initialize(ShopConfig conf)
    {
        uiR = GetComponent<UIReference>();
        m_spIcon = uiR.ObjectList[0].GetComponent<UISprite>();
        m_lbName = uiR.ObjectList[1].GetComponent<UILabel>();
        m_transCurrency = uiR.ObjectList[2].transform;
        m_lbCurrency = uiR.ObjectList[3].GetComponent<UILabel>();
        UIEventListener.Get(uiR.ObjectList[4]).onClick += OnBtnClick;
        m_spM = uiR.ObjectList[5].GetComponent<UISprite>();
        m_lbTimes = uiR.ObjectList[6].GetComponent<UILabel>();
        m_lbTakeTimesDes = uiR.ObjectList[7].GetComponent<UILabel>();
        m_spObtainBG = uiR.ObjectList[8].GetComponent<UISprite>();
        m_spCurrency = uiR.ObjectList[9].GetComponent<UISprite>();
        mTicketTypeDes = uiR.ObjectList[10].GetComponent<UILabel>();

        m_conf = conf;

        m_lbName.text = LanguageManager.GetLanguage("1751",conf.PurchaseNum);
        m_spIcon.spriteName = conf.Icon;
        m_spIcon.MakePixelPerfect();
        m_transCurrency.gameObject.SetActive(false);

        usercmd.RetTicketList.TicketNode node = null;
        // Stays -1 when the ticket is not in the list, which makes isValid true for any
        // PurchaseTimes of 0 or more.
        int times = -1;
        if (conf.PurchaseTimes > 0)
        {
            m_lbTimes.text = conf.PurchaseTimes +"/" + conf.PurchaseTimes;
            for (int i = 0; i < FlashStartUIPopPanel.instance.ListItems.Tickets.Count; i++)
            {
                node = FlashStartUIPopPanel.instance.ListItems.Tickets[i];
                if (node.Id == conf.Id)
                {
                    // Shows what is left: with PurchaseTimes 5 and Num 2 the label reads 3/5 and
                    // times becomes 2.
                    m_lbTimes.text = conf.PurchaseTimes -  node.Num + "/" + conf.PurchaseTimes;
                    times = (int)node.Num;                   
                    break;
                }
                // Cleared so node is only non-null when a match was found.
                node = null;
            }
        }
        else 
        {
            m_lbTimes.text = string.Empty;
        }
        Debuger.Log(times + ", " + conf.PurchaseTimes + ", " + conf.Money);

        isFree = false;
        // With PurchaseTimes 5, times 5 gives false and the "bg_yuanlvg" background. A ticket with
        // PurchaseTimes 0 that is not in the list gives -1 < 0, which is true.
        isValid = times < conf.PurchaseTimes;
        m_spObtainBG.spriteName = isValid ? "bg_yuanlv" : "bg_yuanlvg";
        
        // Money 0 makes the ticket free whatever its MoneyType. MoneyType 1 and 2 choose the
        // currency sprite. Any other type keeps the currency hidden from the earlier
        // SetActive(false).
        if (conf.Money == 0)
        {
            isFree = true;
            m_transCurrency.gameObject.SetActive(false);
            m_lbTakeTimesDes.text = LanguageManager.GetLanguage("1752");
            mTicketTypeDes.text = LanguageManager.GetLanguage("1728");
        }
        else if (conf.MoneyType == 1)
        {
            m_transCurrency.gameObject.SetActive(true);
            m_spCurrency.spriteName = "caidou";
            m_lbCurrency.text = conf.Money.ToString();
            m_lbTakeTimesDes.text =  LanguageManager.GetLanguage("1753");
            mTicketTypeDes.text = string.Empty;
        }
        else if (conf.MoneyType == 2)
        {
            m_transCurrency.gameObject.SetActive(true);
            m_spCurrency.spriteName = "bbtang";
            m_lbCurrency.text = conf.Money.ToString();
            m_lbTakeTimesDes.text = LanguageManager.GetLanguage("1753");
            mTicketTypeDes.text = string.Empty;
        }
        else 
        {
            m_lbTakeTimesDes.text = string.Empty;
            mTicketTypeDes.text = string.Empty;
        }
    }

}
