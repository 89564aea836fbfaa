/*
 * Builds a settings popup whose controls are wired in Awake and given their values in Start. Awake
 * runs AddScript, which attaches SettingButton handlers, caches the toggles and fills the
 * microphone list; Start then reads LocalDataManager to set the toggles. After that, every handler
 * method both saves the new value to LocalDataManager and updates the matching toggle, so what is
 * stored and what is shown stay in step.
 */
using UnityEngine;

public class SettingPopPanel : BaseUIPopPanel
{
	private UIToggle MusicTog;

	private UIToggle SoundTog;

	private UIToggle HighTog;

	private UIToggle MiddleTog;

	private UIToggle LowTog;

	private UIPopupList MicPopup;

	public override void Awake()
	{
		base.Awake();
		base.curPanel = UIPopPanelType.SettingPanel;
		// The static SelfPanel is set before any SettingButton is added, so those buttons find
		// this panel when they are clicked.
		SettingButton.SelfPanel = this;
		this.AddScript();
	}

	public void AddScript()
	{
		base.Add<SettingButton>(base.Get("SoundToggle")).Button = SettingButton.ButtonType.SoundToggle;
		base.Add<SettingButton>(base.Get("MusicToggle")).Button = SettingButton.ButtonType.MusicToggle;
		base.Add<SettingButton>(base.Get("CloseBtn")).Button = SettingButton.ButtonType.Close;
		base.Add<SettingButton>(base.Get("Collider")).Button = SettingButton.ButtonType.Close;
		Transform ballQuality = base.Get("BallQuality");
		base.Add<SettingButton>(base.Get(ballQuality, "High")).Button = SettingButton.ButtonType.High;
		base.Add<SettingButton>(base.Get(ballQuality, "Middle")).Button = SettingButton.ButtonType.Middle;
		base.Add<SettingButton>(base.Get(ballQuality, "Low")).Button = SettingButton.ButtonType.Low;
		this.SoundTog = base.Get<UIToggle>(base.Get("SoundToggle"));
		this.MusicTog = base.Get<UIToggle>(base.Get("MusicToggle"));
		this.HighTog = base.Get<UIToggle>(base.Get(ballQuality, "High"));
		this.MiddleTog = base.Get<UIToggle>(base.Get(ballQuality, "Middle"));
		this.LowTog = base.Get<UIToggle>(base.Get(ballQuality, "Low"));
		this.MicPopup = base.Get<UIPopupList>(base.Get("Mic"));
		this.MicPopup.Clear();
		// Each item's data (0, 1, 2) is the value that OnMicSet later passes to SetTalk.
		this.MicPopup.AddItem(LanguageManager.GetLanguage("728"), 0);
		this.MicPopup.AddItem(LanguageManager.GetLanguage("729"), 1);
		this.MicPopup.AddItem(LanguageManager.GetLanguage("730"), 2);
		// The stored "TalkON" value is used as an index into the three items, so it must be 0, 1
		// or 2. When nothing is stored it defaults to 2, the third item.
		this.MicPopup.value = this.MicPopup.items[PlayerPrefs.GetInt("TalkON", 2)];
		this.MicPopup.onChange.Add(new EventDelegate(this.OnMicSet));
	}

	public override void Start()
	{
		base.Start();
		this.MusicTog.value = LocalDataManager.IsMusicON;
		this.SoundTog.value = LocalDataManager.IsSoundON;
		// Any BallQuality outside 0..2 leaves all three quality toggles unchanged.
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
		// The stored flag is flipped and the toggle is set from the new value, so a click always
		// matches storage.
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
		// data is the value attached to the selected item, which is 0, 1 or 2 as added in
		// AddScript.
		LocalDataManager.SetTalk((int)this.MicPopup.data);
	}
}
