/*
 * Shows a player's photo album: a large main photo, a column of thumbnail rows, like and view
 * counters, and add and delete buttons for the owner. Request first clears the view by passing an
 * empty list to OnRequest, then asks the server, whose reply goes through OnRequest again to lay
 * out or reuse the PhotoItem rows and select the first photo. SetMainIcon records the chosen photo
 * in MainInfo and loads its thumbnail and then its full image; like, view and delete all act on
 * MainInfo. Each photo's State picks which counters and review markers are visible.
 */
using UnityEngine;
using System.Collections.Generic;




public class PhotoHomePage : BasePanel
{
    public ulong playerid = 0;
    float lastRequestTime = 0;

    public UITexture MainPhoto = null;

    /// <summary>
    /// The photo currently in the main view; callbacks compare against it to drop stale results.
    /// </summary>
    usercmd.RetPhotoList.PhotoInfo MainInfo = null;
    public UIScrollView RightScrollView = null;

    public GameObject PhotoItem = null;
    public GameObject AddPhotoItem = null;
    public GameObject DeletGO = null;

    public GameObject LikeRootGO = null;

    public List<PhotoItem> PhotoList = new List<PhotoItem>();
    /// <summary>
    /// Passed to OnRequest by Request to blank the rows before the server reply arrives.
    /// </summary>
    public usercmd.RetPhotoList EmptyPhotoList = new usercmd.RetPhotoList();

    public UILabel curPagelable = null;
    public UILabel MaxPagelable = null;
    public UISprite LikeSprite = null;
    public UILabel LikeNum = null;
    public UILabel LookNum = null;
    public UISprite LookSprite = null;
    public UILabel TitleLable = null;
    public UIPlayTween ZanPlay = null;

    public GameObject CheckFailGO = null;
    public GameObject CheckingGO = null;
    public GameObject NullGO = null;


    /// <summary>
    /// Tells OnRequest whether a list came from the server (true) or is the local empty reset
    /// (false); only server lists touch the waiting indicator and the empty marker.
    /// </summary>
    bool netRequest = true;



    public override void Awake()
    {
        base.Awake();
        // The fields are filled from fixed indices 0 to 15 of the ObjectList, so that list's order
        // in the scene must match these indices.
        UIReference uiRef = GetComponent<UIReference>();
        if (uiRef != null)
        {
            TitleLable = transform.FindChild("Label").GetComponent<UILabel>();

            MainPhoto = uiRef.ObjectList[0].GetComponent<UITexture>();

            RightScrollView = uiRef.ObjectList[1].GetComponent<UIScrollView>();
            PhotoItem = uiRef.ObjectList[2];
            PhotoItem.SetActive(true);

            AddPhotoItem = uiRef.ObjectList[3];
            AddPhotoItem.AddComponent<UIEventListener>().onClick += AddPhoto;
            AddPhotoItem.SetActive(true);

            // The template row is itself the first entry of PhotoList. Because PhotoItem is added
            // to it here, the clones made later already carry that component for GetComponent.
            PhotoList.Add(this.PhotoItem.AddComponent<PhotoItem>());
            PhotoList[0].OnOk += SetMainIcon;

            DeletGO = uiRef.ObjectList[4];
            // Uses = rather than +=, so it replaces any click handler already on the listener.
            DeletGO.AddComponent<UIEventListener>().onClick = DeletePhoto;

            LikeRootGO = uiRef.ObjectList[5];
            curPagelable = uiRef.ObjectList[6].GetComponent<UILabel>();
            MaxPagelable = uiRef.ObjectList[7].GetComponent<UILabel>();

            LikeNum = uiRef.ObjectList[8].GetComponent<UILabel>();
            LookNum = uiRef.ObjectList[9].GetComponent<UILabel>();

            LikeSprite = uiRef.ObjectList[10].GetComponent<UISprite>();
            LikeSprite.transform.parent.gameObject.AddComponent<UIEventListener>().onClick += LikeClick;
            LookSprite = uiRef.ObjectList[11].GetComponent<UISprite>();

            ZanPlay = uiRef.ObjectList[12].GetComponent<UIPlayTween>();
            ZanPlay.resetOnPlay = true;

            CheckFailGO = uiRef.ObjectList[13];
            CheckingGO = uiRef.ObjectList[14];
            NullGO = uiRef.ObjectList[15];
        }
    }

