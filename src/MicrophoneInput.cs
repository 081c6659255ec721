using UnityEngine;
using System.Collections;

/// <summary>
/// Reads microphone loudness through a muted looping AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MicrophoneInput : MonoBehaviour
{
    public float Sensitivity = 100;

    private float _Loudness;

    public float Loudness
    {
        get
        {
            return _Loudness;
        }
    }

    /// <summary>
    /// Loudness is Sensitivity times the average, so this gives back the raw average amplitude; at
    /// zero Sensitivity it gives 0.
    /// </summary>
    public float NormalizedLoudness
    {
        get
        {
            if(Sensitivity != 0.0f)
            {
                return _Loudness / Sensitivity;
            }
            else
            {
                return 0.0f;
            }            
        }
    }
    
	// Use this for initialization
	IEnumerator Start () 
	{
        // A null device means the default microphone: a looping 10-second buffer at 44100 Hz.
        GetComponent<AudioSource>().clip = Microphone.Start(null, true, 10, 44100);
        GetComponent<AudioSource>().loop = true; // Set the AudioClip to loop
        GetComponent<AudioSource>().mute = true; // Mute the sound, we don't want the player to hear it

        // This waits a frame at a time, not blocking the main thread, until the microphone has
        // written its first sample; with no device it waits on and nothing is played.
        while(!(Microphone.GetPosition(null) > 0)){ yield return null; } // Wait until the recording has started

        GetComponent<AudioSource>().Play();
    }	

	// Update is called once per frame
	void Update () 
	{
        // For example, an average amplitude of 0.05 with Sensitivity 100 gives a loudness of 5.
        _Loudness = Sensitivity * GetAveragedVolume();	    
	}

    float GetAveragedVolume()
    {
        float[] data = new float[256];

        float sum = 0;

        // Muting still leaves the output data readable, so the level is sampled from channel 0.
        GetComponent<AudioSource>().GetOutputData(data, 0);

        foreach (float s in data)
        {
            sum += Mathf.Abs(s);
        }

        return sum / 256;
    }
}
