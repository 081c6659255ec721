// Stand-in of the Unity engine (not Unity itself): the UI components (UnityEngine.UI), the scene manager
// (UnityEngine.SceneManagement) and the EventSystems namespace, with the members called. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public struct SpriteState
	{
		public Sprite disabledSprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public SpriteState spriteState;
		public Image image { get { return GetComponent<Image>(); } }
		public void Select() { }
	}

	public class Button : Selectable { }

	/// <summary>Like Unity's, it shows its text in its child Text.</summary>
	public class InputField : Selectable
	{
		[SerializeField] string m_Text = "";
		public Text textComponent
		{
			get
			{
				Transform child = transform.Find("Text");
				return child != null ? child.GetComponent<Text>() : null;
			}
		}
		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; if (textComponent != null) textComponent.text = m_Text; }
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] float m_Value;
		public float minValue = 0, maxValue = 1;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string active = "", pending;

		/// <summary>Host: what a scene holds, made in code when the scene loads.</summary>
		public static void Register(string name, Action builder) { builders[name] = builder; }
		internal static void Reset() { active = ""; pending = null; }

		public static Scene GetActiveScene() { return new Scene { name = active }; }
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene(string name) { pending = name; }

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			Engine.UnloadScene();
			active = name;
			if (builders.TryGetValue(name, out Action build)) Engine.Build(build);
			else Debug.LogError("Scene '" + name + "' couldn't be loaded: it isn't built by the host.");
		}
	}
}
