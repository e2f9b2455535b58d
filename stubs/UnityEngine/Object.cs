// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal string _name = "";
		[NonSerialized] internal bool dead, dying;
		[NonSerialized] internal int id = ++lastId;
		static int lastId;

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && dead); }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.dead; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object o) { if (!IsNull(o)) PlayerLoop.destroyQueue.Add(o); }
		public static void DestroyImmediate(Object o) { if (!IsNull(o)) Life.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (g == null) return;
			if (g.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			g.keep = true;
		}

		public static Object Instantiate(Object original) { return Clone.Make(original, null, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent) { return Clone.Make(original, parent, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone.Make(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone.Make(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	// Instantiate: deep copy of a hierarchy with Unity's serialization rules.
	static class Clone
	{
		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static Assembly own = typeof(Object).Assembly;

		internal static Object Make(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).gameObject;
			if ((object)src == null)
			{
				Object o = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, o, new Dictionary<object, object>(), 0);
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> pairs = new List<Component>();
			GameObject copy = CopyTree(src, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map, 0);
			for (int i = 1; i < pairs.Count; i += 2) Life.Register(pairs[i]);
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform;
			if ((object)parent != null) { t.parent_ = parent; parent.children.Add(t); }
			else PlayerLoop.roots.Add(copy);
			if (placed) { t.position = pos; t.rotation = rot; }
			Life.Refresh(copy);
			object r;
			return map.TryGetValue(original, out r) ? (Object)r : copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject g = new GameObject(src.name, src.transform.GetType(), false);
			g.activeSelf_ = src.activeSelf_; g.tag = src.tag; g.layer = src.layer;
			map[src] = g; map[src.transform] = g.transform;
			pairs.Add(src.transform); pairs.Add(g.transform);
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g; g.comps.Add(n);
				map[c] = n; pairs.Add(c); pairs.Add(n);
			}
			foreach (Transform ch in src.transform.children)
			{
				GameObject cg = CopyTree(ch.gameObject, map, pairs);
				cg.transform.parent_ = g.transform; g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static FieldInfo[] Fields(Type t)
		{
			FieldInfo[] r;
			if (fieldCache.TryGetValue(t, out r)) return r;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// Fields declared in this stub's own types bypass the serialization checks and
					// are copied whatever their access or type. User fields are copied only when
					// public or marked SerializeField, and only when their type passes
					// Serializable.
					if (f.DeclaringType.Assembly == own || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))) l.Add(f);
				}
			return fieldCache[t] = l.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object) || t.IsPointer) return false;
			// Only the element type is checked, so a jagged array such as int[][] passes here;
			// Unity does not serialize an array or list whose element type is itself an array or
			// list.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			// Any struct counts as serializable here; Unity serializes a field of a user-defined
			// struct type only when that struct carries the Serializable attribute.
			if (t.IsValueType) return true;
			return SerializableClass(t);
		}

		static bool SerializableClass(Type t) { return t.IsClass && !t.IsGenericTypeDefinition && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System")); }

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), map, depth));
		}

		static object Value(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Value(e, map, depth));
				return l;
			}
			if (v is Delegate)
			{
				Delegate d = (Delegate)v;
				if (d.Target is Object && map.TryGetValue(d.Target, out m) && d.GetInvocationList().Length == 1) return Delegate.CreateDelegate(t, m, d.Method);
				return v;
			}
			if (SerializableClass(t) && depth < 10)
			{
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return v;
		}
	}
}
