/*
 * Shows a popup where the local player records a short voice clip, plays it back and uploads it.
 * Show creates one instance on demand from a resource, and Awake wires the buttons from
 * UIReference slots and starts in record mode. isRecordModel separates the record phase from the
 * playback-and-upload phase, and RecordComplete, called from outside, moves from one phase to the
 * other. Update moves the progress bar from currTime while recording or playing. The microphone is
 * closed while the popup is open and restarted when it closes.
 */
using UnityEngine;

public class RecordPopUIPanel : BasePanel
{
    private static RecordPopUIPanel instance;
    public static RecordPopUIPanel Instant { get { return instance; } }

    private UISprite RecordProcess;
    private UISprite RecordProcessSign;
    private UILabel RecordTimeLabel;

    private GameObject RecordBtn;
    private GameObject PlayBtn;
    private GameObject UploadRecordBtn;

    /// <summary>
    /// totalTime caps recording at 10 seconds. recordTime is replaced by the measured length in
    /// RecordComplete and then caps playback.
    /// </summary>
    float totalTime = 10;
    float recordTime = 10;

    float currTime = 0;

    bool isRecording = false;
    /// <summary>
    /// True in the record phase; playback and upload are refused until RecordComplete clears it.
    /// </summary>
    bool isRecordModel = false;
    bool isPlaying = false;
    string audioUrl = string.Empty;

