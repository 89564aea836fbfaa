/*
 * Shows what a box opening produced: the item in the static curID with the amount in count,
 * revealed by two tween groups and two particle effects on a short timeline. ShopBoxUIPage sets
 * both statics and opens the popup, and the OK button closes it and shows the box effect again.
 */
using UnityEngine;
using System.Collections;

public class RewardPop : BaseUIPopPanel
{ 

    private Transform mSelfTrans;

    private UIPlayTween mPlayTween;

    private UITexture Icon;
    private UILabel mTitleLable;
    private UILabel NameLable;

    private GameObject mOkBtnObj;
    public static int curID;
    public static int count;

    private GameObject mFxLeafObj;
    private GameObject mFxLightObj;

    public override void Awake()
    {
        base.Awake();

        mSelfTrans = transform;

        UIReference r = GetComponent<UIReference>();

        mPlayTween = r.ObjectList[0].GetComponent<UIPlayTween>();

        Icon = r.ObjectList[1].GetComponent<UITexture>();

        mTitleLable = r.ObjectList[2].GetComponent<UILabel>();

        NameLable = r.ObjectList[3].GetComponent<UILabel>();

        mOkBtnObj = r.ObjectList[4];
        mOkBtnObj.AddComponent<UIEventListener>().onClick = Return;

        mFxLeafObj = LoadFxPrefabs("OpenBoxYeZi");
        mFxLightObj = LoadFxPrefabs("OpenBoxEffect");
    }

    public override void Open()
    {
        base.Open();

        // Items of EquipType 2 use a texture whose name is the Icon name with "i" appended.
        if (Config.ConfigObj.ShopConfig.getEquip(curID).EquipType != 2)
            Icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getEquip(curID).Icon);
        else
            Icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getEquip(curID).Icon + "i");

        // With count 3 the label reads the localized name followed by "x3".
        NameLable.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(curID).Name) + "x" + count;

        ShowFx();
    }

    void OnDestroy()
    {
    }

    public override void Close()
    {
        base.Close();
    }

    #region Button Event

    public void Return(GameObject go)
    {
       // Closes this popup and shows the box effect again, since opening a box hid it.
       UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		ShopBoxUIPage.Instance.RefreshFx();
    }
    #endregion

    #region Fx

    /// <summary>
    /// Both coroutines start together, so tween group 11 plays at once, the leaf effect appears at
    /// 0.3 seconds, and tween group 12 with the light effect comes at 1 second.
    /// </summary>
    private void ShowFx()
    {
        mPlayTween.tweenGroup = 11;
        mPlayTween.resetOnPlay = true;
        mPlayTween.Play(true);

        StartCoroutine(ShowLight());
        StartCoroutine(ShowLeaf());
    }

    IEnumerator ShowLight()
    {
        yield return new WaitForSeconds(1f);

        mPlayTween.tweenGroup = 12;
        mPlayTween.resetOnPlay = true;
        mPlayTween.Play(true);

        if (mFxLightObj != null)
        {
            mFxLightObj.SetActive(true);
            UICenter.ResetShader(mFxLightObj);
        }
    }

    IEnumerator ShowLeaf()
    {
        yield return new WaitForSeconds(0.3f);

        if (mFxLeafObj != null)
        {
            mFxLeafObj.SetActive(true);
            UICenter.ResetShader(mFxLeafObj);
        }
    }

    private GameObject LoadFxPrefabs(string name)
    {
        GameObject fxObj = ResManager.GetGameObj(name);
        if (fxObj != null)
        {
            // Parented under the tween object so the effect follows the tweened widget; it stays
            // hidden until the ShowFx coroutines turn it on.
            fxObj.transform.parent = mPlayTween.transform;
            fxObj.transform.localPosition = Vector3.zero;
            fxObj.transform.localScale = Vector3.one;
            fxObj.transform.eulerAngles = Vector3.zero;
            fxObj.SetActive(false);
        }

        return fxObj;
    }
    #endregion
}
