// The command driver of the example: scenes registered by name, the frame loop, and the typed commands.
// The tests use it too, so they run the game as the program joins it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Marks a method of Scenes that builds the scene of that name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
	public readonly string Name;
	public SceneAttribute(string name) { Name = name; }
}

public static class Host
{
	public const string FirstScene = "Splash";
	/// <summary>Every line printed since Start.</summary>
	public static readonly List<string> Output = new List<string>();
	public static Action<string> Echo = Console.WriteLine;

	public static void Print(string line) { Output.Add(line); Echo(line); }

	/// <summary>Forgets everything, registers the scenes and opens the first one (or the one given).</summary>
	public static void Start(string scene = FirstScene)
	{
		Engine.Reset();
		Engine.FrameLength = 0.02f;
		Output.Clear();
		Debug.Output = Print;
		foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			foreach (SceneAttribute a in m.GetCustomAttributes<SceneAttribute>())
				SceneManager.Register(a.Name, () => m.Invoke(null, null));
		SceneManager.LoadScene(scene);
		Engine.Step();
	}

	public static void Run(params string[] commands) { foreach (string c in commands) Command(c); }

	/// <summary>Runs frames for that long.</summary>
	public static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Engine.FrameLength); i > 0 && !Engine.QuitRequested; i--) Engine.Step();
	}

	public static void Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		try
		{
			switch (w[0])
			{
				case "wait": Wait(Number(w[1])); break;
				case "press": Input.Press(w[1]); Engine.Step(); break;
				case "hold": Input.Hold(w[1]); break;
				case "release": Input.Release(w[1]); break;
				case "axis": Input.SetAxis(w[1], Number(w[2])); break;
				case "mic": Microphone.level = Number(w[1]); break;
				case "load": SceneManager.LoadScene(w[1]); Engine.Step(); break;
				case "show": Show(); break;
				case "mouse":
					Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
					if (w[3] == "down") Input.Hold("Mouse0");
					if (w[3] == "up") Input.Release("Mouse0");
					break;
				case "type":
					GameObject field = Find(w[1]) ?? throw new Exception("no object " + w[1]);
					field.GetComponent<InputField>().text = string.Join(" ", w.Skip(2)).Replace("\\n", "\n");
					break;
				case "call": Engine.Step(); Call(w[1], w[2], w.Skip(3).ToArray()); break;
				default: Print("Unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) { Print("Error: " + (e.InnerException ?? e).Message); }
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>An object of the scene by its path ("Canvas/Login/InputFieldUser"), active or not.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		foreach (GameObject root in Engine.Roots().Where(r => r.name == parts[0]).OrderBy(r => r.activeSelf ? 0 : 1))
		{
			Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
			if (t != null) return t.gameObject;
		}
		return null;
	}

	/// <summary>A public method of one of the object's components, as a button's OnClick wired in the scene.</summary>
	public static void Call(string path, string method, params string[] args)
	{
		GameObject go = Find(path) ?? throw new Exception("no object " + path);
		foreach (Component c in go.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) continue;
			object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
			m.Invoke(c, values);
			return;
		}
		throw new Exception(path + " has no method " + method + " of " + args.Length + " arguments");
	}

	static object Convert(string arg, Type type)
	{
		if (type == typeof(GameObject)) return Find(arg);
		if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponent(type);
		if (type.IsEnum) return Enum.Parse(type, arg);
		if (type == typeof(Vector2)) { string[] xy = arg.Split(','); return new Vector2(Number(xy[0]), Number(xy[1])); }
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	/// <summary>The active scene, each active Text and each locked Button, by path, so a person can read the screen.</summary>
	public static void Show()
	{
		Print("Scene: " + SceneManager.GetActiveScene().name);
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (t.enabled && t.text != "") Print("  " + PathOf(t.transform) + ": " + t.text.Replace("\n", "\\n"));
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
			if (!b.interactable) Print("  " + PathOf(b.transform) + ": (locked)");
	}

	public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
