/*
 * Gives a static entry point for sound effects that forwards every Play overload to a single
 * SfxPlayerHelper component. Initialize must run first; until then sfxPlayer is null and every
 * Play silently does nothing.
 */
using UnityEngine;

public static class SfxPlayer
{
    private static SfxPlayerHelper sfxPlayer = null;

    public static void Initialize()
    {
        // An existing helper in the scene is reused before a new one is made, so a repeated
        // Initialize adds no second object when the first is still found; a new object's Awake
        // builds its source pool at once.
        sfxPlayer = (SfxPlayerHelper)Object.FindObjectOfType(typeof(SfxPlayerHelper));
        if (sfxPlayer == null)
        {
            sfxPlayer = new GameObject("SfxPlayer").AddComponent<SfxPlayerHelper>();
        }
        Debug.Log("SfxPlayer: Initialized");
    }

    public static void Play(AudioClip audioClip)
    {
        if (sfxPlayer != null)
        {
            sfxPlayer.Play(audioClip);
        }
    }

    public static void Play(AudioClip audioClip, float volume)
    {
        if (sfxPlayer != null)
        {
            sfxPlayer.Play(audioClip, volume);
        }
    }

    public static void Play(AudioClip audioClip, Vector3 position)
    {
        if (sfxPlayer != null)
        {
            sfxPlayer.Play(audioClip, position);
        }
    }

    public static void Play(AudioClip audioClip, Vector3 position, float volume)
    {
        if (sfxPlayer != null)
        {
            sfxPlayer.Play(audioClip, position, volume);
        }
    }

    public static void Play(AudioClip audioClip, Vector3 position, Quaternion rotation)
    {
        if (sfxPlayer != null)
        {
            sfxPlayer.Play(audioClip, position, rotation);
        }
    }

    public static void Play(AudioClip audioClip, Vector3 position, Quaternion rotation, float volume)
    {
        if (sfxPlayer != null)
        {
            sfxPlayer.Play(audioClip, position, rotation, volume);
        }
    }
}
