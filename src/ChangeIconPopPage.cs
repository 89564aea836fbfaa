/*
 * Lets the player pick a head icon from six built-in slots or from photos they have uploaded, and
 * upload new ones. Awake builds the six slot objects, makes their colliders drag the scroll view,
 * and turns the prefab photo item into the first entry of PhotoList. Open reads the current icon,
 * then Request fetches the photo list, and OnRequest grows or hides PhotoItem clones to match it.
 * Choosing a built-in slot goes through Doom and OnChangeIcon; choosing a photo goes through
 * SetMainIcon. Both update UINetData's cached detail info and refresh the personal info page.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class ChangeIconPopPage : BasePanel
{
    /// <summary>
    /// Sets the number of built-in icon slots and also the number of photo grid columns in
    /// getPosition.
    /// </summary>
    const int MAX_ITEMNUM = 6;
    private ChangeIconUIItem[] changeIcons;
    /// <summary>
    /// Selected built-in slot; -1, or any value outside 0 to 5, highlights none.
    /// </summary>
    private int iconID;
    private UIScrollView ScrollView;

    public GameObject PhotoItem;
    public GameObject AddPhotoItem;

    /// <summary>
    /// Entry 0 is the prefab item itself; OnRequest appends clones when more photos arrive.
    /// </summary>
    public List<PhotoItem> PhotoList = new List<PhotoItem>();


    public RetPhotoList EmptyPhotoList = new RetPhotoList();

    public override void Awake()
    {
        base.Awake();
        ChangeIconButton.SelfPanel = this;
        AddScript();
    }

    public void AddScript()
    {
        UIReference reference = this.GetComponent<UIReference>();
        this.ScrollView = reference.ObjectList[0].GetComponent<UIScrollView>();
        changeIcons = new ChangeIconUIItem[MAX_ITEMNUM];
        for (int i = 0; i < MAX_ITEMNUM; i++)
        {
            changeIcons[i] = new ChangeIconUIItem(reference.ObjectList[0].transform, i);
        }
        BoxCollider[] colliders = reference.ObjectList[0].GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider box in colliders)
        {
            // Every collider under the slot root gets a drag forwarder, so drags that start on an
            // icon move the scroll view.
            box.gameObject.AddComponent<UIDragScrollView>().scrollView = ScrollView;
        }

        PhotoItem = reference.ObjectList[1];
        PhotoItem.SetActive(true);

        AddPhotoItem = reference.ObjectList[2];
        AddPhotoItem.AddComponent<UIEventListener>().onClick += AddPhoto;

        PhotoList.Add(PhotoItem.AddComponent<PhotoItem>());
        PhotoList[0].OnOk += SetMainIcon;

    }

    public override void Open()
    {
        base.Open();
        ScrollView.ResetPosition();

        // A non-empty NewIcon means a photo is the current icon. uint.MaxValue then wraps to -1 in
        // the default unchecked cast, so no built-in slot lights up.
        iconID = (int)(string.IsNullOrEmpty(UINetData.Instance.SelfPlayerDetailInfo.NewIcon) ?
            UINetData.Instance.SelfPlayerDetailInfo.Icon : uint.MaxValue);
        this.Request();
        this.RefreshItem();
    }

    private void RefreshItem()
    {
        for (int i = 0; i < MAX_ITEMNUM; i++)
        {
            this.changeIcons[i].Update(i == iconID ? true : false);
        }
    }

    public void Doom(int _index)
    {
        // Highlights the slot before the server answers; the cached Icon changes only in
        // OnChangeIcon, on success.
        iconID = _index;
        this.RefreshItem();
        NetworkUpdater.instance.HttpReqChangeIcon(OnChangeIcon, iconID);
    }

    private void OnChangeIcon(RetErrorMsg msg)
    {
        // Only ErrorCodeOkay changes state; other codes leave the cached icon as it was, and the
        // highlight set in Doom stays.
        ResultCode code = (ResultCode)msg.RetCode;
        switch (code)
        {
            case ResultCode.ErrorCodeOkay:
                UINetData.Instance.SelfPlayerDetailInfo.Icon = (uint)iconID;
                // Both photo fields are cleared, and RefreshSelect then receives the emptied
                // NewIcon.
                UINetData.Instance.SelfPlayerDetailInfo.PassIcon = string.Empty;
                UINetData.Instance.SelfPlayerDetailInfo.NewIcon = string.Empty;
                PersonalCenterPanel.instance.PerInfoPage.RefreshUI();
                RefreshSelect(UINetData.Instance.SelfPlayerDetailInfo.NewIcon);
                break;
            default:
                break;
        }
    }

    public void AddPhoto(GameObject go)
    {
        // Showing the picker and starting the upload are both queued onto the main thread. The
        // photo list is requested again once the upload callback runs.
        Loom.QueueOnMainThread(() =>
        {
            SelectAddPhotoPanel.Show(tex =>
            {
                Loom.QueueOnMainThread(() =>
                {
                    DXUpload.Upload(tex, (text) =>
                    {
                        Request();
                    });
                });
            });
        });


    }

    public void Request()
    {
        // Renders the locally built empty list first, then asks the server; the reply runs
        // OnRequest again.
        OnRequest(EmptyPhotoList, null);
        NetworkUpdater.instance.RetPhotoList(OnRequest, LocalDataManager.ID);
    }

    public void OnRequest(RetPhotoList list, RetErrorMsg msg)
    {
        ScrollView.ResetPosition();
        // A null list only resets the scroll position.
        if (list == null)
        {
            return;
        }

        // The add button takes the grid cell after the last photo and is hidden once there are 10
        // or more photos.
        AddPhotoItem.SetActive(list.Data.Count < 10);
        AddPhotoItem.transform.localPosition = getPosition(list.Data.Count);

        int i = 0;
        for (i = 0; i < list.Data.Count; i++)
        {
            if (i >= PhotoList.Count)
            {
                // Clones the prefab item, which already carries the PhotoItem component added in
                // AddScript, and subscribes the new entry's OnOk.
                var go = Instantiate(PhotoItem) as GameObject;
                go.transform.parent = ScrollView.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = getPosition(i);

                PhotoList.Add(go.GetComponent<PhotoItem>());
                PhotoList[i].OnOk += SetMainIcon;
            }
            PhotoList[i].SetInfo(list.Data[i]);
            PhotoList[i].gameObject.SetActive(true);
        }
        // Entries beyond the new count are kept but hidden, for reuse.
        for (; i < PhotoList.Count; i++)
            PhotoList[i].gameObject.SetActive(false);

        RefreshSelect(UINetData.Instance.SelfPlayerDetailInfo.NewIcon);
    }

    Vector3 getPosition(int i)
    {
        // Six columns 141.875 units apart from x -355, with rows going down from y -98. Index 7
        // lands at column 1, row 1, which is (-213.125, -239.875).
        int x = i % MAX_ITEMNUM;
        int y = i / MAX_ITEMNUM;
        return new Vector3(-355 + x * 141.875f, -98 - y * 141.875f, 0f);
    }

    public void SetMainIcon(RetPhotoList.PhotoInfo info)
    {
        Debuger.Log("SetMainIcon:" + info.UploadUrl);
        // Sends icon 0 plus the photo id. On RetCode 0, -1 clears the built-in highlight, the
        // photo thumbnail becomes NewIcon, and that photo is selected by its id.
        NetworkUpdater.instance.HttpReqChangeIcon((err) =>
        {
            if (err.RetCode == 0)
            {
                //直接显示选中图片
                iconID = -1;
                UINetData.Instance.SelfPlayerDetailInfo.NewIcon = info.Thumb198;
                PersonalCenterPanel.instance.PerInfoPage.RefreshUI();
                RefreshSelect(info.Id);
                RefreshItem();
            }
        }, 0, info.Id);
    }

    public void RefreshSelect(string photoid)
    {
        foreach (PhotoItem photo in PhotoList)
        {
            photo.SetSelect(photoid);
        }
    }

}
