/*
 * Shows a level sprite, a row of up to nine stars and a name label placed just after the last
 * visible star. Awake binds the widgets from UIReference slots. SetInfo does nothing when no
 * UIReference was found.
 */
using UnityEngine;
using usercmd;
using System.Collections.Generic;
using Config;
using ConfigObj = Config.ConfigObj;

public class LevelItem : MonoBehaviour
{
	private UIReference r;
	
	private UISprite Level;
	private UILabel LevelName;
	private List<UISprite> Stars=new List<UISprite> ();
	public void Awake ()
    {
		r = GetComponent<UIReference>();
		if(r!=null)
		{
			Level = r.ObjectList[0].GetComponent<UISprite>();
			LevelName = r.ObjectList[8].GetComponent<UILabel>();
            r.ObjectList[9].SetActive(true);
			// Stars come from slots 1..7, then 10 and 11, giving nine entries. Slot 9 is only
			// switched on.
			for (int i = 1; i < 8; i++)
			{
				Stars.Add(r.ObjectList[i].GetComponent<UISprite>());
			}
            Stars.Add(r.ObjectList[10].GetComponent<UISprite>());
            Stars.Add(r.ObjectList[11].GetComponent<UISprite>());
		}
	}

	public void SetInfo(int level, int scores)
	{
		if (r != null)
		{
			Debuger.Log("level:" + level + " scores:" + scores);
			Level.spriteName = level.ToString();
			foreach(var item in Stars)
			{
				item.spriteName = "xing";
				item.gameObject.SetActive(false);
			}
			// The normal layout needs a configured level and a score no larger than that level's
			// star count. Anything else falls to the single-star layout.
			if (level <= ConfigObj.LevelConfig.Count && scores <= ConfigObj.LevelConfig.GetCountByID(level))
			{
				int i = 0;
				foreach(var item in Stars)
				{
					item.gameObject.SetActive(i < scores);
					i++;
				}
				// Fills the remaining slots up to the configured count with the empty "xing1"
				// sprite. After the loop, i equals the star count.
				i = scores;
				for(;i < ConfigObj.LevelConfig.GetCountByID(level); i++)
				{
					Stars[i].gameObject.SetActive(true);
					Stars[i].spriteName = "xing1";
				}
                // i is 0 only when the level has zero stars. Moving it to 1 makes Stars[0] the
                // anchor instead of index -1.
                if(i == 0)
                {
                    i++;
                }
				// Places the name 18 units right of the last shown star, on y = 0. For example, 3
				// configured stars anchor on Stars[2].
				var pos = Stars[i-1].transform.localPosition + Vector3.right * 18;
				pos.y = 0;
				LevelName.transform.localPosition = pos;
				LevelName.text = LanguageManager.GetLanguage(ConfigObj.LevelConfig.GetNameByID(level));
			}
			else
			{
				Stars[0].gameObject.SetActive(true);
				LevelName.transform.localPosition = Stars[0].transform.localPosition + Vector3.right * 20;
				// Fallback shows one star and text like "x12 name".
				LevelName.text = "x" + scores + " " + LanguageManager.GetLanguage(ConfigObj.LevelConfig.GetNameByID(level));
			}
		}
	}
	
	
}
