/*
 * Team lobby pop-up listing the current team members, with the local player always added first as
 * leader. Open rebuilds the list from the player's own data and, if the static isInvide flag is
 * set, asks the server for the team invite list. The rows are pooled InvidedItem objects that
 * RefreshPanel grows on demand. Start and Invite first require a logged-in team-server connection,
 * then check the server's open time before acting. Close dissolves the team, asking for
 * confirmation first when other members are present.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class InvidedPanel : BaseUIPopPanel
{
    public InvidedItem Item;
    public List<InvidedItem> ItemList = new List<InvidedItem>();
    public UILabel Title;
    List<usercmd.RetTeamInviteList.MemberData> curlist = new List<RetTeamInviteList.MemberData>();
    public static bool isInvide = false;
    float time = 3;
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.InvidedPanel;
        UIReference ui = GetComponent<UIReference>();
        // ObjectList slots are fixed by position: 0 Start, 1 Invite, 2 row template, 3 title
        // label, 4 Close.
        Item = ui.ObjectList[2].AddComponent<InvidedItem>();
        Item.gameObject.SetActive(true);
        // Switching the object on and back off lets the new component's Awake run even if the
        // template starts inactive, and leaves the template hidden.
        Item.gameObject.SetActive(false);
        ItemList.Add(Item);
        InvidedButton.SelfPanel = this;
        ui.ObjectList[0].AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Start;
        ui.ObjectList[1].AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Invide;
        ui.ObjectList[4].AddComponent<InvidedButton>().Button=InvidedButton.ButtonType.Close;
        Title = ui.ObjectList[3].GetComponent<UILabel>();
        // Back2 gets a collider, resized to its sprite when one exists; Back gets a Close button
        // unless it already has one.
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
        if (transform.FindChild("Back")!=null)
        {
            Transform back = transform.FindChild("Back");
            if (back.GetComponent<InvidedButton>()==null)
            {
                back.gameObject.AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Close;
            }
        }
        

    }
    public override void Open()
    {
        base.Open();
        time = 0;
        Title.text = LanguageManager.GetLanguage("713", LocalDataManager.PlayerAccount);
        curlist.Clear();
        Addself();
        RefreshPanel(curlist);
        // isInvide is static and set by InvidingPanel after sending invites, so only then does
        // opening this panel fetch the server's invite list.
        if (isInvide)
        {
            NetworkUpdater.instance.ReqTeamInviteList();
        }
        
    }
    public override void Update()
    {
        base.Update();
    }
    public void Addself()
    {
        // Without the player's detail info the list stays empty and RefreshPanel shows no rows.
        if (UINetData.Instance.SelfPlayerDetailInfo!=null)
        {
            usercmd.RetTeamInviteList.MemberData member = new RetTeamInviteList.MemberData();
            member.Icon = UINetData.Instance.SelfPlayerDetailInfo.Icon;
            member.Id = LocalDataManager.ID;
            member.IsLeader = true;
            member.Account = LocalDataManager.PlayerAccount;
            member.Name = LocalDataManager.PlayerName;
            member.Sex = UINetData.Instance.SelfPlayerDetailInfo.Sex;
            member.PassIcon = UINetData.Instance.SelfPlayerDetailInfo.PassIcon;
            curlist.Add(member);
        }
    }
    public void RefreshPanel(List<usercmd.RetTeamInviteList.MemberData> list)
    { 
        foreach (var item in ItemList)
        {
            item.SelfGO.SetActive(false);
        } 
        int loop=0;
        foreach (var item in list)
        {
            if (loop >= ItemList.Count)
            {
                // The pool only grows: each extra member clones the template under the same
                // parent, 60 units lower per row, and later refreshes reuse and hide these clones.
                GameObject gameobj = Instantiate(Item.SelfGO) as GameObject;
                InvidedItem commonitem = gameobj.GetComponent<InvidedItem>();
                commonitem.SelfTF.parent = Item.SelfTF.parent;
				commonitem.SelfTF.localPosition = Vector3.up * (-60 * loop);
                commonitem.SelfTF.localScale = Vector3.one;
                ItemList.Add(commonitem);
            }
            ItemList[loop].SelfGO.SetActive(true);
            ItemList[loop].SetInfo(loop, item);
            if (item.IsLeader)
            {
                // The leader's row sets the title to the leader's account plus a count out of 5,
                // e.g. three members give (3/5); with no leader in the list the title keeps its
                // earlier text.
                Title.text = LanguageManager.GetLanguage("713", item.Account)
                    + string.Format("({0}/{1})", list.Count, 5);
            }
            loop++;
        }
        // Keeps the list that was passed in, so ToClose judges team size from the latest refresh.
        curlist = list;
    }
    public override void Close()
    {
        base.Close();
    }

    public void ToClose()
    {
        // More than one entry means other members besides the player, so dissolving needs
        // confirmation first.
        if (curlist.Count>1)
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("717"), OnClose);
        }
        else
        {
            OnClose();
        }
    }

    public void OnClose()
    {
        NetworkUpdater.instance.ReqDissolveTeam();
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
    public void ToStart()
    {
        // Without a logged-in team connection this starts connecting, shows a message and returns;
        // the player has to press again once connected.
        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            NetworkUpdater.instance.ConnectTeamSever();
            PopMessageUIItem.Show(LanguageManager.GetLanguage("721"));
            return;
        }
        // The start request is sent from the callback only if the server reports it is open;
        // otherwise the message shows the opening time.
        NetworkUpdater.instance.CheckTeamSeverOpenTime(true,delegate(){
            if (!NetworkUpdater.isTeamSeverOpen)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("749",QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())));
                return;
            }
            NetworkUpdater.instance.ReqStartTeamGame();
        });
    }
    public void ToInvide()
    {
        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            NetworkUpdater.instance.ConnectTeamSever();
            PopMessageUIItem.Show(LanguageManager.GetLanguage("721"));
            return;
        }
        NetworkUpdater.instance.CheckTeamSeverOpenTime(true, delegate()
        {
            if (!NetworkUpdater.isTeamSeverOpen)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("749", QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())));
                return;
            }
            // A pending relogin to the team room blocks opening the friend list.
            if (NetworkUpdater.IFNeedReLoginTeamRoom)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("720"));
                return;
            }
            UICenter.instance.OpenPopPanel(UIPopPanelType.InvidingPanel);
        });
    }
}
