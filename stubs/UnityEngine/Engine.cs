// Stand-in of the Unity engine (not Unity itself): the frame loop, messages, Destroy, Instantiate and
// scene loading, driven by the host (the example) and the tests through Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Pending { public Object target; public string method; public float due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Pending> destroys = new List<Pending>();
		static readonly List<(Behaviour owner, IEnumerator routine)> coroutines = new List<(Behaviour, IEnumerator)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;

		/// <summary>The length of one frame, in seconds.</summary>
		public static float FrameLength = 1f / 30f;
		/// <summary>Set by Application.Quit: the host's loop ends.</summary>
		public static bool QuitRequested;

		/// <summary>Forgets every object and all state, for a fresh start (the tests call it).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); invokes.Clear(); destroys.Clear(); coroutines.Clear();
			Time.time = 0; Time.deltaTime = 0; QuitRequested = false;
			Input.Reset(); Physics2D.Reset(); SceneManager.Reset(); Microphone.level = 0;
		}

		/// <summary>The scene's top objects, active or not (for the host).</summary>
		public static List<GameObject> Roots() { return objects.Where(g => g.Live && g.transform.parent == null).ToList(); }

		/// <summary>Builds objects as a scene file would: their Awake and OnEnable run once the builder is done.</summary>
		public static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			if (building == 0) foreach (GameObject go in objects.ToList()) Awaken(go);
		}

		/// <summary>One frame: Start, FixedUpdate, physics, Update, coroutines, Invokes, then Destroys and any scene load.</summary>
		public static void Step()
		{
			Time.deltaTime = FrameLength;
			Time.time += FrameLength;
			foreach (Behaviour b in Behaviours())
				if (!b.started && IsRunning(b)) { b.started = true; Resume(b, Call(b, "Start") as IEnumerator); }
			// FixedUpdate runs exactly once per frame here, stepped by FrameLength together with
			// the physics; Unity runs it zero or more times per frame on its own fixed timestep.
			foreach (Behaviour b in Behaviours()) if (b.started && IsRunning(b)) Call(b, "FixedUpdate");
			Physics2D.Step(FrameLength);
			foreach (Behaviour b in Behaviours()) if (b.started && IsRunning(b)) Call(b, "Update");
			// Each coroutine moves on one step per frame whatever it yielded, since Resume never
			// looks at the yielded value; in Unity a yielded instruction such as WaitForSeconds
			// holds it back until that wait is over.
			foreach (var c in coroutines.ToList())
			{
				coroutines.Remove(c);
				if (c.owner && c.owner.gameObject.activeInHierarchy) Resume(c.owner, c.routine);
			}
			foreach (Pending p in invokes.Where(p => p.due <= Time.time + 1e-5f).ToList())
			{
				invokes.Remove(p);
				if (p.target) Call(p.target, p.method);
			}
			foreach (Pending p in destroys.Where(p => p.due <= Time.time + 1e-5f).ToList())
			{
				destroys.Remove(p);
				DestroyNow(p.target);
			}
			SceneManager.LoadPending();
			Input.EndFrame();
		}

		/// <summary>As in Unity, a Start written as a coroutine runs to its first yield at once, then on from there
		/// once a frame after Update, until it ends or its object goes.</summary>
		static void Resume(Behaviour owner, IEnumerator routine)
		{
			if (routine != null && routine.MoveNext()) coroutines.Add((owner, routine));
		}

		static List<Behaviour> Behaviours()
		{
			return objects.Where(g => g.Live).SelectMany(g => g.components).OfType<Behaviour>().ToList();
		}

		internal static IEnumerable<Object> LiveComponents(Type type)
		{
			if (type == typeof(GameObject)) return objects.Where(g => g.Live && g.activeInHierarchy).Cast<Object>().ToList();
			return objects.Where(g => g.Live && g.activeInHierarchy).SelectMany(g => g.components)
				.Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		internal static bool IsRunning(Behaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.Live && b.gameObject.activeInHierarchy; }
		internal static List<Behaviour> Running(GameObject go) { return Tree(go).SelectMany(g => g.components).OfType<Behaviour>().Where(IsRunning).ToList(); }

		internal static void Added(Component c)
		{
			if (building == 0 && c is Behaviour b && c.gameObject.Live && c.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.enabled && !b.destroyed) Call(b, "OnEnable");
			}
		}

		static void Awaken(GameObject root)
		{
			if (building > 0 || !root.Live) return;
			foreach (GameObject go in Tree(root).ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
				{
					if (b.awoken || b.destroyed) continue;
					b.awoken = true;
					Call(b, "Awake");
					if (b.enabled && !b.destroyed) Call(b, "OnEnable");
				}
			}
		}

		internal static void ActivityChanged(GameObject go, List<Behaviour> before)
		{
			if (building > 0 || !go.Live) return;
			List<Behaviour> fresh = Tree(go).SelectMany(g => g.components).OfType<Behaviour>().Where(b => !b.awoken).ToList();
			if (go.activeInHierarchy) Awaken(go);
			List<Behaviour> after = Running(go);
			foreach (Behaviour b in before) if (!after.Contains(b)) Call(b, "OnDisable");
			foreach (Behaviour b in after) if (!before.Contains(b) && !fresh.Contains(b)) Call(b, "OnEnable");
		}

		internal static void EnabledChanged(Behaviour b, bool was)
		{
			if (building > 0 || !b.gameObject.Live || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			bool now = IsRunning(b);
			if (now && !was) Call(b, "OnEnable");
			if (was && !now) Call(b, "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroys.Add(new Pending { target = obj, due = Time.time + t });
		}

		/// <summary>
		/// No OnDestroy message is sent to the removed scripts here, only OnDisable to those
		/// running; Unity also calls OnDestroy on each destroyed script that was awoken.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Behaviour b in Running(go)) Call(b, "OnDisable");
				foreach (GameObject g in Tree(go).ToList())
				{
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.SetParent(null);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is Behaviour b && IsRunning(b)) Call(b, "OnDisable");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>Destroys every object of the scene but those kept by DontDestroyOnLoad.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in objects.Where(g => g.Live && g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
			invokes.RemoveAll(p => !p.target);
			destroys.RemoveAll(p => !p.target);
		}

		internal static MethodInfo Method(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name + args), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return methods[(type, name + args)] = found;
		}

		/// <summary>Calls a message by name, whatever its access, and gives back what it returns; a message the object doesn't have is skipped.</summary>
		internal static object Call(Object target, string name, object arg = null)
		{
			MethodInfo m = Method(target.GetType(), name, 1);
			if (m == null || arg == null && m.GetParameters()[0].ParameterType.IsValueType) m = Method(target.GetType(), name, 0) ?? m;
			if (m == null) return null;
			// As in Unity, an exception in a script is logged and the frame goes on.
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + target.GetType().Name + "." + name + ")"); }
			return null;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			building++;
			GameObject clone;
			try
			{
				clone = CloneTree(source, map);
				foreach (KeyValuePair<object, object> pair in map.ToList())
					if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
				clone.name = source.name + "(Clone)";
				if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
			}
			finally { building--; }
			Awaken(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.SetActive(source.activeSelf);
			map[source] = go;
			foreach (Component c in source.components)
			{
				if (c.destroyed) continue;
				Component copy = c is Transform && c.GetType() == typeof(Transform) ? go.transform : go.AddComponent(c.GetType(), false);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				((GameObject)CloneTree(child.gameObject, map)).transform.SetParent(go.transform, false);
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			bool engine = f.DeclaringType.Assembly == typeof(Engine).Assembly;
			if (engine) return true;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Assembly == typeof(Engine).Assembly || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) && f.DeclaringType != typeof(Transform) && f.DeclaringType != typeof(Behaviour)) f.SetValue(to, Map(f.GetValue(from), map));
			if (from is Transform ft) ((Transform)to).CopyPose(ft);
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			// A dictionary field is copied entry for entry, its keys and values not remapped to
			// the clone; Unity does not serialize dictionaries, so there a clone gets only what
			// its field initializer gives.
			if (value is IDictionary d && value.GetType().IsGenericType)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry e in d) copy[e.Key] = e.Value;
				return copy;
			}
			// Any other reference, such as an instance of a [Serializable] class, ends up shared
			// by the original and the clone here; Unity gives the clone its own copy of such a
			// field's values.
			return value;
		}
	}
}
