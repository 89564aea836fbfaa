/*
 * Runs a popup where the player picks how many tickets, from 1 to 10, to spend on a flash game
 * start. Awake binds click handlers and widgets to fixed UIReference slots. Open resets the count
 * to 1 and reads the ticket balance from UINetData. The add and minus buttons change the count,
 * and SetHealth redraws the hearts, button visibility and count label. Start plays a minus tween
 * behind a mask and sends LoginFlash only when the tween finishes; the add-ticket button fetches
 * the ticket list and opens the ticket panel.
 */
using System.Collections.Generic;
using UnityEngine;
using utils;
using usercmd;

public class FlashStartUIPopPanel : BaseUIPopPanel
{
    private UIReference uiR;
    private GameObject mAddHealthButtonObj;
    private UILabel mHealthCountLabel;
    private UILabel mSelfTicketCountLabel;
    private List<UISprite> mHealthSpList;
    private GameObject mShowMinusParentObj;
    private UIPlayTween mPlayMinusTween;
    private UILabel mMinusValueLabel;
    private GameObject mMovieMaskObj;
    private GameObject mMinusBtnObj;
    private UILabel mUseTicketLabel;
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened popup.
    /// </summary>
    public static FlashStartUIPopPanel instance = null;
    /// <summary>
    /// Any nonzero value blocks starting and shows the matching tip instead.
    /// </summary>
    public static uint ErrCode;

    public int TicketsCount { get { return mTicketCount; } }
    private int mTicketCount;
    private int mUseTicketCount;
    private int mMaxConsumeNum;
    private RetTicketList m_listItems;

    public RetTicketList ListItems
    {
        get
        {
            return m_listItems;
        }
        set
        {
            m_listItems = value;
        }
    }

    public override void Awake()
    {
        base.Awake();
        instance = this;
        curPanel = UIPopPanelType.FlashStart;
        uiR = transform.GetComponent<UIReference>();
        // Slots 0–4 are start, add, add ticket, explanation and close, and slot 14 is minus. The
        // labels, tween object, heart sprites and mask come from other fixed slots.
        UIEventListener.Get(uiR.ObjectList[0]).onClick += OnStartGameClick;
        UIEventListener.Get(uiR.ObjectList[1]).onClick += OnAddHealthClick;
        UIEventListener.Get(uiR.ObjectList[2]).onClick += OnAddTicketClick;
        UIEventListener.Get(uiR.ObjectList[3]).onClick += HowClick;
        UIEventListener.Get(uiR.ObjectList[4]).onClick += OnCloseClick;
        mAddHealthButtonObj = uiR.ObjectList[1];
        mHealthCountLabel = uiR.ObjectList[5].GetComponent<UILabel>();
        mSelfTicketCountLabel = uiR.ObjectList[6].GetComponent<UILabel>();
        mShowMinusParentObj = uiR.ObjectList[8];
        mPlayMinusTween = uiR.ObjectList[8].GetComponent<UIPlayTween>();
        mMinusValueLabel = uiR.ObjectList[9].GetComponent<UILabel>();
        mHealthSpList = new List<UISprite>();
        // Exactly three heart sprites are passed to RefreshHeartCount in SetHealth.
        mHealthSpList.Add(uiR.ObjectList[10].GetComponent<UISprite>());
        mHealthSpList.Add(uiR.ObjectList[11].GetComponent<UISprite>());
        mHealthSpList.Add(uiR.ObjectList[12].GetComponent<UISprite>());
		mMovieMaskObj = uiR.ObjectList[13];
        mMinusBtnObj = uiR.ObjectList[14];
        mUseTicketLabel = uiR.ObjectList[15].GetComponent<UILabel>();
        UIEventListener.Get(uiR.ObjectList[14]).onClick += OnMinusHealthClick;
    }

    /**
    **显示：活动说明V
    **/
    public override void Start()
    {
        base.Start();
        // When the FlashHowShow flag is set, the explanation opens as soon as the popup starts.
        if (LocalDataManager.FlashHowShow)
        {
            HowClick(null);
        }
    }

