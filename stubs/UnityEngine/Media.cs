// Stand-in of the Unity engine (not Unity itself): sound (AudioClip, AudioSource, a Microphone device whose
// level the host sets), Animator, ParticleSystem and sprites. Nothing is heard or drawn; times and states are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		internal bool microphone;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, mute, ignoreListenerVolume;
		public bool playOnAwake = true;
		[NonSerialized] bool playing;
		[NonSerialized] float startTime;

		void OnEnable() { if (playOnAwake && clip != null) Play(); }

		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }
		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float delay) { playing = true; startTime = Time.time + delay; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }

		/// <summary>The latest samples of what plays, muted or not: the microphone's level, else silence.</summary>
		public void GetOutputData(float[] samples, int channel)
		{
			for (int i = 0; i < samples.Length; i++)
				samples[i] = isPlaying && clip.microphone ? Microphone.level * (i % 2 == 0 ? 1 : -1) : 0;
		}
	}

	/// <summary>A microphone device stand-in: recording starts at once, its samples come from level.</summary>
	public static class Microphone
	{
		public static float level;
		static bool recording;
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			recording = true;
			AudioClip clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			clip.microphone = true;
			return clip;
		}
		public static int GetPosition(string deviceName) { return recording ? 1 : 0; }
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] public string state = "";

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0; }
		public void Rebind() { parameters.Clear(); state = ""; }
		public void Play(string stateName) { state = stateName; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool loop;
		public int maxParticles = 1000;
		public float emissionRate = 10;
		public float startSize = 1, startSpeed = 5, startLifetime = 5, gravityModifier;
		public bool enableEmission = true;
		[NonSerialized] float started = Time.time;
		[NonSerialized] bool stopped;

		public void Play() { started = Time.time; stopped = false; }
		public void Stop() { stopped = true; }
		public bool isPlaying { get { return IsAlive(); } }
		/// <summary>False once its duration has passed since it started (it starts when it comes into the scene).</summary>
		public bool IsAlive() { return !stopped && (loop || Time.time - started < duration); }
	}

	public class Sprite : Object
	{
		public Bounds bounds;
		/// <summary>A blank placeholder sprite of a size in world units.</summary>
		public Sprite(string name, float width, float height) { this.name = name; bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)); }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Bounds bounds { get { Vector3 s = transform.lossyScale; Vector3 size = sprite == null ? Vector3.zero : sprite.bounds.size; return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0)); } }
	}
}
