// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Life cycle, callbacks and messages found by name, destruction.
	static class Life
	{
		internal class Callbacks { public MethodInfo awake, onEnable, start, update, fixedUpdate, lateUpdate, onGUI, onDisable, onDestroy; }
		static Dictionary<Type, Callbacks> cbs = new Dictionary<Type, Callbacks>();
		static Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static Dictionary<Type, List<Type>> required = new Dictionary<Type, List<Type>>();
		static readonly MethodInfo[] none = new MethodInfo[0];

		internal static MethodInfo[] FindAll(Type t, string name)
		{
			Dictionary<string, MethodInfo[]> d;
			if (!methods.TryGetValue(t, out d)) methods[t] = d = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] r;
			if (d.TryGetValue(name, out r)) return r;
			r = none;
			for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
			{
				List<MethodInfo> l = new List<MethodInfo>();
				foreach (MemberInfo m in b.GetMember(name, MemberTypes.Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!((MethodInfo)m).IsGenericMethodDefinition && ((MethodInfo)m).GetParameters().Length <= 1) l.Add((MethodInfo)m);
				if (l.Count > 0) { r = l.ToArray(); break; }
			}
			return d[name] = r;
		}
		internal static MethodInfo Find(Type t, string name) { return Pick(FindAll(t, name), null, false); }

		static MethodInfo Pick(MethodInfo[] ms, object value, bool hasArg)
		{
			if (hasArg)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
				}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		internal static Callbacks CallbacksFor(Type t)
		{
			Callbacks c;
			if (cbs.TryGetValue(t, out c)) return c;
			c = new Callbacks { awake = Find(t, "Awake"), onEnable = Find(t, "OnEnable"), start = Find(t, "Start"), update = Find(t, "Update"),
				fixedUpdate = Find(t, "FixedUpdate"), lateUpdate = Find(t, "LateUpdate"), onGUI = Find(t, "OnGUI"), onDisable = Find(t, "OnDisable"), onDestroy = Find(t, "OnDestroy") };
			return cbs[t] = c;
		}

		internal static List<Type> Required(Type t)
		{
			List<Type> r;
			if (required.TryGetValue(t, out r)) return r;
			r = new List<Type>();
			foreach (RequireComponent a in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type x in new Type[] { a.m_Type0, a.m_Type1, a.m_Type2 }) if (x != null) r.Add(x);
			return required[t] = r;
		}

		internal static void Call(MonoBehaviour mb, MethodInfo mi, object[] args)
		{
			if (mi == null) return;
			try
			{
				IEnumerator e = mi.Invoke(mb, args) as IEnumerator;
				if (e != null) mb.StartCoroutine(e);
			}
			catch (Exception ex) { Application.Log(ex); }
		}

		internal static void Register(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) { mb.cb = CallbacksFor(mb.GetType()); PlayerLoop.behaviours.Add(mb); }
			else if (c is Collider2D) Physics2D.colliders.Add((Collider2D)c);
			else if (c is Rigidbody2D) Physics2D.bodies.Add((Rigidbody2D)c);
			else if (c is Camera) Camera.all.Add((Camera)c);
		}
		static void Unregister(Component c)
		{
			c.dead = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) { PlayerLoop.behaviours.Remove(mb); Coroutine.StopAll(mb); }
			else if (c is Collider2D) Physics2D.colliders.Remove((Collider2D)c);
			else if (c is Rigidbody2D) Physics2D.bodies.Remove((Rigidbody2D)c);
			else if (c is Camera) Camera.all.Remove((Camera)c);
		}

		internal static void Sync(MonoBehaviour mb, bool active)
		{
			if (mb.dead) return;
			if (active)
			{
				if (!mb.awoken)
				{
					mb.awoken = true;
					Call(mb, mb.cb.awake, null);
					if (mb.dead || !mb.go.activeInHierarchy) return;
				}
				if (mb.enabled && !mb.live)
				{
					mb.live = true;
					if (!mb.started) PlayerLoop.pendingStart.Add(mb);
					Call(mb, mb.cb.onEnable, null);
				}
				else if (!mb.enabled && mb.live) { mb.live = false; Call(mb, mb.cb.onDisable, null); }
			}
			else
			{
				if (mb.live) { mb.live = false; Call(mb, mb.cb.onDisable, null); }
				Coroutine.StopAll(mb);
			}
		}

		internal static void Refresh(GameObject g)
		{
			if (g.dead) return;
			for (int i = 0; i < g.comps.Count; i++)
			{
				MonoBehaviour mb = g.comps[i] as MonoBehaviour;
				if ((object)mb != null) Sync(mb, g.activeInHierarchy);
			}
			foreach (Transform c in g.transform_.children.ToArray()) Refresh(c.go);
		}

		internal static void Send(GameObject g, string name, object value, bool hasArg, SendMessageOptions options, bool broadcast)
		{
			bool got = g.activeInHierarchy && SendTo(g, name, value, hasArg, broadcast);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver!");
		}
		internal static bool SendTo(GameObject g, string name, object value, bool hasArg, bool broadcast)
		{
			bool got = false;
			for (int i = 0; i < g.comps.Count; i++)
			{
				MonoBehaviour mb = g.comps[i] as MonoBehaviour;
				if ((object)mb == null || mb.dead) continue;
				MethodInfo[] ms = FindAll(mb.GetType(), name);
				if (ms.Length == 0) continue;
				got = true;
				MethodInfo mi = Pick(ms, value, hasArg);
				if (mi == null) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the parameter does not fit."); continue; }
				Call(mb, mi, mi.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (broadcast)
				foreach (Transform c in g.transform_.children.ToArray())
					if (!c.dead && c.go.activeSelf_ && SendTo(c.go, name, value, hasArg, true)) got = true;
			return got;
		}

		static void Subtree(GameObject g, List<GameObject> l)
		{
			l.Add(g);
			foreach (Transform c in g.transform_.children) Subtree(c.go, l);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.dead || o.dying) return;
			o.dying = true;
			GameObject g = o as GameObject;
			Component comp = o as Component;
			if ((object)g != null)
			{
				List<GameObject> all = new List<GameObject>();
				Subtree(g, all);
				foreach (GameObject x in all)
					foreach (Component c in x.comps.ToArray()) { MonoBehaviour mb = c as MonoBehaviour; if ((object)mb != null && mb.live) { mb.live = false; Call(mb, mb.cb.onDisable, null); } }
				foreach (GameObject x in all)
					foreach (Component c in x.comps.ToArray()) { MonoBehaviour mb = c as MonoBehaviour; if ((object)mb != null && mb.awoken && !mb.dead) Call(mb, mb.cb.onDestroy, null); }
				Transform p = g.transform_.parent_;
				if ((object)p != null) p.children.Remove(g.transform_); else PlayerLoop.roots.Remove(g);
				foreach (GameObject x in all)
				{
					x.dead = true;
					foreach (Component c in x.comps) Unregister(c);
				}
			}
			else if ((object)comp != null)
			{
				if (comp is Transform) { o.dying = false; Debug.LogError("Destroying the transform component is not permitted."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if ((object)mb != null && mb.live) { mb.live = false; Call(mb, mb.cb.onDisable, null); }
				if ((object)mb != null && mb.awoken) Call(mb, mb.cb.onDestroy, null);
				comp.go.comps.Remove(comp);
				Unregister(comp);
			}
			else o.dead = true;
		}
	}
}
