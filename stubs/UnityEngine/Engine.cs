// Stand-in for the Unity engine (UnityEngine): objects, components, coroutines and a small player loop
// that the host drives (Player.Frame), with scenes the host registers (Player.RegisterScene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal bool keep;

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is Component c) return (T)(Object)GameObject.Clone(c.gameObject).GetComponent(c.GetType());
			return (T)(Object)GameObject.Clone((GameObject)(Object)original);
		}
		public static Object Instantiate(Object original) { return Instantiate<Object>(original); }
		/// <summary>
		/// Unlike Unity, which destroys at the end of the frame, this stub destroys at once:
		/// children first, then components (OnDestroy runs here), and then the object leaves
		/// Player.objects.
		/// </summary>
		public static void Destroy(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null && o is Component c) { Player.Remove(c); return; }
			if (go == null || go.destroyed) return;
			go.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
			foreach (Component comp in go.components.ToArray()) Player.Remove(comp);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			Player.objects.Remove(go);
		}
		/// <summary>
		/// Unity skips inactive objects here, but this stub also returns components on inactive
		/// objects and disabled components.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			var found = new List<T>();
			foreach (GameObject go in Player.objects) foreach (Component c in go.components) if (c is T t) found.Add(t);
			return found.ToArray();
		}
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Player.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			active = value;
			if (value) foreach (Component c in components.ToArray()) Player.Wake(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.type) == null) AddComponent(rc.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			Player.Added(c);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }

		/// <summary>
		/// Unlike Unity, the clone keeps the source's parent instead of going to the root, gets no
		/// copies of child objects, and copies every field, private ones included, rather than only
		/// serialized ones; references to the source's own components are pointed at the matching
		/// copies.
		/// </summary>
		internal static GameObject Clone(GameObject source)
		{
			GameObject go = new GameObject(source.name + "(Clone)");
			go.active = source.active;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.parent = source.transform.parent;
			var made = new Dictionary<Component, Component> { { source.transform, go.transform } };
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				copy.name = go.name;
				made[c] = copy;
				go.components.Add(copy);
			}
			foreach (var pair in made)
			{
				if (pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(pair.Key);
						Component other = v as Component;
						if (other != null && made.ContainsKey(other)) v = made[other];
						f.SetValue(pair.Value, v);
					}
				if (pair.Value is MonoBehaviour mb) mb.started = mb.awoken = false;
			}
			foreach (Component c in go.components) if (!(c is Transform)) Player.Added(c);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			// Unity keeps the world position when a parent is set, but this stub keeps
			// localPosition, so the world position moves.
			set
			{
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}
		/// <summary>
		/// Unlike Unity, the parent's rotation and scale are ignored: the world position is the sum
		/// of the local positions up the chain.
		/// </summary>
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			// Unity sets the world rotation here, but this stub sets the local one and ignores the
			// parent.
			set { localRotation = value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}

	public sealed class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float waitUntil;
		internal Coroutine waitFor;
		internal bool done;
		internal MonoBehaviour owner;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, awoken;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Player.coroutines.Add(co);
			Player.Step(co);
			return co;
		}
		public void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine co in Player.coroutines) if (co.owner == this) co.done = true; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	/// <summary>The player loop: the host registers scenes, loads one and runs frames.</summary>
	public static class Player
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Destroys every object not kept across loads, then builds the scene.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.keep && go.transform.parent == null) Object.Destroy(go);
			scenes[name]();
		}

		internal static void RequestLoad(string name) { pendingScene = name; }

		/// <summary>Forgets every object, coroutine and time (a fresh start for a new run).</summary>
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); behaviours.Clear(); pendingScene = null;
			Time.time = 0; Time.deltaTime = 0;
		}

		/// <summary>Sends a message (OnApplicationQuit, OnApplicationFocus...) to every behaviour.</summary>
		public static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, message, args);
		}

		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					object r = Call(b, "Start");
					if (r is IEnumerator e) b.StartCoroutine(e);
				}
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.waitUntil <= Time.time && (co.waitFor == null || co.waitFor.done)) Step(co);
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "LateUpdate");
			PlayerPrefs.Save();
			Input.EndFrame();
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		internal static void Step(Coroutine co)
		{
			co.waitFor = null;
			co.waitUntil = 0;
			while (co.stack.Count > 0)
			{
				// Unity also stops a coroutine when its owner's object is deactivated, but here
				// only destruction ends it.
				if (co.owner.destroyed) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				if (!top.MoveNext()) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				else if (y is Coroutine other) co.waitFor = other;
				return;
			}
			co.done = true;
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			Wake(c);
		}

		/// <summary>Awake runs once, when the component's object is first active.</summary>
		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour b) || b.awoken || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void Remove(Component c)
		{
			if (c.destroyed) return;
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			if (c is MonoBehaviour b) { behaviours.Remove(b); Call(b, "OnDestroy"); }
		}

		static object Call(MonoBehaviour b, string message, params object[] args)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, Any | BindingFlags.DeclaredOnly);
				if (m != null && m.GetParameters().Length == args.Length) return m.Invoke(b, args);
			}
			return null;
		}
	}
}
