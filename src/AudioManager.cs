/*
 * Plays looping music on one AudioSource and overlapping one-shot sounds on a second, both added
 * in Awake and reached through the static Instance, which the last copy to wake overwrites.
 */
using UnityEngine;

/// <summary>
/// Plays music and sounds by name from Resources Sound/ through two AudioSources.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    private AudioSource m_BGM;
    private AudioSource m_Sound;

    void Awake()
    {
        Instance = this;
        m_BGM = gameObject.AddComponent<AudioSource>();
        m_BGM.loop = true;
        m_Sound = gameObject.AddComponent<AudioSource>();
    }

    public void BGMPlay(string name, float volume = 1f)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + name);
        //同一首音乐不重新开始
        if (m_BGM.clip == clip && m_BGM.isPlaying)
        {
            // A different clip, or the same clip once stopped, restarts from the beginning; the
            // same clip already playing keeps its place.
            return;
        }
        m_BGM.clip = clip;
        m_BGM.Play();
    }

    public void SoundPlay(string name, float volume = 1f)
    {
        m_Sound.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name), volume);
    }

    public void OpenAllAudio()
    {
        m_BGM.mute = false;
        m_Sound.mute = false;
    }

    public void StopAllAudio()
    {
        m_BGM.mute = true;
        m_Sound.mute = true;
    }
}
