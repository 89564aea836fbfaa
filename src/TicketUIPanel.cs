/*
 * Ticket shop panel. Awake binds fixed ObjectList slots and stores the panel in the static
 * instance used by purchase callbacks. Open replays the panel tween and calls Initialize, which
 * shows the ticket and BBt counts and rebuilds one UITicketNode per shop entry of type 10 from a
 * prototype. A node calls Confirm to fill and show the price dialog. Confirming sends a purchase
 * for that node's config id; on success the ticket list is fetched again, the shared counts are
 * updated and the panel is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using Config.ConfigObj;

public class TicketUIPanel : BaseUIPanel
{
    public static TicketUIPanel instance;
    private UIReference uiR;

    private Transform m_transRoot;
    private Transform m_transPrototype;
    private UIScrollView m_uiScrollView;
    private Transform m_transConfirm;

    public UITicketNode m_currentNode;

    UILabel m_lbConfirm;

    private UIPlayTween mPlayTween;

    public UILabel TicketLabel;
    public UILabel BBtLable;

    public bool isRequestOk = true;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.TicketPanel;
        // Request's callback reaches the panel through this static reference.
        instance = this;
        uiR = GetComponent<UIReference>();
        UIEventListener.Get(uiR.ObjectList[0]).onClick += OnReturnClick;
        m_transRoot = uiR.ObjectList[1].transform;
        m_transPrototype = uiR.ObjectList[2].transform;
        m_uiScrollView = uiR.ObjectList[3].GetComponent<UIScrollView>();
        m_transConfirm = uiR.ObjectList[4].transform;
        UIEventListener.Get(uiR.ObjectList[5]).onClick += OnConfirmBGClick;
        UIEventListener.Get(uiR.ObjectList[6]).onClick += OnConfirmClick;
        m_lbConfirm = uiR.ObjectList[7].GetComponent<UILabel>();
        TicketLabel = uiR.ObjectList[9].GetComponent<UILabel>();
        BBtLable = uiR.ObjectList[8].GetComponent<UILabel>();
        mPlayTween = transform.GetComponent<UIPlayTween>();
    }

    public override void Open()
    {
        base.Open();
        mPlayTween.resetOnPlay = true;
        mPlayTween.Play(true);
        Initialize();
    }

    public void Initialize()
    {
        isRequestOk = true;
        TicketLabel.text = UINetData.Instance.TicketCount.ToString();
        BBtLable.text = UINetData.Instance.BBtCount.ToString();

        int count = m_transRoot.childCount;
        // Destroy is deferred until the end of the frame, so indexing the children by position
        // still visits every old node.
        for (int i = 0; i < count; i++)
        {
            Destroy(m_transRoot.GetChild(i).gameObject);
        }
        // Entries follow the dictionary's enumeration order, and the grid reposition below lays
        // them out.
        Dictionary<int, ShopConfig> dic = ShopConfig.getDicByType(10);
        List<ShopConfig> tempList = new List<ShopConfig>();
        foreach (var item in dic)
        {
            tempList.Add(item.Value);
        }
        for (int i = 0; i < tempList.Count; i++)
        {
            GameObject nodeGo = Instantiate(m_transPrototype.gameObject) as GameObject;
            nodeGo.SetActive(true);
            Transform trans = nodeGo.transform;
            trans.parent = m_transRoot;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = m_transPrototype.localScale;

            UITicketNode node = nodeGo.AddComponent<UITicketNode>();
            node.Initialize(tempList[i]);
        }

        // The grid lays out the new nodes on its next update, and the scroll view returns to its
        // start.
        m_transRoot.GetComponent<UIGrid>().repositionNow = true;
        m_uiScrollView.ResetPosition();
    }

    void OnReturnClick(GameObject go)
    {

        UICenter.instance.ChangePanel(UIPanelType.GameName);
        UICenter.instance.OpenPopPanel(UIPopPanelType.FlashStart);

    }

    public void Confirm(UITicketNode node)
    {
        m_currentNode = node;
        m_transConfirm.gameObject.SetActive(true);
        // Money type 3 puts a ￥ before the price and leaves the currency text empty; type 1 uses
        // text 184 and any other type text 756, e.g. type 3 with Money 6 gives ￥6 and an empty
        // second value.
        int moneyType = m_currentNode.Conf.MoneyType;
        m_lbConfirm.text = string.Format(LanguageManager.GetLanguage("1707"),
                                            (moneyType == 3 ? "￥" : string.Empty) + m_currentNode.Conf.Money,
                                            moneyType == 3 ? string.Empty : moneyType == 1 ? LanguageManager.GetLanguage("184") : LanguageManager.GetLanguage("756"),
                                            m_currentNode.Conf.PurchaseNum);
    }

    void OnConfirmBGClick(GameObject go)
    {
        m_transConfirm.gameObject.SetActive(false);
    }

    void OnConfirmClick(GameObject go)
    {
        Request();
    }

    public void CloseConfirm()
    {
        m_transConfirm.gameObject.SetActive(false);
        
    }

    public void Request()
    {
        // Stays false while a purchase is in flight; Initialize sets it back to true after a
        // successful reload.
        isRequestOk = false; 
        NetworkUpdater.instance.BuyTicket(delegate(usercmd.RetErrorMsg err)
        {
            // The confirm dialog closes whatever the result.
            TicketUIPanel.instance.CloseConfirm();
            if (err.RetCode == 0)
            {
                // Only a successful reload shows the success message, copies the list to
                // FlashStartUIPopPanel, updates the counts and rebuilds; if the reload fails,
                // isRequestOk stays false until the next Initialize.
                NetworkUpdater.instance.RetTicketList(delegate(usercmd.RetTicketList retTicketList, usercmd.RetErrorMsg err1)
                {
                    if (err1 == null && retTicketList != null)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("242"));
                        FlashStartUIPopPanel.instance.ListItems = retTicketList;
                        UINetData.Instance.TicketCount = (int)retTicketList.TicketNum;
                        UINetData.Instance.BBtCount = (int)retTicketList.EMoney;
                        Initialize();
                    }
                });
            }
            else
            {
                // A failed purchase clears the flag at once without touching the counts.
                isRequestOk = true;
            }
        }, m_currentNode.Conf.Id);
        
    }
}
