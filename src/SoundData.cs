using System.Collections.Generic;
using UnityEngine;
using Config.ConfigObj;

/// <summary>
/// The sound clips by SoundType id, loaded from GameDefine.SOUNDPATH once the tables are parsed.
/// </summary>
public class SoundData
{
    private static SoundData _instance;
    private Dictionary<int, AudioClip> clips = new Dictionary<int, AudioClip>();

    public static SoundData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SoundData();
            }
            return _instance;
        }
    }

    public void Init()
    {
        Dictionary<int, SoundConfig> configs = SoundConfig.Get();
        if (configs == null)
        {
            return;
        }
        foreach (SoundConfig config in configs.Values)
        {
            clips[config.Id] = ResManager.GetResouse<AudioClip>(config.Res, GameDefine.SOUNDPATH);
        }
    }

    /// <summary>
    /// Null for None and for a type with no clip.
    /// </summary>
    public AudioClip Get(SoundType type)
    {
        AudioClip clip;
        clips.TryGetValue((int)type, out clip);
        return type == SoundType.None ? null : clip;
    }
}
