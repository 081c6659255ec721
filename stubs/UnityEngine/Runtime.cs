// Stand-in of the Unity engine (not Unity itself): Time, Input, Screen, Camera, Debug, Application,
// Resources and TextAsset, set and driven by the host (the example) and the tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { Return, Escape }

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float fixedDeltaTime { get { return Engine.FrameLength; } }
	}

	/// <summary>Buttons, keys, axes and the mouse, set by the host; "down" and "up" last one frame.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), releasing = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); releasing.Clear(); axes.Clear(); mousePosition = Vector3.zero; }

		/// <summary>Host: the button or key goes down this frame and up the next.</summary>
		public static void Press(string name) { Hold(name); releasing.Add(name); }
		public static void Hold(string name) { if (held.Add(name)) down.Add(name); }
		public static void Release(string name) { if (held.Remove(name)) up.Add(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			foreach (string name in releasing) if (held.Remove(name)) up.Add(name);
			releasing.Clear();
		}

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetMouseButton(int button) { return held.Contains("Mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("Mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("Mouse" + button); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		/// <summary>Screen pixels (origin bottom left) to the world, for an orthographic camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public static class Debug
	{
		public static Action<string> Output = Console.WriteLine;
		public static void Log(object message) { Output(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Output("Error: " + message); }
	}

	public static class Application
	{
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>The folder of the text assets; by default Resources beside the program.</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Object Load(string path)
		{
			string file = Path.Combine(Folder, path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}
}