    public override void Open()
    {
        base.Open();
        mShowMinusParentObj.SetActive(false);
        mMovieMaskObj.SetActive(false);
        // Reset on every Open; this matches the hard-coded 10 that SetHealth uses to hide the add
        // button.
        mMaxConsumeNum = 10;
        mUseTicketCount = 1;
        mTicketCount = UINetData.Instance.TicketCount;
        mSelfTicketCountLabel.text = mTicketCount.ToString();

        SetHealth();
    }
    
    private void SetHealth()
    {
        // The heart display comes from ShopConfig for the chosen ticket count. For example, a
        // count of 1 shows only the add button and a count of 10 only the minus button.
        UICenter.RefreshHeartCount(mHealthSpList, mHealthCountLabel, Config.ConfigObj.ShopConfig.getHeartCount(mUseTicketCount));
        bool isFull = mUseTicketCount >= 10;
        mAddHealthButtonObj.SetActive(!isFull);
        bool isMini = mUseTicketCount <= 1;
        mMinusBtnObj.SetActive(!isMini);
        mUseTicketLabel.text = mUseTicketCount.ToString();
    }

    private void OnAddTicketClick(GameObject go)
    {
		NetworkUpdater.instance.RetTicketList(OnRetTicketList);
    }

    //获取购买记录列表
    public void OnRetTicketList(RetTicketList list, RetErrorMsg msg)
    {
        // Acts only when there is no error and a list arrived. Both balances are copied into
        // UINetData, the popup is closed and the ticket panel opens; otherwise nothing happens.
        if (msg == null && list != null)
        {
            m_listItems = list;
            UINetData.Instance.TicketCount = (int)list.TicketNum;
            UINetData.Instance.BBtCount = (int)list.EMoney;
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            UICenter.instance.ChangePanel(UIPanelType.TicketPanel);
        }
    }

    //启动游戏
    private void OnStartGameClick(GameObject go)
    {
        // The server error code is checked first, then the name typed in GameNameUIPanel's input
        // box.
        if (ErrCode != 0)
        {
            NetworkUpdater.ErrCodeTips(ErrCode);
            return;
        }
        bool rt = UICenter.CheckInputPlayerName(GameNameUIPanel.instance.inputlabel.value);
        if (rt)
        {
            // The count must not exceed the current balance in UINetData, and the balance read at
            // Open must be positive. For example, a balance of 3 with a count of 5 shows the popup
            // instead.
            if ((mUseTicketCount <= UINetData.Instance.TicketCount) && TicketsCount>0)
            {
                int useCount = mUseTicketCount;
                mMinusValueLabel.text = "-" + useCount;
                mShowMinusParentObj.SetActive(true);
                // onFinished is cleared before the handler is added, so repeated clicks leave one
                // handler. The handler reads mUseTicketCount when the tween ends, not the value
                // shown in the minus label.
                mPlayMinusTween.resetOnPlay = true;
                mPlayMinusTween.Play(true);
                mMovieMaskObj.SetActive(true);
                mPlayMinusTween.onFinished.Clear();
                EventDelegate.Add(mPlayMinusTween.onFinished, ()=>
                {
                    mMovieMaskObj.SetActive(false);
                    NetworkUpdater.instance.LoginFlash(mUseTicketCount);                  
                    // The handler removes itself so LoginFlash is sent once per play.
                    mPlayMinusTween.onFinished.Clear();
                });
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1700"),PopMessageUIItem.PopType.Success);
            }
        }
    }

    private void OnAddHealthClick(GameObject go)
    {
        // Together with the minus handler, this keeps the count between 1 and mMaxConsumeNum.
        if (mUseTicketCount >= mMaxConsumeNum)
        {
            return;
        }
        mUseTicketCount++;
        SetHealth();
    }

    private void OnMinusHealthClick(GameObject go)
    {
        if (mUseTicketCount <= 1)
        {
            return;
        }
        mUseTicketCount--;
        SetHealth();
    }

    private void OnCloseClick(GameObject go)
    {
        // Passing None closes the current popup.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    /**
    **活动说明V
    **/
    public void HowClick(GameObject go)
    {
        HowTipsItem.instance.Show(LanguageManager.GetLanguage("1693"), LanguageManager.GetLanguage("1744"));
    }
}
