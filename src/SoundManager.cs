using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound effects and the background music on its own sources, as the switches
/// LocalDataManager.IsSoundON and IsMusicON allow; the music follows its switch while it plays.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    private List<AudioSource> effects = new List<AudioSource>();
    private AudioSource music;
    private float allVol = 1f;

    void Awake()
    {
        instance = this;
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
    }

    /// <summary>
    /// Effects overlap on free sources; stopOthers first stops those still playing.
    /// </summary>
    public void PlayEvent(SoundType type, bool stopOthers = false, float volume = 1f)
    {
        AudioClip clip = SoundData.Instance.Get(type);
        if (!LocalDataManager.IsSoundON || clip == null)
        {
            return;
        }
        AudioSource source = null;
        foreach (AudioSource s in effects)
        {
            if (stopOthers) s.Stop();
            if (!s.isPlaying) source = s;
        }
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            effects.Add(source);
        }
        source.clip = clip;
        source.volume = volume * allVol;
        source.Play();
    }

    /// <summary>
    /// Starts the music of type; None stops it.
    /// </summary>
    public void PlayBack(SoundType type)
    {
        music.Stop();
        music.clip = SoundData.Instance.Get(type);
        Update();
    }

    /// <summary>
    /// Scales this manager's sources only (the voice chat has its own).
    /// </summary>
    public void setAllVol(float v)
    {
        allVol = v;
        music.volume = v;
        foreach (AudioSource s in effects) s.volume = v;
    }

    void Update()
    {
        bool on = LocalDataManager.IsMusicON && music.clip != null;
        if (on && !music.isPlaying)
        {
            music.Play();
        }
        else if (!on && music.isPlaying)
        {
            music.Stop();
        }
    }
}