    /// <summary>
    /// Returns at once if the page is already active, so a caller that wants to reload must
    /// deactivate it first, as OnCloseAll does.
    /// </summary>
    public void OnShow()
    {
        if (gameObject.activeInHierarchy)
        {
            return;
        }
        gameObject.SetActive(true);
        NullGO.SetActive(false);
        Request();
        PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.PhotoHomePage;
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void Request()
    {

        // The panel is made transparent while loading; OnRequest plays PlayTween when the list is
        // applied.
        if (curUIPanel != null)
        {
            curUIPanel.alpha = 0;
        }
        netRequest = false;
        OnRequest(EmptyPhotoList, null);

        DeletGO.SetActive(false);

        // The title text key depends on whether the album belongs to the local player.
        TitleLable.text = LanguageManager.GetLanguage(playerid == LocalDataManager.ID ? "1773" : "1820");

        netRequest = true;
        NetworkUpdater.instance.RetPhotoList(OnRequest, playerid);

        lastRequestTime = Time.time;
    }

    public void OnRequest(usercmd.RetPhotoList list, usercmd.RetErrorMsg msg)
    {
        if (list == null)
            return;
        if(NullGO == null)
        {
            return;
        }
        // A server list with photos shows the waiting indicator, which SetMainIcon hides once the
        // full image loads. An empty server list shows NullGO instead.
        if (netRequest)
        {
            UICenter.instance.ClearWaiting();
            if (list.Data.Count > 0)
            {
                UICenter.instance.ShowHideWaiting(true);
            }
            NullGO.SetActive(list.Data.Count <= 0);
        }
        

        MaxPagelable.text = list.Data.Count + "";
               
        Debuger.Log("照片数量:" + list.Data.Count);

        // Delete is offered only to the owner and only when there is a photo to delete.
        DeletGO.SetActive(LocalDataManager.ID == playerid && list.Data.Count > 0);

        // Rows sit at y = 176 − 136·i, so the add item goes in the slot after the last row: with 3
        // photos the last row is at −96 and the add item at −232. For another player's album it is
        // shifted 170 to the right.
        AddPhotoItem.transform.localPosition = Vector3.up * (176 - 136 * list.Data.Count);
        if (LocalDataManager.ID != playerid)
        {
            AddPhotoItem.transform.localPosition += Vector3.right * 170;
        }
        AddPhotoItem.SetActive(false);
        AddPhotoItem.SetActive(true);
        int i = 0;

        for (i = 0; i < list.Data.Count; i++)
        {

            // Rows are a reusable pool: clones are made only when the list is longer than the
            // pool, and the pool never shrinks. The loop below hides the rows left over.
            if (i >= PhotoList.Count)
            {
                GameObject item = Instantiate(this.PhotoItem) as GameObject;
                item.transform.parent = RightScrollView.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.up * (176 - 136 * i);
                PhotoList.Add(item.GetComponent<PhotoItem>());
                PhotoList[i].OnOk += SetMainIcon;
            }

            PhotoList[i].SetInfo(list.Data[i]);
            PhotoList[i].gameObject.SetActive(true);

        }

        for (; i < PhotoList.Count; i++)
        {
            PhotoList[i].gameObject.SetActive(false);
        }



        // The first photo becomes the main one; null clears the main view and hides the waiting
        // indicator.
        if (list.Data.Count > 0)
        {
            SetMainIcon( list.Data[0]);
        }
        else
        {
            SetMainIcon( null);
        }

       
        if (PlayTween != null)
        {
            PlayTween.Play(true);
        }


    }

    public void DoRefresh()
    {
    }

    public void AddPhoto(GameObject go)
    {
        
        // The chosen texture is uploaded on the main thread, and the list is requested again once
        // the upload reports back, whatever text it returns.
        SelectAddPhotoPanel.Show((Texture2D tex) => {
            Loom.QueueOnMainThread(()=> {
                    DXUpload.Upload(tex, (string text) =>
                    {
                        Request();
                    });
            });
        });
    }

    public void DeletePhoto(GameObject go)
    {
        // Asks for confirmation, then deletes the photo in MainInfo; a nonzero RetCode leaves the
        // view as it is.
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1798"), delegate
            {
                if (MainInfo != null)
                {
                    NetworkUpdater.instance.DelPhoto(delegate(usercmd.RetErrorMsg err)
                    {
                        if (err.RetCode == 0)
                        {
                            Request();
                            PopMessageUIItem.Show(LanguageManager.GetLanguage(1829), PopMessageUIItem.PopType.Success, false);
                        }
                    }, MainInfo.Id);
                }
            });
    }

