using UnityEngine;

/// <summary>
/// Plays the sound effects and the background music on its own two sources, as the switches
/// LocalDataManager.IsSoundON and IsMusicON allow; the music follows its switch while it plays.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    private AudioSource effect;
    private AudioSource music;

    void Awake()
    {
        instance = this;
        effect = gameObject.AddComponent<AudioSource>();
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
    }

    /// <summary>
    /// stopOthers first stops the effects that are still playing.
    /// </summary>
    public void PlayEvent(SoundType type, bool stopOthers = false, float volume = 1f)
    {
        AudioClip clip = SoundData.Instance.Get(type);
        if (!LocalDataManager.IsSoundON || clip == null)
        {
            return;
        }
        if (stopOthers)
        {
            effect.Stop();
        }
        effect.PlayOneShot(clip, volume);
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

    public void setAllVol(float v)
    {
        effect.volume = v;
        music.volume = v;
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
