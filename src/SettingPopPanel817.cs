/*
 * Builds a two-tab settings popup. The "Ordinary" tab holds sound, music, ball quality and
 * microphone settings, and the "Operation" tab sets which side the on-screen buttons sit on and
 * how large they are. Awake shows the Ordinary tab and wires every control. Start loads the
 * Ordinary values, and InitializeOperation loads the Operation values and records that it has run.
 * Several methods reach the same widgets through fixed indexes in the UIReference ObjectList: 0
 * and 1 are the tab labels, 2 and 3 the tab contents, 4 and 5 the two button sprites, and 6 and 7
 * the left and right toggles.
 */
using UnityEngine;

public class SettingPopPanel817 : BaseUIPopPanel
{
	private UIToggle MusicTog;

	private UIToggle SoundTog;

	private UIToggle HighTog;

	private UIToggle MiddleTog;

	private UIToggle LowTog;

	private UIPopupList MicPopup;

	private UIToggle btnLeftTog;

	private UIToggle btnRightTog;

	private UISlider sliderBtnSize;

	/// <summary>
	/// Set only by InitializeOperation and read through BOperationInitialized.
	/// </summary>
	private bool bOperationInitialized;

	public bool BOperationInitialized
	{
		get
		{
			return this.bOperationInitialized;
		}
	}

	public override void Awake()
	{
		base.Awake();
		base.curPanel = UIPopPanelType.SettingPanel817;
		SettingButton817.SelfPanel = this;
		this.TranslateOrdinary();
		this.AddScript();
	}

	public void AddScript()
	{
		base.Add<SettingButton817>(base.Get("Ordinary/SoundToggle")).Button = SettingButton817.ButtonType.SoundToggle;
		base.Add<SettingButton817>(base.Get("Ordinary/MusicToggle")).Button = SettingButton817.ButtonType.MusicToggle;
		// CloseBtn gets a SettingButton, not a SettingButton817, so its click goes through that
		// class's Close type.
		base.Add<SettingButton>(base.Get("CloseBtn")).Button = SettingButton.ButtonType.Close;
		base.Add<SettingButton817>(base.Get("Collider")).Button = SettingButton817.ButtonType.Close;
		Transform ballQuality = base.Get("Ordinary/BallQuality");
		base.Add<SettingButton817>(base.Get(ballQuality, "High")).Button = SettingButton817.ButtonType.High;
		base.Add<SettingButton817>(base.Get(ballQuality, "Middle")).Button = SettingButton817.ButtonType.Middle;
		base.Add<SettingButton817>(base.Get(ballQuality, "Low")).Button = SettingButton817.ButtonType.Low;
		this.SoundTog = base.Get<UIToggle>(base.Get("Ordinary/SoundToggle"));
		this.MusicTog = base.Get<UIToggle>(base.Get("Ordinary/MusicToggle"));
		this.HighTog = base.Get<UIToggle>(base.Get(ballQuality, "High"));
		this.MiddleTog = base.Get<UIToggle>(base.Get(ballQuality, "Middle"));
		this.LowTog = base.Get<UIToggle>(base.Get(ballQuality, "Low"));
		this.MicPopup = base.Get<UIPopupList>(base.Get("Ordinary/Mic"));
		this.MicPopup.Clear();
		this.MicPopup.AddItem(LanguageManager.GetLanguage("728"), 0);
		this.MicPopup.AddItem(LanguageManager.GetLanguage("729"), 1);
		this.MicPopup.AddItem(LanguageManager.GetLanguage("730"), 2);
		// The stored "TalkON" value indexes the three items, so it must be 0, 1 or 2.
		this.MicPopup.value = this.MicPopup.items[PlayerPrefs.GetInt("TalkON", 2)];
		this.MicPopup.onChange.Add(new EventDelegate(this.OnMicSet));
		this.btnLeftTog = base.Get<UIToggle>(base.Get("Operation/LeftOrRight/Left"));
		this.btnRightTog = base.Get<UIToggle>(base.Get("Operation/LeftOrRight/Right"));
		base.Add<SettingButton817>(base.Get("Operation/LeftOrRight/Left")).Button = SettingButton817.ButtonType.BtnLeft;
		base.Add<SettingButton817>(base.Get("Operation/LeftOrRight/Right")).Button = SettingButton817.ButtonType.BtnRight;
		this.sliderBtnSize = base.Get<UISlider>(base.Get("Operation/BtnSize/Slider"));
		this.sliderBtnSize.onChange.Add(new EventDelegate(this.OnSliderChange));
		base.Add<SettingButton817>(base.Get("BtnOrdinary")).Button = SettingButton817.ButtonType.OrdinarySetting;
		base.Add<SettingButton817>(base.Get("BtnOperation")).Button = SettingButton817.ButtonType.OperationSetting;
	}

