/*
 * Shows a reward icon with an "x{count}" label; the texture comes from the shop equipment config
 * entry for the id. Awake binds slots 0 and 1 and gives the icon a 100×100 BoxCollider and a click
 * listener so it can receive clicks.
 */
using UnityEngine;
using usercmd;
using Config;
using ConfigObj = Config.ConfigObj;

public class RewardItem : MonoBehaviour
{
	public UILabel CountLable;
	public UITexture Icon;

	public void Awake ()
	{
		UIReference r = this.GetComponent<UIReference> ();
		CountLable = r.ObjectList [0].GetComponent<UILabel> ();
		Icon = r.ObjectList [1].GetComponent<UITexture> ();
		r.ObjectList [1].AddComponent<UIEventListener> ().onClick = IconClick;

		r.ObjectList [1].AddComponent<BoxCollider>().size=new Vector3(100,100,0);
	}

	public void SetInfo (int id, int count)
    {
        CountLable.text = "x" + count;
		Icon.mainTexture = ResManager.GetResouse<Texture2D>(ConfigObj.ShopConfig.getEquip(id).Icon);
		// Renames the icon object to the item id.
		Icon.name = id.ToString ();
	}
	public void IconClick (GameObject go)
	{
	}
}
