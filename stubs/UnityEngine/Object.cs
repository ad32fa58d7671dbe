// Stand-in for the Unity 4 engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform): not the engine, only what lets the game's scripts run. Host.cs drives the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4 }

	public class ExecuteInEditMode : Attribute {}
	public class HideInInspector : Attribute {}

	public class Object
	{
		string				_name;
		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags	hideFlags;
		internal bool		destroyed;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		// A destroyed object equals null, as in the engine.
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return (Alive(a) || Alive(b)) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Clones a GameObject with its children and components; references inside the original
		/// point at the clone's own parts.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = (original as GameObject) ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = Clone(go, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c), n;
						if (v != null && map.TryGetValue(v, out n)) f.SetValue(c, n);
					}
			foreach (GameObject g in clone.Subtree()) if (g.activeInHierarchy) g.Shown(true);
			return (Object)map[original];
		}

		static GameObject Clone(GameObject g, Dictionary<object, object> map)
		{
			// The clone keeps the original's name; Unity appends "(Clone)".
			GameObject c = new GameObject(g.name);
			c.activeSelf = g.activeSelf;
			c.hideFlags = g.hideFlags;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localScale = g.transform.localScale;
			map[g] = c;
			map[g.transform] = c.transform;
			foreach (Component k in g.components.Skip(1)) {
				Component k2 = (Component)k.MemberwiseClone();
				k2.gameObject = c;
				k2.Reset();
				c.components.Add(k2);
				map[k] = k2;
			}
			foreach (Transform t in g.transform.children.ToArray())
				Clone(t.gameObject, map).transform.SetParent(c.transform, false);
			return c;
		}

		public static void DestroyImmediate(Object o)
		{
			// Only a GameObject may be passed here; a component throws InvalidCastException, where
			// Unity would destroy just that component. No OnDestroy message is sent.
			GameObject g = (GameObject)o;
			if (g.activeInHierarchy) g.Shown(false);
			g.transform.SetParent(null, false);
			foreach (GameObject s in g.Subtree()) {
				s.destroyed = true;
				Host.objects.Remove(s);
			}
		}

		/// <summary>
		/// The components of type T on active objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component>	components = new List<Component>();
		public Transform			transform;
		public bool					activeSelf { get; internal set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
			foreach (Type t in types) AddComponent(t);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (Host.started && activeInHierarchy) Awake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public void SetActive(bool value)
		{
			List<GameObject> sub = Subtree();
			List<bool> was = sub.ConvertAll(g => g.activeInHierarchy);
			activeSelf = value;
			for (int i = 0; i < sub.Count; i++)
				if (was[i] != sub[i].activeInHierarchy) sub[i].Shown(!was[i]);
		}

		/// <summary>
		/// Calls the named method, private too, on each script of this object while it is active.
		/// </summary>
		public void SendMessage(string method, object value = null)
		{
			if (!activeInHierarchy) return;
			// A message that no script defines is skipped silently; Unity's default SendMessage
			// logs an error when nothing receives it.
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
				Host.Call(m, method, value);
		}

		internal List<GameObject> Subtree()
		{
			List<GameObject> l = new List<GameObject> { this };
			foreach (Transform t in transform.children) l.AddRange(t.gameObject.Subtree());
			return l;
		}

		// Awake on first activation, OnDisable on deactivation, and the renderer's visibility.
		internal void Shown(bool on)
		{
			// Activation sends Awake but never OnEnable, and OnBecameVisible follows activation
			// with no camera check, unlike Unity.
			if (!Host.started) return;
			foreach (Component c in components.ToArray()) {
				if (on) Awake(c);
				else if (c is MonoBehaviour) Host.Call(c, "OnDisable", null);
				if (c is MeshRenderer) SendMessage(on ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}

		static void Awake(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.awake) return;
			m.awake = true;
			Host.Call(m, "Awake", null);
		}
	}

	public class Component : Object
	{
		public GameObject	gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform	transform		{ get { return gameObject.transform; } }
		public Camera		camera			{ get { return GetComponent<Camera>(); } }
		public Rigidbody2D	rigidbody2D		{ get { return GetComponent<Rigidbody2D>(); } }
		public GUIText		guiText			{ get { return GetComponent<GUIText>(); } }
		public AudioSource	audio			{ get { return GetComponent<AudioSource>(); } }
		public Animation	animation		{ get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }

		// A clone's own state, cleared after copying.
		internal virtual void Reset() {}
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		internal override void Reset() { awake = started = false; }

		public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		internal List<Transform>	children = new List<Transform>();
		Transform					_parent;
		public Vector3				localPosition;
		public Vector3				localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// World position is just the sum of local positions; parent rotation and scale are
			// ignored, unlike Unity.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent { get { return _parent; } set { SetParent(value, true); } }

		/// <summary>
		/// Only direct children are matched, by exact name; a path with slashes finds nothing here,
		/// unlike Unity.
		/// </summary>
		public Transform Find(string child) { return children.FirstOrDefault(c => c.name == child); }

		internal void SetParent(Transform p, bool keepWorld)
		{
			Vector3 w = position;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (keepWorld) position = w;
		}
	}
}
