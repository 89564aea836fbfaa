/*
 * Shows a level badge with a fan of star sprites taken by index from a UIReference's ObjectList.
 * Create instantiates the "LevelBigItem" prefab under a parent. Awake binds nine stars (slots 1–7,
 * 9 and 10), the level sprite, the max-level marker, a count label and the star root. InitInfo
 * either lights the configured number of stars, or, above the last configured level, shows one
 * star with the score as a number.
 */
using UnityEngine;
using usercmd;
using System.Collections.Generic;
using Config;
using ConfigObj = Config.ConfigObj;

public class LevelBigItem : MonoBehaviour
{
	private UIReference r;
	public UISprite Level;
	public GameObject MaxLevel;
	public UILabel MaxStarsCount;
	public Transform StarRoot;
	
	public List<UISprite> Stars = new List<UISprite> ();
	
    public static LevelBigItem Create(Transform parent)
    {
        GameObject obj = ResManager.GetGameObj("LevelBigItem");
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj.AddComponent<LevelBigItem>();
    }

	public void Awake ()
	{
		r = GetComponent<UIReference> ();
		if(r!=null)
		{
			// Stars keeps this order (slots 1..7, then 9 and 10), so Stars[i] is the i-th star
			// from the left. The list holds nine entries.
			for (int i = 1; i < 8; i++)
			{
				Stars.Add(r.ObjectList [i].GetComponent<UISprite> ());
			}
            Stars.Add(r.ObjectList[9].GetComponent<UISprite>());
            Stars.Add(r.ObjectList[10].GetComponent<UISprite>());
			Level = r.ObjectList [0].GetComponent<UISprite> ();

			MaxLevel = r.ObjectList [8];


			MaxStarsCount = r.ObjectList [12].GetComponent<UILabel> ();
			StarRoot = r.ObjectList [11].transform;

		}
	}
	
	public int InitInfo (int level, int score)
	{
		// Binds the widgets if InitInfo runs before Awake has found the UIReference.
		if(r==null)
		{
			Awake();
		}
		foreach (var item in Stars) 
		{
			item.enabled=false;
		}
		MaxLevel.SetActive (false);
		Level.spriteName = level.ToString ();
		// Any level past the config count takes the max-level branch.
		if (level <= ConfigObj.LevelConfig.Count) 
		{
			int starCount= ConfigObj.LevelConfig.GetCountByID(level);
			for (int i = 0; i < starCount; i++) 
			{
				Stars[i].enabled=true;
				Stars[i].spriteName=i < score ? "xing" : "xing1" ;
			}
			// Rotates the star root by half the star span. For example, 5 stars give (4/2)*30 = 60
			// degrees about z.
			StarRoot.localEulerAngles=Vector3.forward*((float)(starCount-1)/2)* 30;
		
			return score;
		}
		else
		{
			MaxLevel.SetActive (true);
			Stars[0].enabled=true;
			Stars[0].spriteName="xing";
			MaxStarsCount.text=score.ToString ();
			StarRoot.localEulerAngles=Vector3.forward*0;
			// The max-level branch returns 0, while configured levels return the score.
			return 0;
		}
	}

}