	public override void Start()
	{
		base.Start();
		this.MusicTog.value = LocalDataManager.IsMusicON;
		this.SoundTog.value = LocalDataManager.IsSoundON;
		switch (LocalDataManager.BallQuality)
		{
		case 0:
			this.LowTog.value = true;
			break;
		case 1:
			this.MiddleTog.value = true;
			break;
		case 2:
			this.HighTog.value = true;
			break;
		}
	}

	public void MusicToggle()
	{
		bool musicOn = !LocalDataManager.IsMusicON;
		LocalDataManager.IsMusicON = musicOn;
		this.MusicTog.value = musicOn;
	}

	public void SoundToggle()
	{
		bool soundOn = !LocalDataManager.IsSoundON;
		LocalDataManager.IsSoundON = soundOn;
		this.SoundTog.value = soundOn;
	}

	public void High()
	{
		this.HighTog.value = true;
		LocalDataManager.BallQuality = 2;
	}

	public void Middle()
	{
		this.MiddleTog.value = true;
		LocalDataManager.BallQuality = 1;
	}

	public void Low()
	{
		this.LowTog.value = true;
		LocalDataManager.BallQuality = 0;
	}

	public void OnMicSet()
	{
		LocalDataManager.SetTalk((int)this.MicPopup.data);
	}

	/// <summary>
	/// The active tab's label is underlined with the [u] markup, and only its content object (slot
	/// 2 here) is shown. TranslateOperation is the mirror of this.
	/// </summary>
	public void TranslateOrdinary()
	{
		UIReference reference = base.transform.GetComponent<UIReference>();
		if (null != reference)
		{
			GameObject[] slots = reference.ObjectList.ToArray();
			slots[0].GetComponent<UILabel>().text = "[u]" + LanguageManager.GetLanguage("788") + "[/u]";
			slots[1].GetComponent<UILabel>().text = LanguageManager.GetLanguage("789");
			slots[2].SetActive(true);
			slots[3].SetActive(false);
		}
	}

	public void TranslateOperation()
	{
		UIReference reference = base.transform.GetComponent<UIReference>();
		if (null != reference)
		{
			GameObject[] slots = reference.ObjectList.ToArray();
			slots[0].GetComponent<UILabel>().text = LanguageManager.GetLanguage("788");
			slots[1].GetComponent<UILabel>().text = "[u]" + LanguageManager.GetLanguage("789") + "[/u]";
			slots[2].SetActive(false);
			slots[3].SetActive(true);
		}
	}

	public void InitializeOperation()
	{
		// The mirror is only applied when the side is left, which means the sprites' saved
		// positions are taken to be the right-side layout.
		if (!LocalDataManager.BtnIsRight)
		{
			this.BtnToOpposite();
		}
		UIReference reference = base.transform.GetComponent<UIReference>();
		if (null != reference)
		{
			GameObject[] slots = reference.ObjectList.ToArray();
			// Index 6 is the left toggle and 7 the right one.
			slots[(!LocalDataManager.BtnIsRight) ? 6 : 7].GetComponent<UIToggle>().value = true;
		}
		// The slider covers 0..1 and the scale covers 1..2. For example, a BtnScale of 1.5 puts
		// the slider at 0.5.
		this.sliderBtnSize.value = LocalDataManager.BtnScale - 1f;
		this.bOperationInitialized = true;
	}

