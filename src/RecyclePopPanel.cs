/*
 * Lists the shop panel's current items for recycling and sends the chosen counts to the server.
 * Open takes ShopUIPanel.instance.curShopList.Objects, and Initialize rebuilds one UIRecycleNode
 * row per item from a prototype. DictCountRecord and Currency are public for other code to fill.
 * The recycle button needs a positive Currency, and confirming sends the recorded counts through
 * NetworkUpdater. Close clears both values, and Translate keeps the selected type tab highlighted.
 */
using System;
using System.Collections.Generic;
using usercmd;
using UnityEngine;

public class RecyclePopPanel : BaseUIPopPanel
{
    /// <summary>
    /// Assigned in Awake to the most recently awakened panel.
    /// </summary>
    public static RecyclePopPanel Instance = null;
    private Transform              m_transRoot;
    private Transform              m_transPrototype;
    private Transform              m_transCollider;
    private UILabel                m_lbEmpty;
    private UIScrollView           uiScrollView;
    private Transform              m_transBtnRecycle;
    private Transform              m_transConfirm;
    private Transform              m_transTypes;
    private UISprite               m_spBG;
    private UISprite               m_spIcon;
    private UILabel                m_lb0;

    private UIReference          uiR;

    private List<RetWidgetShop.WidNode>        m_listItems;
    private List<RetWidgetShop.WidNode>        m_currentListItems;
    private List<UIRecycleNode>  m_listRecycleNode = new List<UIRecycleNode>();
    /// <summary>
    /// Maps a key to a count. OnConfirmClick turns it into "key:count" pairs.
    /// </summary>
    Dictionary<int, int> m_dictCountRecord = new Dictionary<int, int>();
    /// <summary>
    /// Starts at -1 so that the first Translate(0) call is not skipped by its equality check.
    /// </summary>
    private int m_index = -1;
    private int m_currency;

    public Dictionary<int, int> DictCountRecord
    {
        get { return m_dictCountRecord; }
        set { m_dictCountRecord = value; }
    }
    
    public override void Awake()
    {
        base.Awake();
        Instance = this;
        uiR = transform.GetComponent<UIReference>();
        m_transRoot      = uiR.ObjectList[0].transform;
        m_transPrototype = uiR.ObjectList[1].transform;
        curPanel = UIPopPanelType.RecyclePopPanel;
        m_transCollider = uiR.ObjectList[2].transform;
        // Awake adds every click handler with += and OnDestroy removes it with -=, so the two
        // lists must stay in step.
        UIEventListener.Get(m_transCollider.gameObject).onClick += OnBGClick;
        m_lbEmpty = uiR.ObjectList[3].transform.GetComponent<UILabel>();
        uiScrollView = uiR.ObjectList[4].transform.GetComponent<UIScrollView>();
        m_transBtnRecycle = uiR.ObjectList[5].transform;
        UIEventListener.Get(m_transBtnRecycle.gameObject).onClick += OnRecycleClick;
        m_transConfirm = uiR.ObjectList[6].transform;
        UIEventListener.Get(uiR.ObjectList[7].gameObject).onClick += OnConfirmBGClick;
        UIEventListener.Get(uiR.ObjectList[8].gameObject).onClick += OnConfirmClick;
        uiR.ObjectList[9].transform.GetComponent<UILabel>().text = LanguageManager.GetLanguage("156") + LanguageManager.GetLanguage("1685"); 
        m_transTypes = uiR.ObjectList[10].transform;
        // OnTypeClick parses these children's names as integers.
        for (int i = 0, count = m_transTypes.childCount; i < count; ++i) {
            UIEventListener.Get(m_transTypes.GetChild(i).gameObject).onClick += OnTypeClick;
        }
        m_lb0 = uiR.ObjectList[11].transform.GetComponent<UILabel>();

    }

    void OnEnable()
    {
        // The intro tween plays each time the panel is enabled.
        uiR.ObjectList[13].GetComponent<UIPlayTween>().Play(true);
    }

    void OnDestroy()
    {
        UIEventListener.Get(m_transCollider.gameObject).onClick -= OnBGClick;
        UIEventListener.Get(m_transBtnRecycle.gameObject).onClick -= OnRecycleClick;
        UIEventListener.Get(uiR.ObjectList[7].gameObject).onClick -= OnConfirmBGClick;
        UIEventListener.Get(uiR.ObjectList[8].gameObject).onClick -= OnConfirmClick;
        for (int i = 0, count = m_transTypes.childCount; i < count; ++i) {
            UIEventListener.Get(m_transTypes.GetChild(i).gameObject).onClick -= OnTypeClick;
        }
    }