    public void SetMainIcon(usercmd.RetPhotoList.PhotoInfo info)
    {
        // Without a photo the main texture and the like area are hidden.
        MainPhoto.enabled = info != null;
        LikeRootGO.SetActive(MainPhoto.enabled);
        if (info != null)
        {
            Debuger.Log("SetMainIcon:" + info.UploadUrl);
            
                       
            curPagelable.text = RefreshSelect(info.Id) + "";
            
            RefreshLike(info);
            MainInfo = info;
          



            // Records a view of the new main photo; LookClick itself skips the owner's photos and
            // ones already viewed.
            LookClick(null);

            // A download that ends after another photo was chosen is not shown.
            DXLoad.instance.DownLoadTexture(info.Thumb198, delegate(Texture2D tex)
            {
                if (MainInfo != info) return;
                MainPhoto.mainTexture = tex;
                curPagelable.text = RefreshSelect(info.Id) + "";
                DXLoad.instance.DownLoadTexture(info.UploadUrl, delegate(Texture2D tex2)
                {
                    if (MainInfo != info) return;
                    MainPhoto.mainTexture = tex2;
                    curPagelable.text = RefreshSelect(info.Id) + "";
                    Resources.UnloadUnusedAssets();
                    UICenter.instance.ShowHideWaiting(false);
                });
            });
        }
        else
        {
            UICenter.instance.ShowHideWaiting(false);
        }
    }

    /// <summary>
    /// Asks every pooled row, hidden ones included, whether it holds photoid, and returns the
    /// 1-based position of the last row that answers true. Choosing the second row gives 2; no
    /// match gives 0.
    /// </summary>
    public int RefreshSelect(string photoid)
    {
        int j = 0;
        int curPage = 0;
        foreach (PhotoItem item in PhotoList)
        {
            j++;
            if (item.SetSelect(photoid))
            {
                curPage = j;
            }
        }
        return curPage;
    }

    /// <summary>
    /// State 1 shows the like and view counters. Counts of 1000 or more are shown in thousands with
    /// two decimals: 1234 becomes "1.23K", while 999 stays "999". State 2 shows the failed-review
    /// marker, and State 0 shows the in-review marker.
    /// </summary>
    void RefreshLike(usercmd.RetPhotoList.PhotoInfo info)
    {
        if (info != null)
        {
            LikeNum.gameObject.SetActive(info.State == 1);
            LookNum.gameObject.SetActive(info.State == 1);
            LikeSprite.transform.parent.gameObject.SetActive(info.State == 1);
            LookSprite.transform.parent.gameObject.SetActive(info.State == 1);

            if (info.State == 1)
            {
                LikeNum.text = info.LaudNum < 1000 ? info.LaudNum.ToString() : string.Format("{0}K", ((float)info.LaudNum / 1000).ToString("F2"));
                LookNum.text = info.ShowNum < 1000 ? info.ShowNum.ToString() : string.Format("{0}K", ((float)info.ShowNum / 1000).ToString("F2"));

                LikeSprite.enabled = info.IsPraise;
                LookSprite.enabled = false;
            }
            CheckFailGO.SetActive(info.State == 2);
            CheckingGO.SetActive(info.State == 0);
        }
    }

    /// <summary>
    /// Likes or unlikes the main photo depending on IsPraise. The count is changed only after the
    /// server returns RetCode 0. The captured info is updated, while the redraw uses whatever photo
    /// is main at that moment.
    /// </summary>
    public void LikeClick(GameObject go)
    {
        if (MainInfo == null)
        {
            return;
        }
        // The liked photo is kept, since another may be chosen before the server answers.
        usercmd.RetPhotoList.PhotoInfo info = MainInfo;
        if (MainInfo.IsPraise)
        {
            NetworkUpdater.instance.DelPraisePhoto(delegate(usercmd.RetErrorMsg err)
            {
                if (err.RetCode == 0)
                {
                    info.IsPraise = false;
                    info.LaudNum--;
                    RefreshLike(MainInfo);
                }
            }, MainInfo.Id);
        }
        else
        {
            NetworkUpdater.instance.PraisePhoto(delegate(usercmd.RetErrorMsg err)
            {
                if (err.RetCode == 0)
                {
                    info.IsPraise = true;
                    info.LaudNum++;
                    RefreshLike(MainInfo);
                    ZanPlay.Play(true);
                }
            }, MainInfo.Id);
        }
        

    }

    /// <summary>
    /// Records one view of another player's photo. The owner's photos and photos already flagged
    /// IsShow send no request. On success the photo is flagged, so ShowNum grows only once per
    /// photo while this list is loaded.
    /// </summary>
    public void LookClick(GameObject go)
    {
        if (MainInfo == null)
        {
            return;
        }
        if (LocalDataManager.ID == playerid)
        {
            return;
        }
        if (MainInfo.IsShow)
        {
            return;
        }

        usercmd.RetPhotoList.PhotoInfo info = MainInfo;
        NetworkUpdater.instance.ShowPhoto(delegate(usercmd.RetErrorMsg err)
        {
            if (err.RetCode == 0)
            {
                info.IsShow = true;
                info.ShowNum++;
                RefreshLike(MainInfo);
            }
        }, MainInfo.Id);
        

    }
}