	public void BtnLeftToggle()
	{
		// The mirror runs only when the side really changes, because BtnToOpposite negates x on
		// every call, so a second call would put the sprites back.
		if (LocalDataManager.BtnIsRight)
		{
			LocalDataManager.BtnIsRight = false;
			this.BtnToOpposite();
		}
	}

	public void BtnRightToggle()
	{
		if (!LocalDataManager.BtnIsRight)
		{
			LocalDataManager.BtnIsRight = true;
			this.BtnToOpposite();
		}
	}

	private void OnSliderChange()
	{
		// A slider value of 0.25 gives a scale of 1.25. That scale is applied at once and then
		// saved.
		float scale = this.sliderBtnSize.value + 1f;
		this.SetBtnScale(scale);
		LocalDataManager.BtnScale = scale;
	}

	private void SetBtnScale(float scale)
	{
		UIReference reference = base.transform.GetComponent<UIReference>();
		if (null != reference)
		{
			GameObject[] slots = reference.ObjectList.ToArray();
			UISprite skillSprite = slots[4].GetComponent<UISprite>();
			UISprite splitSprite = slots[5].GetComponent<UISprite>();
			// Both sprites are first reset to their base sizes (80×80 and 116×117), so each scale
			// is applied to the base size and scaling does not build up across slider moves.
			skillSprite.width = (skillSprite.height = 80);
			splitSprite.width = 116;
			splitSprite.height = 117;
			Vector2 localSize = skillSprite.localSize;
			localSize.x *= scale;
			localSize.y *= scale;
			// Results are cut down to whole pixels. At a scale of 1.5 the sizes are 120×120 and
			// 174×175, since 117×1.5 = 175.5 becomes 175.
			skillSprite.width = (int)localSize.x;
			skillSprite.height = (int)localSize.y;
			localSize = splitSprite.localSize;
			localSize.x *= scale;
			localSize.y *= scale;
			splitSprite.width = (int)localSize.x;
			splitSprite.height = (int)localSize.y;
			// The skill sprite is placed 12 px beyond the split sprite's width, on the side away
			// from the screen edge. At a scale of 1 on the right side it sits at split.x − 128,
			// and on the left side at split.x + 128.
			int side = (!LocalDataManager.BtnIsRight) ? 1 : -1;
			float x = splitSprite.transform.localPosition.x + side * (splitSprite.localSize.x + 12f);
			Vector3 localPosition = slots[4].transform.localPosition;
			localPosition.x = x;
			slots[4].transform.localPosition = localPosition;
		}
	}

	public void BtnToOpposite()
	{
		// Callers change BtnIsRight before calling, so this value is the side being moved to.
		bool btnIsRight = LocalDataManager.BtnIsRight;
		UIReference reference = base.transform.GetComponent<UIReference>();
		if (null != reference)
		{
			GameObject[] slots = reference.ObjectList.ToArray();
			UISprite skillSprite = slots[4].GetComponent<UISprite>();
			UISprite splitSprite = slots[5].GetComponent<UISprite>();
			Transform skillTrans = slots[4].transform;
			Transform splitTrans = slots[5].transform;
			// Both sprites get a Center pivot before their x is negated, and a bottom pivot facing
			// the new side afterwards: BottomLeft for left, BottomRight for right.
			skillSprite.pivot = UIWidget.Pivot.Center;
			splitSprite.pivot = UIWidget.Pivot.Center;
			Vector3 localPosition = skillTrans.localPosition;
			// Negating x mirrors each sprite across its parent's vertical center line.
			localPosition.x *= -1f;
			skillTrans.localPosition = localPosition;
			localPosition = splitTrans.localPosition;
			localPosition.x *= -1f;
			splitTrans.localPosition = localPosition;
			UIWidget.Pivot pivot = (!btnIsRight) ? UIWidget.Pivot.BottomLeft : UIWidget.Pivot.BottomRight;
			skillSprite.pivot = pivot;
			splitSprite.pivot = pivot;
		}
	}
}
