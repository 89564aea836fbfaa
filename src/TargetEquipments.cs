/*
 * Shows an equipment model on a ball once its score reaches 281. Set loads the model named by the
 * equipment's icon and attaches a ShellControll so its clips can play. LateUpdate then trades the
 * model against the ball's mesh renderer every frame and moves the name, location and friend
 * labels to fit.
 */
using UnityEngine;

public class TargetEquipments : MonoBehaviour {

    ControlBase selfControl;
    public GameObject Item;
    public ShellControll shellControll;

    Config.ConfigObj.ShopConfig config;
    public static TargetEquipments Create(Transform Parent, ControlBase selfControl)
    {
        GameObject go = new GameObject("TargetEquip");
        go.transform.parent = Parent;
        go.transform.localPosition =Vector3.zero;
        go.transform.localScale = Vector3.one;
        TargetEquipments teq = go.AddComponent<TargetEquipments>();
        teq.selfControl = selfControl;
        return teq;
    }
    public void Set(int id)
    {
        // Reloads only when nothing is loaded yet or the id changes, and destroys the old model
        // first so one model stays under this holder.
        if (config == null || config.Id != id)
        {
            config = Config.ConfigObj.ShopConfig.getEquip(id);
            if (Item != null)
                Destroy(Item);

            Item = ResManager.GetGameObj(config.Icon);
            Item.transform.parent = transform;
            Item.transform.localPosition = Vector3.zero;
            Item.transform.localScale = new Vector3(7.8f, 7.8f, 0.2f);


            // ShellControll looks for its Animation in the new model's children. Activating the
            // model runs its OnEnable, which crossfades to idle.
            shellControll = Item.AddComponent<ShellControll>();
            Item.SetActive(true);

        }
     
    }
    void LateUpdate()
    {
        if (Item != null)
        {
            if (selfControl.SelfDC.Score >= 281f)
            {
                if (!Item.activeInHierarchy)
                {
                    Item.SetActive(true);
                }
                
                if (selfControl.SelfDC.meshRenderer.enabled)
                {
                    selfControl.SelfDC.meshRenderer.enabled = false;
                }
                // While the model shows, the name and location labels sit higher, at 1.9 and 1.4,
                // and are rewritten every frame.
                selfControl.TName.transform.localPosition = new Vector3(0, 1.9f, -0.05f);
                if (selfControl.TLocal != null)
                {
                    selfControl.TLocal.transform.localPosition = new Vector3(0, 1.4f, -0.05f);
                }
            }
            else
            {
                if (Item.activeInHierarchy)
                {
                    Item.SetActive(false);
                }
                if (!selfControl.SelfDC.meshRenderer.enabled)
                {
                    selfControl.SelfDC.meshRenderer.enabled = true;
                }
                // Below the threshold the labels return to their Start positions: location at -0.5
                // as in TargetLocalScale and friend at 0.5 as in TargetFriendsScale.
                selfControl.TName.transform.localPosition = new Vector3(0, 0f, -0.05f);
                
                if (selfControl.TLocal != null)
                {
                    selfControl.TLocal.transform.localPosition = new Vector3(0, -0.5f, -0.05f);
                }
                if (selfControl.TFriend != null)
                {
                    selfControl.TFriend.transform.localPosition = new Vector3(0, 0.5f, -0.05f);
                }
            }
        }
    }
}
