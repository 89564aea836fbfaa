// 战绩Item
using UnityEngine;

/// <summary>
/// One row of a match record list, built from "Item_&lt;index&gt;/Info" under a parent. The
/// constructor binds the labels by child name, and SetRaceRecord fills them or hides the row for a
/// null record. Icon and NIcon stay unassigned by this constructor.
/// </summary>
public class WatchRaceRecordUIITem : BaseItemUI
{
    #region member
    public UILabel UserName;
    public UISprite Icon;
    public UITexture NIcon;
    public UILabel Data;
    public UILabel Time;
    public UILabel Rank;
    public UILabel MaxWight;
    public UILabel EateNum;
    public UILabel AliveTime;
    public UILabel DouNum;
    public Transform DouObj;

    public Transform Info;
    public GameObject SelfGo;

    #endregion
    #region method
    public WatchRaceRecordUIITem(Transform parentTrans, int index)
    {
        Info = Get(parentTrans, "Item_" + index + "/Info");
        // SelfGo and Info are the same object, so ShowHide and the null-record hide in
        // SetRaceRecord toggle the same thing.
        SelfGo = Info.gameObject;

        DouObj = Get(Info, "DouNum/Dou");
        UserName = Get<UILabel>(Get(Info, "UserName"));
        Data = Get<UILabel>(Get(Info, "Data"));
        Time = Get<UILabel>(Get(Info, "Time"));
        Rank = Get<UILabel>(Get(Info, "Rank"));
        MaxWight = Get<UILabel> (Get (Info, "Maxwight"));
        EateNum = Get<UILabel>(Get(Info, "EatNum"));
        AliveTime = Get<UILabel> (Get (Info, "AliveTime"));
        DouNum = Get<UILabel>(Get(Info, "DouNum"));
    }

    /// <summary>
    /// 设置战绩
    /// </summary>
    /// <param name="matchData"></param>
    public virtual void SetRaceRecord(usercmd.RetMatchList.MatchData matchData)
    {
        if (matchData == null)
        {
            Info.gameObject.SetActive(false);
            return;
        }
        Info.gameObject.SetActive(true);

        UserName.text = UICenter.Trim(matchData.NickName);

        // Times above 1000000000 go through the Unix-time formatters for the date and hour:minute
        // labels. Smaller values get a GetOldTime text and an empty time label.
        if (matchData.Time > 1000000000)
        {
            Data.text = QQMath.FormatUnixTime(matchData.Time + "");
            Time.text = QQMath.FormatUnixTimeHourAndMin(matchData.Time + "");
        }
        else
        {
            Data.text = QQMath.GetOldTime(matchData.Time);
            Time.text = string.Empty;
        }

        // A zero rank or zero money shows "--", and the DouNum/Dou child is hidden when money is
        // zero.
        Rank.text = matchData.Rank == 0 ? "--" : matchData.Rank + "";
        MaxWight.text = QQMath.GetWight(matchData.Weight);
        EateNum.text = matchData.EatNum.ToString();
        AliveTime.text = QQMath.GetTime(matchData.LiveTime);
        DouNum.text = matchData.Money == 0 ? "--" : matchData.Money + "";

        DouObj.gameObject.SetActive(matchData.Money == 0 ? false : true);
    }

    public void ShowHide(bool isshow)
    {
        SelfGo.SetActive(isshow);
    }
    #endregion
}
