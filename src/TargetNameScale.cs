/*
 * Styles a ball's name label, shrinks it as the ball grows and can show a heart count in Flash
 * rooms. setInfo decides whether hearts apply. LateUpdate then shows them only while the ball's
 * scale exceeds 1.2.
 */
using UnityEngine;

public class TargetNameScale : MonoBehaviour {
    public Transform SelfTF;
    public Transform Parent;
    public UILabel NameText;
    public GameObject HeartRoot;
    public UILabel HeartCount;
    public Transform BallTF;
    private bool isShowHeart = false;
    void Awake()
    {
        NameText = GetComponent<UILabel>();
        // GameData.InitScript loads LocalFont, so a label created before that keeps its default
        // font.
        if (GameData.LocalFont != null)
        {
            NameText.trueTypeFont = GameData.LocalFont;
        }
        NameText.fontSize = 60;
        NameText.height = 60;
        NameText.depth = 120;

        UIReference uiRef = GetComponent<UIReference>();
        // The UIReference list must hold the heart root at index 0 and a UILabel at index 1.
        HeartRoot = uiRef.ObjectList[0];
        HeartCount = uiRef.ObjectList[1].GetComponent<UILabel>();



    }
    void Start()
    {
        SelfTF = this.transform;
        Parent = SelfTF.parent;
        BallTF = transform.parent;
    }
	void LateUpdate () {
        // Scale falls as the ball grows: parent scale 1 gives 0.01066, 5 gives 0.00666, and from
        // about 9.66 it stays at 0.002.
        SelfTF.localScale = Vector3.one * Mathf.Clamp(0.01166f - Parent.localScale.x * 0.001f, 0.002f, 0.015f);
        if (isShowHeart)
        {
            if (BallTF.localScale.x > 1.2f)
            {
                if (!HeartRoot.activeInHierarchy)
                {
                    HeartRoot.SetActive(true);
                }
            }
            else
            {
                if (HeartRoot.activeInHierarchy)
                {
                    HeartRoot.SetActive(false);
                }
            }
        }
    }
    public void setInfo(string pname, int count = 0)
    {
        NameText.text = pname;

        // When hearts do not apply, LateUpdate leaves HeartRoot untouched, so the SetActive(false)
        // here stands.
        isShowHeart = count > 0 && PlayerManager.instance.curRoomType == RoomType.Flash;
        HeartRoot.SetActive(isShowHeart);

        HeartCount.text = count > 0 ? "x" + count : string.Empty;
    }
}
