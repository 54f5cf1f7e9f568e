using UnityEngine;

/// <summary>
/// Plays the background music on this object's AudioSource. Tracks load from Resources "BGM/&lt;name&gt;".
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    private AudioSource _bgmSource;

    void Awake()
    {
        _instance = this;
        _bgmSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// With keep true, the same track goes on as it is instead of starting over.
    /// </summary>
    public static void PlayBackgroundMusic(string name, bool loop, bool keep)
    {
        AudioClip clip = Resources.Load<AudioClip>("BGM/" + name);
        if (keep && _instance._bgmSource.clip == clip)
        {
            return;
        }
        _instance._bgmSource.clip = clip;
        _instance._bgmSource.loop = loop;
        _instance._bgmSource.Play();
    }

    public static bool IsBackgroundMusicPlaying()
    {
        return _instance._bgmSource.isPlaying;
    }

    public static void PauseBackgroundMusic()
    {
        _instance._bgmSource.Pause();
    }

    public static void ResumeBackgroundMusic()
    {
        _instance._bgmSource.UnPause();
    }
}
