/*
 * Extends the in-game HUD for an active player. It binds the joystick, the skill buttons and the
 * microphone button, and places the skill buttons on the left or right side at a saved scale. Each
 * frame it shows either the recording countdown and volume slider or the idle mic icon. A mic
 * press asks the server to speak and shows the returned cost.
 */
using UnityEngine;
using usercmd;

public class PlayerInGameUIPanel : BaseInGameUIPanel
{
	public UISprite MicSprite;
    public UILabel MicTimeLable;
    public UILabel MicCostLable;
    public GameObject MicButtonGO;
    public UIPlayTween CostTween;
    public UILabel ReCordingLabel;
    public UISlider ReCordingSlider;

    public GameObject LeftSkill;
    public GameObject RightSkill;

    public PlayerInGameUIPanel()
    {
    }

    /// <summary>
    /// base.Awake has already run this class's AddScript. curPanel and SelfPanel are set only after
    /// the buttons are attached.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.PlayerInGame;
		PlayerInGameButton.SelfPanel= this;
    }
    
	public override void AddScript ()
	{
        base.AddScript();
        this.Add<PlayerInGameButton>(Get("Info/Rank")).Button = PlayerInGameButton.ButtonType.Hide;
        // A touch on the Mask drives the Stick inside the TouchControl panel, with a maximum stick
        // travel of 90.
        UITouchControl touchControl = transform.Find("Mask").gameObject.AddComponent<UITouchControl>();
		touchControl.StickTF = transform.Find ("TouchControl/Stick");
        touchControl.mUIPanel = transform.Find("TouchControl").GetComponent<UIPanel>();
		touchControl.MaxLength = 90f;

        MicSprite = transform.Find("Info/Sprite/MicButton/MicSprite").GetComponent<UISprite>();
        MicTimeLable = transform.Find("Info/Sprite/MicButton/MicTime").GetComponent<UILabel>();
        MicCostLable = transform.Find("Info/Sprite/MicButton/MicCost").GetComponent<UILabel>();
        CostTween = MicCostLable.GetComponent<UIPlayTween>();
        ReCordingSlider = transform.Find("Info/ReMicing").GetComponent<UISlider>();
        ReCordingLabel = transform.Find("Info/ReMicing/MicLabel").GetComponent<UILabel>();

        PlayerInGameButton devideButton= transform.Find("Skills/DevideButton").gameObject.AddComponent<PlayerInGameButton>();
        devideButton.Button = PlayerInGameButton.ButtonType.Spit;
        devideButton.isPlaySound = false;

        PlayerInGameButton spitButton = transform.Find("Skills/SpitButtion").gameObject.AddComponent<PlayerInGameButton>();
        spitButton.Button = PlayerInGameButton.ButtonType.Devide;
        spitButton.isPlaySound = false;

        PlayerInGameButton micButton = transform.Find("Info/Sprite/MicButton").gameObject.AddComponent<PlayerInGameButton>();
        micButton.Button = PlayerInGameButton.ButtonType.Mic;
        micButton.isPlaySound = false;
        MicButtonGO = micButton.gameObject;

        PlayerInGameButton notMicButton = Micing.AddComponent<PlayerInGameButton>();
        notMicButton.Button = PlayerInGameButton.ButtonType.NotMic;

        // The mirrored left-hand skill set is wired only when the UIReference has more than two
        // objects. Index 1 is the right group and index 2 is the left group.
        if (r != null && r.ObjectList.Count > 2)
        {
            RightSkill = r.ObjectList[1];
            LeftSkill = r.ObjectList[2];
            PlayerInGameButton leftDevideButton = transform.Find("SkillsL/DevideButton").gameObject.AddComponent<PlayerInGameButton>();
            leftDevideButton.Button = PlayerInGameButton.ButtonType.Spit;
            leftDevideButton.isPlaySound = false;

            PlayerInGameButton leftSpitButton = transform.Find("SkillsL/SpitButtion").gameObject.AddComponent<PlayerInGameButton>();
            leftSpitButton.Button = PlayerInGameButton.ButtonType.Devide;
            leftSpitButton.isPlaySound = false;

        }
	}

	public override void Open ()
	{
		base.Open ();
        MicCostLable.gameObject.SetActive(false);
        // The mic button appears only when the mic feature is on and the room is not a Flash room.
        MicButtonGO.SetActive(MicPhoneCenter.isOpenMic && PlayerManager.instance.curRoomType != RoomType.Flash);
        InitSkill();
    }

	public override void Update ()
	{
		base.Update ();
        // While recording, the icon is replaced by the remaining seconds, truncated, and the
        // slider eases toward the current volume.
        if (MicPhoneCenter.instance.isRecord)
        {
            MicTimeLable.enabled = true;
            MicTimeLable.text = ((int)MicPhoneCenter.instance.leftTime).ToString();
            MicSprite.enabled = false;
            if (!ReCordingSlider.gameObject.activeInHierarchy)
            {
                ReCordingSlider.gameObject.SetActive(true);
            }
            ReCordingSlider.value = Mathf.Lerp(ReCordingSlider.value, MicPhoneCenter.instance.RecordVolume, Time.deltaTime * 30);
            ReCordingLabel.text = LanguageManager.GetLanguage("731") + string.Format("({0})", MicTimeLable.text);
        }
        else
        {
            // The icon is greyed and set to alpha 0.3 when someone else is talking or talk is
            // switched off.
            MicSprite.spriteName = MicPhoneCenter.instance.isTalking || !LocalDataManager.IsTalkON ? "yuyingrey" : "yuyin";
            MicTimeLable.enabled = false;
            MicSprite.enabled = true;
            MicSprite.alpha = (MicPhoneCenter.instance.isTalking || !LocalDataManager.IsTalkON) ? 0.3f : 1f;

            if (ReCordingSlider.gameObject.activeInHierarchy)
            {
                ReCordingSlider.gameObject.SetActive(false);
            }
        }

	}

	/// <summary>
	/// Only the skill group for the saved side is activated, and the saved scale is applied to that
	/// group only.
	/// </summary>
	public void InitSkill()
	{
		bool isRight = LocalDataManager.BtnIsRight;
		float scale = LocalDataManager.BtnScale;

        if (RightSkill != null)
        {
            RightSkill.gameObject.SetActive(isRight);
            if (isRight)
            {
                RightSkill.transform.localScale = Vector3.one * scale;
            }
        }
        

        if (LeftSkill != null)
        {
            LeftSkill.gameObject.SetActive(!isRight);
            if (!isRight)
            {
                LeftSkill.transform.localScale = Vector3.one * scale;
            }
        }
	}

	public void Mic()
	{
        // With talk off, a localized notice is shown instead of speaking. A request is also
        // skipped while recording or while anyone talks.
        if (!LocalDataManager.IsTalkON)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(1746));
            return;
        }
        if (!MicPhoneCenter.instance.isRecord && !MicPhoneCenter.instance.isTalking)
        {
            NetworkUpdater.instance.ToSpeak(OnMic);
        }
	}

    /// <summary>
    /// Server callback for ToSpeak. A cost of 0 or less shows nothing, and a positive cost plays a
    /// "-cost" label tween.
    /// </summary>
    public void OnMic(int cost)
    {
        if (cost > 0)
        {
            MicCostLable.gameObject.SetActive(true);
            MicCostLable.text = "-" + cost;
            CostTween.Play(true);
        }
    }
}
