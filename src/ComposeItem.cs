/*
 * Shows one ingredient slot of a shop item's recipe. Awake takes the label and icon from
 * UIReference slots 0 and 1, adds a listener, a collider and a hover/press colour, and moves both
 * children up 10 units. SetInfo then fills the slot from the player's owned count and the root
 * item's formula. Holding a press for half a second opens the equipment tips for CurId.
 */
using UnityEngine;
using System.Collections;
using Config.ConfigObj;
using Config;

public class ComposeItem : MonoBehaviour
{
    public UILabel CountLable;
    public UITexture Icon;
    public bool isEnough { get { return cur >= need; } }

    public UIEventListener Listenner;
    private Transform mSelfTrans;
    private Color oldColor;

    public int cur;
    public int need;

    public int CurId ;

    public void Awake()
    {
        this.mSelfTrans = this.transform;

        UIReference reference = this.GetComponent<UIReference>();
        this.CountLable = reference.ObjectList[0].GetComponent<UILabel>();
        this.Icon = reference.ObjectList[1].GetComponent<UITexture>();

        // Kept so SetInfo can bring back the normal colour after a slot was shown as short.
        this.oldColor = CountLable.color;

        Listenner = gameObject.AddComponent<UIEventListener>();
        NGUITools.AddWidgetCollider(gameObject);
        UIButtonColor button = gameObject.AddComponent<UIButtonColor>();
        button.tweenTarget = this.gameObject;
        button.hover = button.pressed = GameData.ComposeItemColor;

        ResetTrans(CountLable.gameObject);
        ResetTrans(Icon.gameObject);
    }

    public void SetInfo(int currootid, int curid)
    {
        CurId = curid;
        this.Icon.name = this.name = curid.ToString();

        cur = ShopUIPanel.instance.GetMyWidgetCountByID(curid);
        // Formula is indexed by the ingredient id, so curid has to be a key of the root item's
        // formula.
        need = ShopConfig.getEquip(currootid).Formula[curid];
        this.CountLable.text = cur + "/" + need;
        this.CountLable.color = cur >= need ? oldColor : new Color(1,90f/255f,0);
        this.Icon.mainTexture = ResManager.GetResouse<Texture2D>( ShopConfig.getEquip(curid).Icon);
    }

    private void ResetTrans(GameObject obj)
    {
        if (obj == null)
            return;

        Vector3 pos = obj.transform.localPosition;
        pos.y += 10;
        obj.transform.localPosition = pos;
    }

    bool ispress = false;
    public void OnPress(bool state)
    {
        ispress = state;
        if(state)
        {
            StartCoroutine(delayshowTips());
        }
        else
        {
            // A release stops the pending delay coroutine, so a short tap never shows the tips.
            StopAllCoroutines();
        }
    }

    IEnumerator delayshowTips()
    {
        yield return new WaitForSeconds(0.5f);
        // Checked again after the wait, in case a release in those 0.5 seconds cleared ispress.
        if(ispress)
        {
            EquipInfoTips.instance.Show(CurId);
        }
    }
}
