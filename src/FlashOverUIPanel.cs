using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flash-mode end of the room: the time alive, the top weight, the lives left and the rewards, one
/// RewardItem each. Exit leaves the room.
/// </summary>
public class FlashOverUIPanel : BaseUIPanel
{
    public static List<usercmd.RetEndQRoom.SReward> RewardList;

    private UILabel timeLabel;
    private UILabel weightLabel;
    private UIGrid grid;
    private GameObject rewardPrototype;
    private UILabel heartLabel;
    private List<UISprite> hearts = new List<UISprite>();

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.FlashOver;
        // Slots: 0 time label, 1 weight label, 2 reward grid, 3 hidden reward item (RewardItem), 4 exit button,
        // 5 heart count label, 6 on the hearts.
        timeLabel = ref_obj.Get<UILabel>(0);
        weightLabel = ref_obj.Get<UILabel>(1);
        grid = ref_obj.Get<UIGrid>(2);
        rewardPrototype = ref_obj.ObjectList[3];
        UIEventListener.Get(ref_obj.ObjectList[4]).onClick = Exit;
        heartLabel = ref_obj.Get<UILabel>(5);
        for (int i = 6; i < ref_obj.ObjectList.Count; i++)
        {
            hearts.Add(ref_obj.Get<UISprite>(i));
        }
    }

    public override void Open()
    {
        base.Open();
        timeLabel.text = QQMath.GetTime(PlayerManager.instance.AliveTime);
        weightLabel.text = QQMath.GetWight(PlayerManager.instance.MaxWight);
        UICenter.RefreshHeartCount(hearts, heartLabel, PlayerManager.HeartCount, true);
        Transform gridTF = grid.transform;
        for (int i = 0, count = gridTF.childCount; i < count; i++)
        {
            Destroy(gridTF.GetChild(i).gameObject);
        }
        if (RewardList != null)
        {
            foreach (usercmd.RetEndQRoom.SReward reward in RewardList)
            {
                GameObject item = Instantiate(rewardPrototype) as GameObject;
                item.transform.parent = gridTF;
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
                item.GetComponent<RewardItem>().SetInfo((int)reward.Id, (int)reward.Num);
            }
        }
        grid.repositionNow = true;
    }

    private void Exit(GameObject go)
    {
        SoundManager.instance.PlayEvent(SoundType.Btn);
        PlayerManager.instance.LeaveRoom();
    }
}
