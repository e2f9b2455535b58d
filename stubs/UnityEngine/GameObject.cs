// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal Transform transform_;
		[NonSerialized] internal bool activeSelf_ = true, keep;
		/// <summary>
		/// Any string is taken as a tag here, while Unity rejects a tag that is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";
		[NonSerialized] int layer_;
		public int layer
		{
			get { return layer_; }
			set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else layer_ = value; }
		}

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), true) { }
		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform), true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, Type transformType, bool root)
		{
			_name = name;
			transform_ = (Transform)Activator.CreateInstance(transformType, true);
			transform_.go = this;
			comps.Add(transform_);
			if (root) PlayerLoop.roots.Add(this);
		}

		public Transform transform { get { return transform_; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy { get { return !dead && activeSelf_ && ((object)transform_.parent_ == null || transform_.parent_.go.activeInHierarchy); } }
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (activeSelf_ == value || dead) return;
			activeSelf_ = value;
			Life.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform_;
			if (type == typeof(RectTransform)) return transform_ is RectTransform ? transform_ : transform_.ToRect();
			foreach (Type r in Life.Required(type))
				if (GetComponent(r) == null && !r.IsAbstract) AddComponent(r);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Life.Register(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && activeInHierarchy) Life.Sync(mb, true);
			return c;
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < comps.Count; i++) if (comps[i] is T && !comps[i].dead) return (T)(object)comps[i];
			return default(T);
		}
		public Component GetComponent(Type t)
		{
			for (int i = 0; i < comps.Count; i++) if (t.IsInstanceOfType(comps[i]) && !comps[i].dead) return comps[i];
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in comps) if (c is T && !c.dead) r.Add((T)(object)c);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform ch in transform_.children)
			{
				c = ch.go.GetComponentInChildren<T>(includeInactive);
				if (c != null) return c;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(r, includeInactive);
			return r.ToArray();
		}
		void Collect<T>(List<T> r, bool inactive)
		{
			foreach (Component c in comps) if (c is T && !c.dead) r.Add((T)(object)c);
			foreach (Transform ch in transform_.children) if (inactive || ch.go.activeSelf_) ch.go.Collect(r, inactive);
		}

		public void SendMessage(string methodName) { Life.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { Life.Send(this, methodName, null, false, options, false); }
		public void SendMessage(string methodName, object value) { Life.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Life.Send(this, methodName, value, true, options, false); }
		public void BroadcastMessage(string methodName) { Life.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Life.Send(this, methodName, null, false, options, true); }
		public void BroadcastMessage(string methodName, object value) { Life.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Life.Send(this, methodName, value, true, options, true); }

		public static GameObject Find(string name) { Transform t = Transform.FindPath(null, name, false); return (object)t != null ? t.go : null; }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		/// <summary>
		/// An undefined tag just finds nothing here (an empty array, or null from
		/// FindGameObjectWithTag), while Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in PlayerLoop.roots.ToArray()) Tagged(g, tag, r);
			return r.ToArray();
		}
		static void Tagged(GameObject g, string tag, List<GameObject> r)
		{
			if (!g.activeSelf_ || g.dead) return;
			if (g.tag == tag) r.Add(g);
			foreach (Transform c in g.transform_.children) Tagged(c.go, tag, r);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform_; } }
		public override string name { get { return (object)go != null ? go.name : _name; } set { if ((object)go != null) go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null && (object)go != null && mb.awoken && go.activeInHierarchy) Life.Sync(mb, true);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && (object)go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, live, started;
		[NonSerialized] internal Life.Callbacks cb;
		[NonSerialized] internal System.Collections.Generic.List<Coroutine> coroutines;

		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo mi = Life.Find(GetType(), methodName);
			if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e = mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
			return e == null ? null : Coroutine.Start(this, e, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(this, routine, null, null); }
		public void StopCoroutine(Coroutine routine) { Coroutine.Stop(this, null, routine, null); }
		public void StopCoroutine(string methodName) { Coroutine.Stop(this, null, null, methodName); }
		public void StopAllCoroutines() { Coroutine.StopAll(this); }
	}
}
