using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flash-mode end of the room: the time alive, the top weight and the rewards, one RewardItem
/// each. Exit leaves the room.
/// </summary>
public class FlashOverUIPanel : BaseUIPanel
{
    public static List<usercmd.RetEndQRoom.SReward> RewardList;

    private UILabel timeLabel;
    private UILabel weightLabel;
    private UIGrid grid;
    private GameObject rewardPrototype;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.FlashOver;
        // Slots: 0 time label, 1 weight label, 2 reward grid, 3 hidden reward item (RewardItem), 4 exit button.
        timeLabel = ref_obj.Get<UILabel>(0);
        weightLabel = ref_obj.Get<UILabel>(1);
        grid = ref_obj.Get<UIGrid>(2);
        rewardPrototype = ref_obj.ObjectList[3];
        UIEventListener.Get(ref_obj.ObjectList[4]).onClick = Exit;
    }

    public override void Open()
    {
        base.Open();
        timeLabel.text = QQMath.GetTime(PlayerManager.instance.AliveTime);
        weightLabel.text = QQMath.GetWight(PlayerManager.instance.MaxWight);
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
