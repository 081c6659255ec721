/*
 * Keeps background music going while enabled: whenever MusicPlayer is silent it picks a random
 * soundtrack clip and plays it, and it stops the player on enable and on disable.
 */
using UnityEngine;

public class MusicBg : MonoBehaviour
{
    public AudioClip[] soundtrack;

    private void OnEnable()
    {
        if (MusicPlayer.Instance == null)
        {
            return;
        }
        MusicPlayer.Instance.Stop();
    }

    private void OnDisable()
    {
        if (MusicPlayer.Instance == null)
        {
            return;
        }
        MusicPlayer.Instance.Stop();
    }

    void Update()
    {
        if (MusicPlayer.Instance == null)
        {
            return;
        }

        if (!MusicPlayer.Instance.IsPlaying())
        {
            // Random.Range with int bounds excludes the maximum, so any index from 0 to Length-1
            // can be chosen.
            AudioClip clip = soundtrack[Random.Range(0, soundtrack.Length)];
            MusicPlayer.Instance.SetClip(clip);
            MusicPlayer.Instance.Play();
        }
    }
}