    static void Init()
    {
        // Close destroys the object, and a destroyed Unity object compares equal to null, so the
        // next Show builds a fresh popup.
        if (instance == null)
        {
            GameObject obj = ResManager.GetGameObj("RecordPopUIPanel");
            obj.transform.parent = UICenter.instance.Root;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            instance = obj.AddComponent<RecordPopUIPanel>();

			LanguageManager.FilterUILable(obj.transform);

        }
    }
    public static void Show()
    {
        Init();
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();
        // Reference slots 0 to 4, 6 and 7 are read by index, so the prefab's list order must match
        // them.
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            RecordProcess = reference.ObjectList[0].GetComponent<UISprite>();
            RecordProcessSign = reference.ObjectList[1].GetComponent<UISprite>();
            RecordTimeLabel = reference.ObjectList[2].GetComponent<UILabel>();

            RecordBtn = reference.ObjectList[3];
            RecordBtn.AddComponent<UIEventListener>().onClick = StartRecordHandler;

            PlayBtn = reference.ObjectList[4];
            PlayBtn.AddComponent<UIEventListener>().onClick = PlayHandler;

            UploadRecordBtn = reference.ObjectList[6];
            UploadRecordBtn.AddComponent<UIEventListener>().onClick = UploadRecordHandler;

            GameObject closeBtn = reference.ObjectList[7];
            closeBtn.AddComponent<UIEventListener>().onClick = CloseClick;

            OpenRecordState();

            // The clip path is built from the local player's ID and is shared by recording and
            // playback.
            audioUrl = DXLoad.AudioPath + "/" + DXLoad.instance.GetAudioName(LocalDataManager.ID);

            MicPhoneCenter.instance.CloseMic();
        }
    }

    private void OpenRecordState()
    {
        currTime = 0;
        RefreshProcess(totalTime);

        RecordBtn.SetActive(true);

        PlayBtn.SetActive(false);

        SetButtonImg(RecordBtn, "luyin_1", LanguageManager.GetLanguage("1799"));

        SetButtonImg(UploadRecordBtn, "bgyuan_hui", LanguageManager.GetLanguage("1803"));
        isRecordModel = true;
    }

    private void CloseRecordState()
    {
        SetButtonImg(UploadRecordBtn, "bg_yuanlv", LanguageManager.GetLanguage("1803"));
        SetButtonImg(RecordBtn, "luyin_1g", string.Empty);
        SetButtonImg(PlayBtn, true, LanguageManager.GetLanguage("1801"));
        isRecordModel = false;
    }

    private void RefreshProcess(float _totalTime)
    {
        // The bar width reaches 516 at full time, so 5 of 10 seconds gives 258; the label is given
        // currTime in hundredths.
        RecordTimeLabel.text = QQMath.GetSoundTime((int)(currTime * 100)).ToString();
        RecordProcess.width = (int)(currTime / _totalTime * 516);
    }

    public override void Update()
    {
        base.Update();

        // Time is held at its limit. While playing, reaching recordTime also ends the playing
        // state, but recording continues until it is stopped or completed.
        if (isRecording)
        {
            if (currTime < totalTime)
            {
                currTime += Time.deltaTime;
            }
            else
            {
                currTime = totalTime;
            }
            RefreshProcess(totalTime);
        }

        if (isPlaying)
        {
            if (currTime < recordTime)
            {
                currTime += Time.deltaTime;
            }
            else
            {
                currTime = recordTime;
                isPlaying = false;
            }
            RefreshProcess(recordTime);
        }
    }



    public void RecordComplete(string audioPath, int time)
    {
        // The measured seconds become the playback limit and the length sent on upload.
        recordTime = currTime;

        isRecording = false;

        CloseRecordState();
    }

    private void StartRecordHandler(GameObject go)
    {
        // Recording and playback both need the version check to pass; otherwise a version box
        // opens.
        if (!VersionTool.Instance.CheckVersion("3.0.5"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"));
            return;
        }

        // Outside the record phase clicks do nothing. The first click starts a 10-second
        // recording, changes the button, and shows the play button with its fade reversed. The
        // second click stops the recording, and RecordComplete then switches the phase.
        if (!isRecordModel)
        {
            return;
        }

        if (!isRecording)
        {
            isRecording = true;
            currTime = 0;

            NetworkUpdater.instance.StartRecording(audioUrl, 10);

            SetButtonImg(RecordBtn, "luyin_2", LanguageManager.GetLanguage("1800"));
            SetButtonImg(PlayBtn, false);
            PlayBtn.SetActive(true);

        }
        else
        {
            isRecording = false;

            NetworkUpdater.instance.StopRecording();
           
        }
    }

    private void PlayHandler(GameObject go)
    {
        if (!VersionTool.Instance.CheckVersion("3.0.5"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"));
            return;
        }

        // Playback starts only after a recording and only when not already playing; Update ends it
        // at recordTime.
        if (!isRecordModel && !isPlaying)
        {
            isPlaying = true;
            currTime = 0;

            NetworkUpdater.instance.PlayVoice(audioUrl);
        }
    }

    private void UploadRecordHandler(GameObject go)
    {
        // Upload needs a finished recording. Playback is stopped, the clip is loaded by name and
        // its bytes are sent with recordTime cut to whole seconds (7.8 becomes 7). When the upload
        // finishes, the popup resets, closes and opens the local player's home page.
        if (!isRecording && !isRecordModel)
        {
            if (isPlaying)
            {
                isPlaying = false;
                NetworkUpdater.instance.StopVoice();
            }
            DXLoad.instance.DownLoadAudio(DXLoad.instance.GetAudioName(LocalDataManager.ID), (audioPath, byts) =>
            {

                DXUpload.Upload(byts, (int)recordTime, str =>
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1822"), PopMessageUIItem.PopType.Success, false);
                    OpenRecordState();
                    Close();
                    PersonalHomePage.Instance.GotoHostLovePage(LocalDataManager.ID);
                });
            });
        }
    }

    private void SetButtonImg(GameObject btn, string img, string label = "")
    {
        if (btn != null)
        {
            btn.transform.Find("bg").GetComponent<UISprite>().spriteName = img;

            btn.transform.Find("label").GetComponent<UILabel>().text = label;
        }
    }

    private void SetButtonImg(GameObject btn, bool show, string label = "")
    {
        if (btn != null)
        {
            if (show)
            {
                btn.transform.Find("bg").GetComponent<TweenAlpha>().PlayForward();
            }
            else
            {
                btn.transform.Find("bg").GetComponent<TweenAlpha>().PlayReverse();
            }
            btn.transform.Find("label").GetComponent<UILabel>().text = label;
        }
    }

    private void CloseClick(GameObject go)
    {
        // Closing is refused with a message while recording; a playing clip is stopped first.
        if (isRecording)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1823"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        if (isPlaying)
        {
            isPlaying = false;
            NetworkUpdater.instance.StopVoice();
        }
        Close();
    }

    public override void Close()
    {
        // Reopens the microphone that Awake closed, then destroys the popup.
        MicPhoneCenter.instance.StartMic();
        Destroy(gameObject);
    }
}
