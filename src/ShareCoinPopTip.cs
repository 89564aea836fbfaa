/*
 * Shows a panel for sharing a QR code and claiming coins. Open calls Init, which loads the share
 * URL, builds the QR image and fills the reward labels from the shop list. The arrow handlers
 * cycle LocalDataManager.QRSharePicNum from 1 up to the configured maximum, and each change
 * rebuilds the image. Saving to the gallery and copying the URL both go through methods on the
 * current Android activity and need version 2.7.1. A nested "find" form takes an account and phone
 * number, sends them to the server and then reloads the reward labels.
 */
using System;
using System.IO;
using UnityEngine;
using usercmd;

public class ShareCoinPopTip : BaseUIPopPanel
{
	private UIReference r;

	private UITexture QRCodeTexture;

	private UILabel UrlLabel;

	private UILabel todayAward;

	private UILabel totalAward;

	private int MaxQRPicNum;

	private GameObject FindPanel;

	private string Path_save;

	private string destination;

	private UIPlayTween FindPlayTween;

	private UIInput FindAccount;

	private UIInput FindPhone;

	public override void Awake()
	{
		base.Awake();
		this.curPanel = UIPopPanelType.LevelUpPanel;
		this.r = base.GetComponent<UIReference>();
		if (null != this.r)
		{
			// The handlers depend on fixed ObjectList slots. Slots 0 and 1 close, 3 copies, 5
			// saves, and 6 and 7 are the left and right arrows.
			this.r.ObjectList[0].GetComponent<UIEventListener>().onClick = this.Close;
			this.r.ObjectList[1].GetComponent<UIEventListener>().onClick = this.Close;
			this.r.ObjectList[5].GetComponent<UIEventListener>().onClick = this.SaveHandler;
			this.r.ObjectList[3].GetComponent<UIEventListener>().onClick = this.CopyHandler;
			this.r.ObjectList[6].GetComponent<UIEventListener>().onClick = this.LeftBtnHandler;
			this.r.ObjectList[7].GetComponent<UIEventListener>().onClick = this.RightBtnHandler;
			this.todayAward = this.r.ObjectList[8].GetComponent<UILabel>();
			this.totalAward = this.r.ObjectList[9].GetComponent<UILabel>();
			this.QRCodeTexture = this.r.ObjectList[4].GetComponent<UITexture>();
			this.UrlLabel = this.r.ObjectList[2].GetComponent<UILabel>();
			this.r.ObjectList[10].AddComponent<UIEventListener>().onClick = this.OpenFindPanel;
			this.r.ObjectList[10].GetComponent<UILabel>().text = string.Format("[u]{0}[-]", LanguageManager.GetLanguage("1611"));
			this.FindPanel = this.r.ObjectList[11];
			this.FindPanelInit();
		}
		// int.Parse throws if the QR_PIC_NUM config value is not a whole number.
		this.MaxQRPicNum = int.Parse(Config.ConfigManager.Instance.GetGameConfig("QR_PIC_NUM").Config);
	}

	private void Init()
	{
		if (null != this.UrlLabel)
		{
			ShareTool.Instance.CheckShareUrl();
			this.UrlLabel.text = ShareTool.Instance.QRShareUrl;
		}
		this.GetQRPic();
		if (null != ShopUIPanel.instance.curShopList)
		{
			this.todayAward.text = ShopUIPanel.instance.curShopList.DEMoney.ToString();
			this.totalAward.text = ShopUIPanel.instance.curShopList.HEMoney.ToString();
		}
		// The find form is hidden every time the panel opens.
		this.CloaseFindPanel(null);
	}

	private void GetQRPic()
	{
		ShareTool.Instance.GetQRPic(delegate(Texture2D texture)
		{
			// Falls back to picture 1 when no resource exists for the current number.
			Texture2D picture = ResManager.GetResouse<Texture2D>("QR_" + LocalDataManager.QRSharePicNum, null);
			if (picture == null)
			{
				picture = ResManager.GetResouse<Texture2D>("QR_" + 1, null);
			}
			// The 64×64 picture is written into the QR texture at (118, 118), so the picture must
			// hold exactly 64×64 pixels and the texture must be at least 182 px on each side.
			texture.SetPixels(118, 118, 64, 64, picture.GetPixels());
			// Apply uploads the changed pixels so the UITexture shows the overlay.
			texture.Apply();
			this.QRCodeTexture.mainTexture = texture;
		}, true);
	}

	public override void Open()
	{
		base.Open();
		this.Init();
	}

	public void Close(GameObject go)
	{
		SoundManager.instance.PlayEvent(SoundType.Btn, false, 1f);
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
	}

	private void SaveHandler(GameObject go)
	{
		SoundManager.instance.PlayEvent(SoundType.Btn, false, 1f);
		if (!VersionTool.Instance.CheckVersion("2.7.1"))
		{
			VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"));
			return;
		}
		// The path is rebuilt from the base folder on every save. Without this line, repeated
		// saves would keep adding to the previous full path.
		this.destination = "/mnt/sdcard/DCIM/Camera";
		// fileName already starts with "/", so the joined path holds a double slash; file systems
		// treat it as one.
		string fileName = "/QRShare_" + LocalDataManager.ID + "_" + LocalDataManager.QRSharePicNum + ".png";
		if (!Directory.Exists(this.destination))
		{
			Directory.CreateDirectory(this.destination);
		}
		this.destination = this.destination + "/" + fileName;
		this.Path_save = this.destination;
		if (null != ShareTool.Instance.CurrTexture2D)
		{
			File.WriteAllBytes(this.Path_save, ShareTool.Instance.CurrTexture2D.EncodeToPNG());
		}
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		// The activity is passed a path relative to DCIM so that it can register the saved
		// picture.
		activity.Call("UpdataPic", new object[]
		{
			"Camera/" + fileName
		});
		PopMessageUIItem.Show(LanguageManager.GetLanguage("782"), PopMessageUIItem.PopType.Success, false);
	}

