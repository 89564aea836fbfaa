/*
 * Gets images and voice clips for the UI from three sources: the Android photo picker or camera,
 * files under the app's Photo and Audio folders, and downloads from NetworkUpdater.DownloadURL.
 * Awake publishes the instance and creates both folders, and Start resolves the Android activity
 * that the picker calls go through. A picked photo comes back by name through SelectPhotoOK, which
 * loads it with the callback stored by the last SelectPhoto or TakePhoto. DownLoadTexture tries a
 * small in-memory cache, then built-in icons, then local files, then the network. Disk work runs
 * on Loom background threads, while textures and callbacks stay on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;

public class DXLoad : MonoBehaviour
{
    public static DXLoad instance { get; private set; }
    public Texture2D curTexture;
    public static string PhotoPath = Application.persistentDataPath + "/Photo";
    public static string AudioPath = Application.persistentDataPath + "/Audio";
    /// <summary>
    /// Keyed by the requested name; CacheTexture decides what is stored.
    /// </summary>
    public Dictionary<string, Texture2D> CacheDic = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Holds CacheDic's keys in insertion order so that the oldest one is evicted first.
    /// </summary>
    public Queue<string> CacheQueue = new Queue<string>();

    AndroidJavaObject mMainActivity;
    /// <summary>
    /// Only one callback is held, so a second pick request made before the first returns replaces
    /// the earlier callback.
    /// </summary>
    Action<Texture2D> OnSelectOk;
    private void Awake()
    {
        instance = this;
        if (!Directory.Exists(PhotoPath))
        {
            Directory.CreateDirectory(PhotoPath);
        }
        if (!Directory.Exists(AudioPath))
        {
            Directory.CreateDirectory(AudioPath);
        }
    }
    private void Start()
	{
        Init();
	}
	public void Init()
	{
        // In the editor no activity is fetched, so mMainActivity stays null and the picker methods
        // must take their editor branch.
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mMainActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	/// <summary>
	/// 选择相片
	/// </summary>
	/// <param name="OnOk"></param>
	public void SelectPhoto(Action<Texture2D> OnOk)
	{
        OnSelectOk = OnOk;
        // In the editor the callback gets curTexture, the last texture loaded, at once; if none
        // has been loaded yet, it is not called.
        if (Application.isEditor)
        {
            if (curTexture != null)
            {
                OnOk(curTexture);
            }
        }
        else
        {
            // The Java call gets a mode string, the two 800 values, the Photo folder and 100;
            // SelectPhotoOK later loads the name it receives from that folder.
            mMainActivity.Call("TakePhoto", "selectphoto", 800, 800, PhotoPath, 100);
        }
        // The lost-connection check stays off until SelectPhotoOK turns it back on, and that holds
        // in the editor too.
        NetworkUpdater.ShowLostCheck = false;
	}
	/// <summary>
	/// 获取相机相片
	/// </summary>
	/// <param name="OnOk"></param>
	public void TakePhoto(Action<Texture2D> OnOk)
	{
        OnSelectOk = OnOk;
        if (Application.isEditor)
        {
            if (curTexture != null)
            {
                OnOk(curTexture);
            }
        }
        else
        {
            mMainActivity.Call("TakePhoto", "takePhoto", 800, 800, PhotoPath, 100);
        }
        NetworkUpdater.ShowLostCheck = false;
	}
	
	/// <summary>
	/// 选择相片成功
	/// </summary>
	/// <param name="Name"></param>
    public void SelectPhotoOK(string Name)
    {
        Debuger.Log("SelectPhotoOK:" + Name);
        // An empty name skips loading and the callback, but the check is still re-enabled and its
        // timer reset.
        if (!string.IsNullOrEmpty(Name))
        {
            loadLocalTexture(Name, OnSelectOk);
        }
        NetworkUpdater.ShowLostCheck = true;
        NetworkUpdater.cutTime = System.DateTime.Now;
    }

    /// <summary>
    /// 加载本地图片
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="onOk"></param>
    void loadLocalTexture(string Name, Action<Texture2D> onOk)
    {
        // The file is read on a worker thread, and the texture is built on the main thread,
        // because Unity's texture API must run there.
        Loom.RunAsync(() =>
        {
            byte[] datas = ReadFile(PhotoPath + "/" + Name);
            Loom.QueueOnMainThread(() =>
            {
                // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded
                // image.
                curTexture = new Texture2D(2, 2);
                curTexture.LoadImage(datas);
                curTexture.Apply(false);
                if (onOk != null && curTexture != null)
                {
                    onOk(curTexture);
                }
                // Caching runs after the callback, so a callback that throws also skips the cache.
                CacheTexture(Name, curTexture);
            });
        });
    }
	/// <summary>
	/// Unity also calls this when the component is reset in the editor; loadLocalAudio calls it
	/// after a failed read.
	/// </summary>
	void Reset()
	{
		curTexture = null;
	}
	/// <summary>
	/// 下载图片
	/// </summary>
	/// <param name="nameurl"></param>
	/// <param name="onOK"></param>
	/// <returns></returns>
    IEnumerator downLoadTexture(string nameurl, Action<Texture2D> onOK)
    {
        // path is only used for the disk copy below, while the request uses nameurl directly.
        string path = PhotoPath + "/" + nameurl;
        yield return new WaitForEndOfFrame();
        WWW www = new WWW(NetworkUpdater.DownloadURL + "/" + nameurl);
        yield return www;
        // The caller and the cache get the texture even when the name fails the folder check; only
        // the disk copy is skipped. Each read of www.texture makes a new texture, so it is read once.
        Texture2D texture = www.error == null ? www.texture : null;
        if (texture != null)
        {
            onOK(texture);
            CacheTexture(nameurl, texture);
            // The bytes are taken here on the main thread, so the worker thread below never
            // touches the WWW object.
            byte[] data = www.bytes;
            if (!IsInsideFolder(PhotoPath, path))
            {
                Debuger.Log("invalid photo name: " + nameurl);
                yield break;
            }
            Loom.RunAsync(() =>
            {
                // Cutting the path at its last slash gives its folder, so a name like "a/b.png"
                // creates Photo/a first. FileMode.Create overwrites any existing file.
                string dirpath = path.Remove(path.LastIndexOf('/'));
                if (!Directory.Exists(dirpath))
                {
                    Directory.CreateDirectory(dirpath);
                }
                FileStream loadFileToStream = new FileStream(path, FileMode.Create);
                loadFileToStream.Write(data, 0, data.Length);
                loadFileToStream.Flush();
                loadFileToStream.Close();
            });
        }
        // A failed request calls no callback; it only logs the error.
        if (www.error != null)
        {
            Debuger.Log(www.error);
        }
    }

    /// <summary>
    ///  加载本地语音
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="onOk"></param>
    /// <returns></returns>
    IEnumerator loadLocalAudio(string Name, Action<string, byte[]> onOk)
    {
        Debuger.Log("本地加载Audio");
        yield return new WaitForEndOfFrame();
        // Reads the local file through WWW with a file URL, so it loads asynchronously like a
        // download.
        WWW w = new WWW("file:///" + AudioPath + "/" + Name);
        yield return w;
        if (w.error != null)
        {
            // A failed read clears curTexture and never calls onOk.
            Reset();
            Debug.LogWarning("error:" + w.error);
            yield break;
        }
        // An exception thrown by onOk is caught and logged instead of ending the coroutine with an
        // error.
        try
        {
            if (onOk != null && w.bytes != null)
            {
                onOk(AudioPath + "/" + Name, w.bytes);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("error:" + e.Message);
        }
    }
    /// <summary>
    /// 下载语音
    /// </summary>
    /// <param name="nameurl"></param>
    /// <param name="onOK"></param>
    /// <returns></returns>
    IEnumerator downLoadAudio(string nameurl, Action<string, byte[]> onOK)
    {
        string path = AudioPath + "/" + nameurl;
        // The name is checked before any disk or network access. A name that resolves outside
        // AudioPath, such as "../x.amr", gets no callback at all.
        if (!IsInsideFolder(AudioPath, path))
        {
            Debuger.Log("invalid audio name: " + nameurl);
            yield break;
        }
        // A file already on disk is read locally instead of downloaded again.
        if (File.Exists(path))
        {
            StartCoroutine(loadLocalAudio(nameurl, onOK));
        }
        else
        {
            Debuger.Log("网络加载Audio");
            yield return new WaitForEndOfFrame();
            WWW www = new WWW(NetworkUpdater.DownloadURL + "/" + nameurl);
            yield return www;
            if (www.error == null && www.bytes != null)
            {
                byte[] data = www.bytes;
                Loom.RunAsync(() =>
                {
                    string dirpath = path.Remove(path.LastIndexOf('/'));
                    if (!Directory.Exists(dirpath))
                    {
                        Directory.CreateDirectory(dirpath);
                    }
                    FileStream loadFileToStream = new FileStream(path, FileMode.Create);
                    loadFileToStream.Write(data, 0, data.Length);
                    loadFileToStream.Flush();
                    loadFileToStream.Close();
                    // The callback is queued only after the file is written and closed, so the
                    // path it receives already holds the data.
                    Loom.QueueOnMainThread(() =>
                    {
                        onOK(path, data);
                    });
                });
            }
            if (www.error != null)
            {
                Debuger.Log(www.error);
            }
        }

    }

    /// <summary>
    /// 下载图片
    /// </summary>
    /// <param name="nameurl"></param>
    /// <param name="onOK"></param>
    public void DownLoadTexture(string nameurl, Action<Texture2D> onOK)
    {
        // A cache hit calls back before this method returns; every other branch may call back
        // later.
        if (GetCacheTexture(nameurl) != null)
        {
            onOK(GetCacheTexture(nameurl));
            return;
        }
        int iconIndex;
        // A purely numeric name selects a built-in icon clamped to 0..5: "9" loads Icon_5 and "-3"
        // loads Icon_0. These icons are not cached.
        if (int.TryParse(nameurl, out iconIndex))
        {
            iconIndex = Mathf.Clamp(iconIndex, 0, 5);
            Texture2D tex = ResManager.GetResouse<Texture2D>("Icon_" + iconIndex);
            onOK(tex);
        }
        else
        {
            string path = PhotoPath + "/" + nameurl;
            // A name that fails the folder check is downloaded rather than read from disk, and
            // downLoadTexture then skips saving it.
            if (IsInsideFolder(PhotoPath, path) && File.Exists(path))
            {
                loadLocalTexture(nameurl, onOK);
            }
            else
            {
                StartCoroutine(downLoadTexture(nameurl, onOK));
            }
        }
    }
    /// <summary>
    /// 下载语音
    /// </summary>
    /// <param name="nameurl"></param>
    /// <param name="onOK"></param>
    public void DownLoadAudio(string nameurl, Action<string, byte[]> onOK)
    {
        StartCoroutine(downLoadAudio(nameurl, onOK));
    }

    /// <summary>
    /// Resolves both paths, then requires the full path to start with the base folder plus a
    /// separator. So "Photo2/x" is not inside "Photo", and "../x" is rejected. Any exception from
    /// an invalid path gives false, and the comparison is ordinal and case-sensitive.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string path)
    {
        try
        {
            string root = Path.GetFullPath(baseDir).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    public static byte[] ReadFile(string fileName)
    {
        // Reads the file in one call into a buffer sized to its length; if the read throws, the
        // buffer is returned as it stands. A missing file throws from this constructor, before the
        // try.
        FileStream pFileStream = new FileStream(fileName, FileMode.Open);
        byte[] pReadByte = new byte[pFileStream.Length];
        try
        {
            pFileStream.Read(pReadByte, 0, pReadByte.Length);
            pFileStream.Seek(0, SeekOrigin.Begin);
            return pReadByte;
        }
        catch { return pReadByte; }
        finally
        {
            if (pFileStream != null)
                pFileStream.Close();
        }
    }

    /// <summary>
    /// 得到语音名称
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetAudioName(ulong id)
    {
        // For example, id 42 gives "audio_42.amr".
        return "audio_" + id.ToString() + ".amr";
    }

    /// <summary>
    /// 缓存最近200以内的图片
    /// </summary>
    /// <param name="nameurl"></param>
    /// <param name="tex"></param>
    void CacheTexture(string nameurl, Texture2D tex)
    {
        // Only textures under 200 pixels wide are cached, and a repeated name keeps its first
        // texture.
        if (tex.width < 200)
        {
            if (!CacheDic.ContainsKey(nameurl))
            {
                // Eviction starts when more than 25 names are held, so the cache peaks at 26: at
                // 26 the oldest is removed before the new one is added. Order is by insertion, not
                // by last use.
                if (CacheQueue.Count > 25)
                {
                    CacheDic.Remove(CacheQueue.Dequeue());
                }
                CacheDic.Add(nameurl, tex);
                CacheQueue.Enqueue(nameurl);
            }
        }
    }

    /// <summary>
    /// 取得缓存图片
    /// </summary>
    /// <param name="nameurl"></param>
    /// <returns></returns>
    Texture2D GetCacheTexture(string nameurl)
    {
        // Returns null on a miss, which sends DownLoadTexture on to its other sources.
        if (CacheDic.ContainsKey(nameurl))
        {
            return CacheDic[nameurl];
        }
        return null;
    }
}
