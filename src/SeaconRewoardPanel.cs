/*
 * Shows a two-page reward popup for a level change. Page one shows the old level, the currency
 * amount and any honor and icon-box rewards; page two shows the new level. The static instance
 * property loads the prefab on first use, parents it under the UI root and adds this component,
 * whose Awake finds the widgets by UIReference index. Callers pass the reward to Show. Each click
 * on the continue button advances Step, and the second click or the close button destroys the
 * object.
 */
using System.Collections.Generic;

using UnityEngine;

public class SeaconRewoardPanel : MonoBehaviour {
    private static SeaconRewoardPanel minstance;
    private usercmd.RetLoginMsg.SReward curReward;

    private UILabel Title1;
    private LevelBigItem Level1;
    private UILabel BBtCountLable;
    private UISprite HonorSprite;
    private UILabel HonorNameLable;
    private UISprite IconBoxSprite;
    private UILabel IconBoxLable;

    //第二页
    private UILabel Title2;
    private LevelBigItem Level2;

    private GameObject pag1;
    private GameObject pag2;
    private UIPlayTween PlayTween;

    private Transform R1;
    private Transform R2;
    private Transform R3;

    private int Step = 1;

    /// <summary>
    /// Unity's null check treats a destroyed object as null, so the first access after Close builds
    /// a fresh panel.
    /// </summary>
    public static SeaconRewoardPanel instance{
        get{
            if (minstance == null) {
                GameObject obj = ResManager.GetGameObj("SeaconRewoardPanel");
                obj.transform.parent = UICenter.instance.Root;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                minstance = obj.AddComponent<SeaconRewoardPanel>();
                LanguageManager.FilterUILable(obj.transform);
            }
            return minstance;
        }
    }

    /// <summary>
    /// Awake runs inside AddComponent, so the widgets are ready by the time instance returns.
    /// </summary>
    public void Awake() {
        UIReference reference= GetComponent<UIReference>();
        if(reference!=null){
            PlayTween =  GetComponent<UIPlayTween>();
            Level1 = LevelBigItem.Create(reference.ObjectList[0].transform);
            Title1 = reference.ObjectList[1].GetComponent<UILabel>();
            BBtCountLable = reference.ObjectList[2].GetComponent<UILabel>();
            HonorNameLable = reference.ObjectList[3].GetComponent<UILabel>();
            IconBoxLable = reference.ObjectList[4].GetComponent<UILabel>();
            HonorSprite = reference.ObjectList[5].GetComponent<UISprite>();
            IconBoxSprite = reference.ObjectList[6].GetComponent<UISprite>();

            Title2 = reference.ObjectList[8].GetComponent<UILabel>();
            Level2 = LevelBigItem.Create(reference.ObjectList[7].transform);

            //Button
            reference.ObjectList[9].AddComponent<UIEventListener>().onClick = Close;
            reference.ObjectList[12].AddComponent<UIEventListener>().onClick = Clicke;
            pag1 = reference.ObjectList[10];
            pag2 = reference.ObjectList[11];

            // R1–R3 are set only when ObjectList has more than 13 entries. Show positions them, so
            // it needs a prefab with at least 16 entries.
            if (reference.ObjectList.Count > 13) {
                R1 = reference.ObjectList[13].transform;
                R2 = reference.ObjectList[14].transform;
                R3 = reference.ObjectList[15].transform;
            }
        }
    }

    public void Show(usercmd.RetLoginMsg.SReward reward) {
        curReward = reward;
        // Every call restarts on page one.
        Step = 1;
        pag1.SetActive(true);
        pag2.SetActive(false);
        // Collects the reward cells to show: R1 always, R2 only when the honor name is non-empty,
        // and R3 only when IconBox is nonzero.
        List<Transform> list = new List<Transform>();
        Title1.text = LanguageManager.GetLanguage("1657", LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID((int)reward.OldLevel)));
        BBtCountLable.text = "x" + reward.EMoney;
        list.Add(R1);
        HonorSprite.spriteName = Config.ConfigObj.HonorConfig.GetHonorIconByID((int)reward.Medal);
        HonorNameLable.text = LanguageManager.GetLanguage(Config.ConfigObj.HonorConfig.GetHonorDicNameByID((int)reward.Medal));
        if (HonorNameLable.text.Length > 0) {
            R2.gameObject.SetActive(true);
            list.Add(R2);
        }
        else {
            R2.gameObject.SetActive(false);
        }
        Level1.InitInfo((int)reward.OldLevel, (int)reward.OldScores);

        IconBoxSprite.spriteName = "box" + reward.IconBox;
        IconBoxLable.enabled = reward.IconBox != 0;
        if (IconBoxLable.enabled) {
            R3.gameObject.SetActive(true);
            list.Add(R3);
        }
        else {
            R3.gameObject.SetActive(false);
        }

        Level2.InitInfo((int)reward.NewLevel, (int)reward.NewScores);
        Title2.text = LanguageManager.GetLanguage("1657", LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID((int)reward.NewLevel)));

        // Cells are centred 165 units apart at y -97. Three cells start at x -165, giving -165, 0
        // and 165; a single cell sits at 0.
        Vector3 start = new Vector3(-165 * (list.Count - 1) / 2.0f, -97, 0);
        for (int i = 0; i < list.Count; i++) {
            list[i].localPosition = start + Vector3.right * i * 165;
        }
        // resetOnPlay makes the tween replay from its start for each page.
        PlayTween.resetOnPlay = true;
        PlayTween.Play(true);
    }

    //-----点击事件-----
    public void Close(GameObject go) {
        // Destroys the shared instance's object from either page.
        Destroy(instance.gameObject);
    }

    /// <summary>
    /// Step 1 swaps to page two and replays the tween, and step 2 closes the popup. Step is
    /// increased after every click.
    /// </summary>
    public void Clicke(GameObject go) {
        switch (Step) {
            case 1:
            pag1.SetActive(false);
            pag2.SetActive(true);
            PlayTween.resetOnPlay = true;
            PlayTween.Play(true);
            break;
            case 2:
            Close(null);
            break;
            default:
            break;
        }
        Step++;
    }

}
