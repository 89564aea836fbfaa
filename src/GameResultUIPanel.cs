/*
 * Shows a single run's result: Awake binds the stat labels and three buttons, and each Open
 * refreshes them from PlayerManager. Restart asks the server to respawn under the saved name,
 * Share opens the share panel with end type 0, and Exit returns to the name panel.
 */
using UnityEngine;

public class GameResultUIPanel : BaseUIPanel
{
    #region data
    public UILabel TopEndLabel;
    public UILabel TopWightLable;
    public UILabel TopEatLabel;
    public UILabel TopTimeLabel;
    public GameObject ExitGO;

    #endregion

    #region override method
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.GameResult;
        addScript();
        GameResultButton.SelfPanel = this;
    }

    private void addScript()
    {
        TopEndLabel = Get<UILabel>(Get("Root/TopEnd"));
        TopWightLable = Get<UILabel>(Get("Root/Wight/Num"));
        TopEatLabel = Get<UILabel>(Get("Root/Eat/Num"));
        TopTimeLabel = Get<UILabel>(Get("Root/Time/Num"));
        Add<GameResultButton>(Get("Root/Group/RestartName")).Button = GameResultButton.ButtonType.RestartGame;
        Add<GameResultButton>(Get("Root/Group/Share")).Button = GameResultButton.ButtonType.ShareGame;
        Add<GameResultButton>(Get("Root/Group/Exit")).Button = GameResultButton.ButtonType.Exit;
        ExitGO = Get("Root/Group/Exit").gameObject;
    }

    public override void Open()
    {
        base.Open();
        RefreshPanel();
    }
    #endregion

    #region main action
    //刷新面板
    private void RefreshPanel()
    {

        // Exit is offered only in free rooms.
        ExitGO.SetActive(PlayerManager.instance.curRoomType == RoomType.Free);

        TopWightLable.text = QQMath.GetWight(PlayerManager.instance.MaxWight);
        // Wraps the eater's name in its own colour inside the surrounding text colour.
        TopEndLabel.text = "[859c72]" + LanguageManager.GetLanguage("112", "[-][ff8d87]" + PlayerManager.instance.EatedName + "[-][859c72]") + "[-]";
        TopEatLabel.text = PlayerManager.instance.MaxEat.ToString();
        // Falls back to time since StartTime when AliveTime is zero; for example, Time.time 95.7
        // and StartTime 20 show 75.
        TopTimeLabel.text = QQMath.GetTime(PlayerManager.instance.AliveTime > 0 ? PlayerManager.instance.AliveTime : (uint)(UnityEngine.Time.time - PlayerManager.instance.StartTime));
    }

    public void RestartGame()
    {
        NetworkUpdater.instance.MsgRelife(LocalDataManager.PlayerName);
    }

    public void ShareGame()
    {

         ShareTool.Instance.shareContent = ShareTextTool.GetShareTextTimeOut(false);
        ShareUIPopPanel.EndType = 0;
        UICenter.instance.OpenPopPanel(UIPopPanelType.ShareUIPanel);
    }

    public void Exit()
    {
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }



    #endregion
}
