/*
 * Animates the player's level and stars changing from PlayerManager's old values to its current
 * ones. Open starts delayInitInfo, which draws the old state, waits half a second, and then either
 * jumps to the new level or steps one star at a time. Each step spawns a particle effect on the
 * star that changed. InitInfo draws a single state and returns the star number that the effect is
 * placed on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using usercmd;

public class LevelUpPanel : BaseUIPopPanel 
{
    private UIReference reference;

    /// <summary>
    /// 玩家星级
    /// </summary>
    public List<UISprite> Stars = new List<UISprite>();
    public UISprite Level;
    public GameObject MaxLevel;
    /// <summary>
    /// 当前升级星数
    /// </summary>
    public UILabel MaxStarsCount;
    /// <summary>
    /// 卡名
    /// </summary>
    public UILabel LevelName;
	/// <summary>
	/// 星动画
	/// </summary>
	public Animation shakeAnima;

    public Transform StarRoot;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.LevelUpPanel;
        reference = GetComponent<UIReference>();
        if (reference != null)
        {
            reference.ObjectList[9].GetComponent<UIEventListener>().onClick =Close;

            // Stars takes ObjectList 1–7, then 16 and 17, giving nine sprites in display order.
            // InitInfo indexes this list by a level's star count, so that count must stay at nine
            // or fewer.
            for (int i = 1; i < 8; i++)
            {
                Stars.Add (reference.ObjectList[i].GetComponent<UISprite>());
            }
            Stars.Add(reference.ObjectList[16].GetComponent<UISprite>());
            Stars.Add(reference.ObjectList[17].GetComponent<UISprite>());
            Level = reference.ObjectList[0].GetComponent<UISprite>();
            LevelName = reference.ObjectList[11].GetComponent<UILabel>();
            MaxLevel = reference.ObjectList[8];
            MaxStarsCount = reference.ObjectList[12].GetComponent<UILabel>();
			shakeAnima = reference.ObjectList[10].GetComponent<Animation>();
            StarRoot = reference.ObjectList[15].transform;
        }




    }

    public override void Open()
    {
        base.Open();
        StartCoroutine(delayInitInfo((int)PlayerManager.instance.oldLevel, (int)PlayerManager.instance.oldStars, (int)PlayerManager.instance.Level, (int)PlayerManager.instance.Stars));
    }

    private IEnumerator delayInitInfo(int oldlevel,int oldscore, int level, int score)
    {
        InitInfo(oldlevel, oldscore);
        yield return new WaitForSeconds(0.5f);
        // A level change redraws the new state once, with no per-star effects.
        if (oldlevel!=level)
        {
            InitInfo(level, score);
        }
        else if (oldscore>score)
        {
            // Losing stars steps downward. From 5 to 3 it draws 4 and then 3, with effects on
            // stars 5 and 4, the ones just dimmed. At max level InitInfo returns 0, so the effect
            // goes on star 1.
            for (int i=oldscore-1;i>=score;i--)
            {
                showPartical(InitInfo(level,i)+1,false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        else
        {
            // Gaining stars steps upward. From 3 to 5 it draws 4 and then 5, with effects on stars
            // 4 and 5. When the score is unchanged, no step runs.
            for (int i = oldscore + 1; i <= score; i++)
            {
                showPartical(InitInfo(level, i), true);
                yield return new WaitForSeconds(0.3f);
            }
        }
    }

    public int InitInfo(int level,int score)
    {
        foreach (UISprite star in Stars)
        {
            star.enabled = false;
        }
        MaxLevel.SetActive(false);

        // The level sprite is named after the level number.
        Level.spriteName = level.ToString();
        LevelName.text = LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID (level));

        // Levels beyond the configured count are shown as max level: one lit star plus a number
        // label, and the method returns 0.
        if (level <= Config.ConfigObj.LevelConfig.Count)
        {
            int count = Config.ConfigObj.LevelConfig.GetCountByID(level);
            for (int i = 0; i < count; i++)
            {
                Stars[i].enabled = true;
                // The first score stars are lit, and the rest of the level's stars are shown dim.
                Stars[i].spriteName = (i < score) ? "xing" : "xing1";
            }
            // StarRoot turns 15° for each star after the first; for example, a count of 5 gives
            // (4/2)·30 = 60°.
            StarRoot.localEulerAngles = Vector3.forward  * ((count-1)/2f)*30;
            return score;
        }
        else
        {
            MaxLevel.SetActive(true);
            Stars[0].enabled = true;
            Stars[0].spriteName = "xing";
            MaxStarsCount.text = score.ToString();
            StarRoot.localEulerAngles = Vector3.forward * (0 );
            return 0;
        }
    }

    public void showPartical(int index,bool isup)
    {
        // index is 1-based and is clamped to 1..Stars.Count.
        index = Mathf.Clamp(index, 1, Stars.Count);

        if (reference != null&&reference.ObjectList.Count>14)
        {
            // ObjectList 14 is the effect for a gain and 13 the effect for a loss. Each copy is
            // destroyed after 0.6 s.
            GameObject effect = Instantiate(isup ? reference.ObjectList[14]:reference.ObjectList[13], Stars[index - 1].transform.position, Quaternion.identity) as GameObject;
            effect.SetActive(true);
            Destroy(effect, 0.6f);
        }
    }

    public void Close(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }


}