	private void CopyHandler(GameObject go)
	{
		SoundManager.instance.PlayEvent(SoundType.Btn, false, 1f);
		if (!VersionTool.Instance.CheckVersion("2.7.1"))
		{
			VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"));
			return;
		}
		string text = this.UrlLabel.text;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("PasteBoard", new object[]
		{
			text
		});
		PopMessageUIItem.Show(LanguageManager.GetLanguage("785"), PopMessageUIItem.PopType.Success, false);
	}

	private void LeftBtnHandler(GameObject go)
	{
		SoundManager.instance.PlayEvent(SoundType.Btn, false, 1f);
		// The number wraps around within 1..MaxQRPicNum. With a maximum of 5, going left from 1
		// gives 5 and going left from 3 gives 2.
		if (LocalDataManager.QRSharePicNum < 2)
		{
			LocalDataManager.QRSharePicNum = this.MaxQRPicNum;
		}
		else
		{
			LocalDataManager.QRSharePicNum--;
		}
		this.GetQRPic();
	}

	private void RightBtnHandler(GameObject go)
	{
		SoundManager.instance.PlayEvent(SoundType.Btn, false, 1f);
		// This check means "at or above the maximum". With a maximum of 5, going right from 5
		// gives 1.
		if (LocalDataManager.QRSharePicNum > this.MaxQRPicNum - 1)
		{
			LocalDataManager.QRSharePicNum = 1;
		}
		else
		{
			LocalDataManager.QRSharePicNum++;
		}
		this.GetQRPic();
	}

	private void FindPanelInit()
	{
		UIReference findRef = this.FindPanel.GetComponent<UIReference>();
		// In the form's own ObjectList, slots 0 and 1 close it, 2 and 3 are the inputs, and 4
		// submits.
		findRef.ObjectList[0].AddComponent<UIEventListener>().onClick = this.CloaseFindPanel;
		findRef.ObjectList[1].AddComponent<UIEventListener>().onClick = this.CloaseFindPanel;
		findRef.ObjectList[4].AddComponent<UIEventListener>().onClick = this.FindBBtBtn;
		this.FindAccount = findRef.ObjectList[2].GetComponent<UIInput>();
		this.FindPhone = findRef.ObjectList[3].GetComponent<UIInput>();
		this.FindPlayTween = this.FindPanel.GetComponent<UIPlayTween>();
	}

	private void OpenFindPanel(GameObject go)
	{
		this.FindPanel.SetActive(true);
		this.FindPlayTween.Play(true);
		// Both inputs are cleared each time the form opens.
		this.FindAccount.value = string.Empty;
		this.FindPhone.value = string.Empty;
	}

	private void CloaseFindPanel(GameObject go)
	{
		this.FindPanel.SetActive(false);
	}

	private void FindBBtBtn(GameObject go)
	{
		// The trimmed text is written back to the inputs, so the user sees exactly what is checked
		// and sent.
		this.FindAccount.value = UICenter.Trim(this.FindAccount.value);
		this.FindPhone.value = UICenter.Trim(this.FindPhone.value);
		// The checks run in order and stop at the first failure: account length 1..14, account
		// format, text check, then a phone number of exactly 11 characters.
		if (this.FindAccount.value.Length > 14 || this.FindAccount.value.Length < 1)
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("294"), PopMessageUIItem.PopType.Success, false);
			return;
		}
		if (!UICenter.CheckAccount(this.FindAccount.value))
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("294"), PopMessageUIItem.PopType.Success, false);
			return;
		}
		if (!UnSafeTextCheck.CheckTextSafe(this.FindAccount.value))
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("246"), PopMessageUIItem.PopType.Success, false);
			return;
		}
		if (this.FindPhone.value.Length != 11)
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success, false);
			return;
		}
		Action<RetErrorMsg> callback = delegate(RetErrorMsg err)
		{
			// Only a non-null reply with RetCode 0 counts as success. Any other reply leaves the
			// form open and shows nothing.
			if (err != null && err.RetCode == 0u)
			{
				PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success, false);
				// The shop list is requested again because the reward labels read their values
				// from it.
				NetworkUpdater.instance.RequestShopItemsInfo(delegate(RetWidgetShop shop, RetErrorMsg e)
				{
					ShopUIPanel.instance.OnRetShopList(shop, e);
					if (null != ShopUIPanel.instance.curShopList)
					{
						this.todayAward.text = ShopUIPanel.instance.curShopList.DEMoney.ToString();
						this.totalAward.text = ShopUIPanel.instance.curShopList.HEMoney.ToString();
					}
				});
				this.CloaseFindPanel(null);
			}
		};
		NetworkUpdater.instance.FindEMoney(callback, this.FindAccount.value, this.FindPhone.value);
	}
}
