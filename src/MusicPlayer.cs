/*
 * Drives the AudioSource required on the same object, reached through MusicPlayer.Instance. Each
 * call fetches the source again with GetComponent rather than caching it. Init makes the source
 * loop and ignore the listener volume, so SetVolume alone sets its level.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : Singleton<MusicPlayer>
{
    public void Init()
    {
        GetComponent<AudioSource>().ignoreListenerVolume = true;
        GetComponent<AudioSource>().loop = true;
    }

    public void Uninit()
    {
    }

    public void SetClip(AudioClip clip)
    {
        GetComponent<AudioSource>().clip = clip;
    }

    public void Play()
    {
        // Play, PlayDelayed, Pause and Stop do nothing until SetClip has given the source a clip.
        if (GetComponent<AudioSource>().clip == null)
        {
            return;
        }
        GetComponent<AudioSource>().Play();
    }

    public void PlayDelayed(float delay)
    {
        if (GetComponent<AudioSource>().clip == null)
        {
            return;
        }
        GetComponent<AudioSource>().PlayDelayed(delay);
    }

    public void PlayOneShot(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        GetComponent<AudioSource>().PlayOneShot(clip);
    }

    public void Pause()
    {
        if (GetComponent<AudioSource>().clip == null)
        {
            return;
        }
        GetComponent<AudioSource>().Pause();
    }

    public void Stop()
    {
        if (GetComponent<AudioSource>().clip == null)
        {
            return;
        }
        GetComponent<AudioSource>().Stop();
    }

    public bool IsPlaying()
    {
        return GetComponent<AudioSource>().isPlaying;
    }

    public void SetVolume(float volume)
    {
        // Out-of-range values are clamped: 1.5 becomes 1 and -0.2 becomes 0.
        GetComponent<AudioSource>().volume = Mathf.Clamp01(volume);
    }
}
