/*
 * Wraps the child "Group_<index>" of a parent as a selectable icon slot. The constructor adds a
 * collider and a click button carrying the index. Update switches the slot's sprite between a
 * selected name and whatever sprite the slot had when it was constructed.
 */
using UnityEngine;

public class ChangeIconUIItem
{
    string noDoomStr = string.Empty;
    string DoomStr = "xuanze";
    
    UISprite DoomBK;
    UISprite Icon;
    Transform self;
    Collider collider;

    public ChangeIconUIItem(Transform parentTrans, int index)
    {
        self = parentTrans.Find("Group_" + index);
        collider = self.gameObject.AddComponent<BoxCollider>();
        ChangeIconButton button = self.gameObject.AddComponent<ChangeIconButton>();
        button.Button = ChangeIconButton.ButtonType.Doom;
        button.SetIndex(index);

        DoomBK = self.gameObject.GetComponent<UISprite>();
        noDoomStr = DoomBK.spriteName;
        Icon = self.Find("Icon").gameObject.GetComponent<UISprite>();
    }

    public void Update(bool isDoom)
    {
        DoomBK.spriteName = isDoom ? DoomStr : noDoomStr;
    }
}
