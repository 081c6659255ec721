/*
 * Plays sound effects from a fixed pool of 128 inactive child AudioSources built in Awake. Play
 * takes a source from the pool, places it, starts the clip and tracks it in activatedInstances.
 * Update resets each tracked source that has stopped playing and returns it to the pool. While
 * every source is busy, further Play calls are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxPlayerHelper : MonoBehaviour
{
    private const int maxAudioSources = 128;

    private Deque<AudioSource> pool;
    private List<AudioSource> activatedInstances;

    void Awake()
    {
        pool = new Deque<AudioSource>();
        activatedInstances = new List<AudioSource>();

        for (int i = 0; i < maxAudioSources; i++)
        {
            GameObject instance = new GameObject("SfxEffect");
            instance.transform.parent = transform;

            AudioSource source = instance.AddComponent<AudioSource>();
            source.clip = null;
            source.volume = 1.0f;
            source.loop = false;
            source.playOnAwake = false;

            instance.SetActive(false);

            pool.Add(source);
        }

        // The pool object and its child sources survive scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        for (int i = 0; i < activatedInstances.Count; i++)
        {
            AudioSource source = activatedInstances[i];

            if (!(source.isPlaying))
            {
                activatedInstances.RemoveAt(i);

                source.Stop();
                // A returned source is left silent and clipless; Play sets each of these fields
                // again before reuse.
                source.volume = 0.0f;
                source.clip = null;
                source.transform.position = Vector3.zero;
                source.transform.rotation = Quaternion.identity;

                source.gameObject.SetActive(false);

                pool.AddBack(source);
            }
        }
    }

    public void Play(AudioClip audioClip)
    {
        // The shorter overloads fill in the origin, no rotation and full volume, then call the
        // four-argument Play.
        Play(audioClip, Vector3.zero, Quaternion.identity, 1.0f);
    }

    public void Play(AudioClip audioClip, float volume)
    {
        Play(audioClip, Vector3.zero, Quaternion.identity, volume);
    }

    public void Play(AudioClip audioClip, Vector3 position)
    {
        Play(audioClip, position, Quaternion.identity, 1.0f);
    }

    public void Play(AudioClip audioClip, Vector3 position, float volume)
    {
        Play(audioClip, position, Quaternion.identity, volume);
    }

    public void Play(AudioClip audioClip, Vector3 position, Quaternion rotation)
    {
        Play(audioClip, position, rotation, 1.0f);
    }

    public void Play(AudioClip audioClip, Vector3 position, Quaternion rotation, float volume)
    {
        // A null clip or an empty pool makes the call a no-op; nothing is queued.
        if ((audioClip != null) && (pool.Count > 0))
        {
            AudioSource source = pool.RemoveBack();
            source.gameObject.SetActive(true);

            source.transform.position = position;
            source.transform.rotation = rotation;
            source.clip = audioClip;
            source.volume = volume;
            source.Play();

            activatedInstances.Add(source);
        }
    }
}
