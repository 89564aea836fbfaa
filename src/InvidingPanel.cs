/*
 * Friend-invite pop-up: Open clears the selection, requests the online friend list and shows an
 * empty list until the server answers through RefreshPanel. Each row's checkbox adds or removes
 * its player ID in InvidingID via OnCheck. Send invites every selected ID, sets
 * InvidedPanel.isInvide and opens the team panel; Close reopens the pop panel recorded in Open. A
 * "no friends" label fades in by coroutine if the list is still empty after half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using usercmd;

public class InvidingPanel : BaseUIPopPanel
{
    public Transform ScrollTF;
    public UIScrollView ScorllView;
    public InvidingItem Item;
    public List<InvidingItem> ItemList = new List<InvidingItem>();
    List<usercmd.RetOnlineFriendList.FriendData> curlist = new List<RetOnlineFriendList.FriendData>();

    public List<ulong> InvidingID = new List<ulong>();    //邀请的对象

    public UIPopPanelType LastClosePanel;
    public UILabel NoFirendsLable;
    public TweenAlpha NoFirendsTween;
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.InvidingPanel;
        UIReference ui=GetComponent<UIReference>();
        ui.ObjectList[0].AddComponent<InvidingButton>().Button = InvidingButton.ButtonType.Send;
        ui.ObjectList[1].AddComponent<InvidingButton>().Button = InvidingButton.ButtonType.Close;
        ui.ObjectList[5].AddComponent<InvidingButton>().Button=InvidingButton.ButtonType.Close;
        ScrollTF = ui.ObjectList[3].transform;
        ScorllView = ScrollTF.GetComponent<UIScrollView>();
        Item=ui.ObjectList[4].AddComponent<InvidingItem>();
        Item.gameObject.SetActive(true);
        Item.gameObject.SetActive(false);
        ItemList.Add(Item);
        InvidingItem.SelfPanel=this;
        InvidingButton.SelfPanel=this;
        NoFirendsLable=ui.ObjectList[6].GetComponent<UILabel>();
        NoFirendsLable.alpha=0;
        NoFirendsTween=ui.ObjectList[6].GetComponent<TweenAlpha>();
        NoFirendsTween.enabled=false;
        if (transform.FindChild("Back2") != null)
        {
            Transform backmask = transform.FindChild("Back2");
            if (backmask.GetComponent<BoxCollider>()==null)
            {
                backmask.gameObject.AddComponent<BoxCollider>();
            }
            if (backmask.GetComponent<UISprite>()!=null)
            {
                backmask.GetComponent<UISprite>().autoResizeBoxCollider = true;
                backmask.GetComponent<UISprite>().ResizeCollider();
            }
        }
    }

    public override void Open()
    {
        base.Open();
        InvidingID.Clear();
        // Records whatever UICenter reports as the current pop panel after base.Open; ToClose
        // reopens exactly that panel.
        LastClosePanel = UICenter.instance.CurUIPopPanel;
        curlist.Clear();
        RefreshPanel(curlist);
        NetworkUpdater.instance.ReqOnlineFriendList();

        NoFirendsLable.alpha = 0;
        NoFirendsTween.enabled = false;
        // Runs after the label and tween are reset, so each opening starts the fade from hidden.
        StartCoroutine(delayshowNofirends());
    }

    /// <summary>
    /// If no friends have arrived after half a second, the "no friends" label fades in. A later
    /// non-empty list stops the fade and sets its alpha back to 0.
    /// </summary>
    IEnumerator delayshowNofirends()
    {
        yield return new WaitForSeconds(0.5f);
        if (curlist.Count<1)
        {
            NoFirendsTween.ResetToBeginning();
            NoFirendsTween.PlayForward();
        }
    }
    public void RefreshPanel(List<usercmd.RetOnlineFriendList.FriendData> list)
    { 
        // A list that arrives after this panel stops being the current pop panel is ignored, and
        // curlist keeps its previous contents.
        if (UICenter.instance.CurUIPopPanel != curPanel)
        {
            return;
        }
        ScorllView.ResetPosition();
        foreach (var item in ItemList)
        {
            item.SelfGO.SetActive(false);
        } 
        int loop=0;
        foreach (var item in list)
        {
            if (loop >= ItemList.Count)
            {
                // Extra rows are cloned into the scroll view, 60 units lower per index; the pool
                // never shrinks.
                GameObject gameobj = Instantiate(Item.SelfGO) as GameObject;
                InvidingItem commonitem = gameobj.GetComponent<InvidingItem>();
                commonitem.SelfTF.parent = ScrollTF;
				commonitem.SelfTF.localPosition = Vector3.up * (-60 * loop);
                commonitem.SelfTF.localScale = Vector3.one;
                ItemList.Add(commonitem);
            }
            ItemList[loop].SelfGO.SetActive(true);
            ItemList[loop].SetInfo(loop, item);
            loop++;
        }
        curlist = list;
        // A non-empty list hides the label and stops its fade, even if the coroutine has already
        // started it.
        if (curlist.Count>0)
        {
            NoFirendsLable.alpha = 0;
            NoFirendsTween.enabled = false;
        }
    }

    public void OnCheck(InvidingItem item)
    {
        // Checking the same row twice adds its ID twice, and unchecking removes only one copy.
        if (item.Check.value)
        {
            InvidingID.Add(item.PlayerID);
        }
        else
        {
            InvidingID.Remove(item.PlayerID);
        }
    }

    public void ToClose()
    { 
        UICenter.instance.OpenPopPanel(LastClosePanel); 
    }
    public void ToInvide()
    {
        if (InvidingID.Count>0)
        {
            NetworkUpdater.instance.ReqTeamInvite(InvidingID);
            // Setting the flag before opening makes InvidedPanel.Open request the invite list.
            InvidedPanel.isInvide = true;
            UICenter.instance.OpenPopPanel(UIPopPanelType.InvidedPanel);
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("732"));
        }
    }
}
