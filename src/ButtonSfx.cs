/*
 * Sends its assigned clip, when set, to SfxPlayer on Play.
 */
using UnityEngine;

public class ButtonSfx : MonoBehaviour
{
    public AudioClip clip;

    public void Play()
    {
        if (clip != null)
        {
            SfxPlayer.Play(clip);
        }
    }
}
