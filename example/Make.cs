// What the scene builders make: objects, UI pieces, prefabs, and blank placeholder art and sound.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Make
{
	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>A UI object (with a RectTransform).</summary>
	public static GameObject Ui(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<RectTransform>();
		return go;
	}

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>A button with its Image and a child Text.</summary>
	public static Button Button(string name, GameObject parent, string label = "")
	{
		GameObject go = Ui(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		Label("Text", go, label);
		return b;
	}

	/// <summary>An input field with the child Text that shows what is typed.</summary>
	public static InputField Field(string name, GameObject parent)
	{
		GameObject go = Ui(name, parent);
		go.AddComponent<Image>();
		Label("Placeholder", go);
		Label("Text", go);
		return go.AddComponent<InputField>();
	}

	public static Image Picture(string name, GameObject parent)
	{
		Image i = Ui(name, parent).AddComponent<Image>();
		i.sprite = Sprite(name);
		return i;
	}

	/// <summary>An object outside the scene, for Instantiate to copy.</summary>
	public static GameObject Prefab(string name)
	{
		return GameObject.CreatePrefab(name);
	}

	/// <summary>A prefab with a blank sprite, as the game's pictures of pets and eggs.</summary>
	public static GameObject Model(string name)
	{
		GameObject go = Prefab(name);
		go.AddComponent<SpriteRenderer>().sprite = Sprite(name);
		go.AddComponent<Animator>();
		return go;
	}

	public static Sprite Sprite(string name) { return new Sprite(name, 1, 1); }

	public static AudioClip Clip(string name, float seconds = 0.5f) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

	public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}
}
