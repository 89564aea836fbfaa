/*
 * One selectable thumbnail in a photo list. Awake binds the widgets and sends clicks on the
 * unselected object to OnOk with curInfo. SetInfo downloads the thumbnail and shows the review
 * state, and SetSelect switches between the selected and unselected objects.
 */
using UnityEngine;

public class PhotoItem : MonoBehaviour
{

	public usercmd.RetPhotoList.PhotoInfo curInfo;

	public UITexture Icon;
	public GameObject SeletGO;
	public GameObject NoSeletGO;
    public GameObject Checking;
    public GameObject CheckFail;
    public System.Action<usercmd.RetPhotoList.PhotoInfo> OnOk;


	public void Awake ()
	{
		UIReference r = GetComponent<UIReference> ();
		if (r != null) 
		{
			Icon = r.ObjectList [0].GetComponent<UITexture> ();
			NoSeletGO = r.ObjectList [1];
			SeletGO	= r.ObjectList [2];
			NoSeletGO.AddComponent<UIEventListener> ().onClick += OnClick;
			Checking = r.ObjectList [3];
			CheckFail = r.ObjectList [4];
		}

	}

	public void SetInfo (usercmd.RetPhotoList.PhotoInfo info)
	{

		DXLoad.instance.DownLoadTexture(info.Thumb198, (tex)=>
		                                {
			Icon.mainTexture = tex;
				
		});
        // State 0 shows Checking and state 2 shows CheckFail. Any other state hides both.
        Checking.SetActive(info.State == 0u);
        CheckFail.SetActive(info.State == 2u);
        curInfo = info;
	}

	public bool SetSelect(string photoid)
	{
		// Inactive items, or items with no info yet, report false and are left unchanged.
		if(this.gameObject.activeInHierarchy && curInfo != null){
			// Selected when photoid is non-empty and equals Id, or when it equals Thumb198.
			SeletGO.SetActive (!string.IsNullOrEmpty (photoid)&& curInfo.Id.Equals (photoid) || curInfo.Thumb198.Equals(photoid));
			// Reading activeInHierarchy is meaningful here because the check above ensures the
			// item itself is active.
			NoSeletGO.SetActive (!SeletGO.activeInHierarchy);
			return SeletGO.activeInHierarchy;
		}
		return false;
	}

	public void OnClick (GameObject go)
	{
        if (OnOk != null)
        {
			OnOk (curInfo);
        }
	}

	public void OnDisable ()
	{
	}



}