    void OnBGClick(GameObject go) {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
    
    public void Initialize()
    {
        for (int i = 0, count = m_transRoot.childCount; i < count; ++i)
        {
            UnityEngine.Object.Destroy(m_transRoot.GetChild(i).gameObject);
        }
        m_listRecycleNode.Clear();
        // m_currentListItems must be assigned before this runs; Open does so.
        for (int i = 0; i < m_currentListItems.Count; ++i)
        {
            GameObject item = UnityEngine.Object.Instantiate(m_transPrototype.gameObject) as GameObject;
            item.SetActive(true);
            Transform tf    = item.transform;
            // Each row is reparented with a reset transform and the prototype's scale so that
            // UIGrid lays it out consistently.
            tf.parent       = m_transRoot;
            tf.localPosition= Vector3.zero;
            tf.localRotation= Quaternion.identity;
            tf.localScale   = m_transPrototype.localScale;
            UIRecycleNode node = item.AddComponent<UIRecycleNode>();
            node.Initialize(m_currentListItems[i]);
            m_listRecycleNode.Add(node);
        }
        // Destroy takes effect only at the end of the frame, so the old children still count in
        // childCount; the rows just made are counted instead.
        m_lbEmpty.enabled = m_listRecycleNode.Count <= 0;
        m_transRoot.GetComponent<UIGrid>().repositionNow = true;
        uiScrollView.ResetPosition();

        // Selects tab 0. If m_index is already 0 from an earlier opening, this call returns at
        // once and the current highlight stays.
        Translate(0);
    }

    public override void Open()
    {
        base.Open();
        m_currentListItems = ShopUIPanel.instance.curShopList.Objects;
        Initialize();
    }

    public override void Close()
    {
        base.Close();
        // Clearing here means each opening starts with no selection and no currency.
        m_dictCountRecord.Clear();
        m_currency = 0;

    }

    public int Currency
    {
        set { m_currency = value; }
        get { return m_currency; }
    }

    private void OnRecycleClick(GameObject go)
    {
        // With a currency of 0 or less, the click does nothing.
        if (m_currency <= 0) return;
        m_transConfirm.gameObject.SetActive(true);
        UILabel lbTip = uiR.ObjectList[12].GetComponent<UILabel>();
        lbTip.text = string.Format(LanguageManager.GetLanguage("1684"), m_currency);
        // The dialog starts at 70% scale and grows to full size over 0.2 s.
        m_transConfirm.localScale = Vector3.one * 0.7f;
        TweenScale.Begin(m_transConfirm.gameObject, 0.2f, Vector3.one);
    }
    private void OnConfirmBGClick(GameObject go)
    {
        m_transConfirm.gameObject.SetActive(false);
    }
    private void OnConfirmClick(GameObject go)
    {
        // For example, {12:3, 40:1} builds "12:3,40:1," and the last comma is then cut off. An
        // empty record sends an empty string.
        string packWidString = "";
        foreach(KeyValuePair<int,int> kv in m_dictCountRecord)
        {
            packWidString += kv.Key + ":" + kv.Value + ",";
        }
        if (packWidString.Length > 0)
            packWidString = packWidString.Substring(0, packWidString.Length - 1);
        NetworkUpdater.instance.RetRecycleWidget(ShopUIPanel.instance.StateChanged, packWidString);
        m_transConfirm.gameObject.SetActive(false);
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    void OnTypeClick(GameObject go)
    {
        // The tab's name must be an integer, or int.Parse throws.
        int index = int.Parse(go.name);
        if (index == m_index) return;
        Translate(index);
    }

    /// <summary>
    /// Tab 0 has no Back icon and is highlighted through m_lb0 instead. Every other tab has its
    /// background and Back icon recolored. The previous background and icon or label are dimmed
    /// first.
    /// </summary>
    void Translate(int index)
    {
        if (index == m_index) return;
        if (index == 0) {
            if (m_spBG != null) {
                m_spBG.color = new Color32(204, 244, 171, 255);
            }
            if (m_spIcon != null) {
                m_spIcon.color = new Color32(133, 156, 114, 255);
            }
            UISprite sp = m_transTypes.Find(index.ToString()).GetComponent<UISprite>();
            sp.color = new Color32(130, 207, 120, 255);
            m_lb0.color = Color.white;
            m_spBG = sp;
        } else {
            // When the previous tab was 0, its label is dimmed; otherwise the previous icon is
            // dimmed.
            if (m_index == 0) {
                m_lb0.color = new Color32(133, 156, 114, 255);
            } else if (m_spIcon != null) {
                m_spIcon.color = new Color32(133, 156, 114, 255);
            }
            if (m_spBG != null) {
                m_spBG.color = new Color32(204, 244, 171, 255);
            }
            UISprite bg = m_transTypes.Find(index.ToString()).GetComponent<UISprite>();
            bg.color = new Color32(130, 207, 120, 255);
            UISprite icon = m_transTypes.Find(index.ToString() + "/Back").GetComponent<UISprite>();
            icon.color = Color.white;
            m_spBG = bg;
            m_spIcon = icon;
        }
        m_index = index;
    }
}
