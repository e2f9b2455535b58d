// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		[NonSerialized] internal Transform parent_;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return (object)parent_ == null ? lp : parent_.TransformPoint(lp); }
			set { lp = (object)parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)parent_ == null ? lr : parent_.rotation * lr; }
			set { lr = (object)parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the scales component by component and ignores rotation; Unity's lossyScale
		/// comes from the world matrix, so it differs under rotated parents with uneven scale.
		/// </summary>
		public Vector3 lossyScale { get { return (object)parent_ == null ? ls : Vector3.Scale(parent_.lossyScale, ls); } }
		public Transform parent { get { return parent_; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while ((object)t.parent_ != null) t = t.parent_; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale(ls, p);
			return (object)parent_ == null ? q : parent_.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = (object)parent_ == null ? p : parent_.InverseTransformPoint(p);
			q = Quaternion.Inverse(lr) * (q - lp);
			return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parent_)) return;
			for (Transform t = p; (object)t != null; t = t.parent_) if (t == this) { Debug.LogError("Cannot make a transform its own ancestor."); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if ((object)parent_ != null) parent_.children.Remove(this); else PlayerLoop.roots.Remove(go);
			parent_ = p;
			if ((object)p != null) p.children.Add(this); else PlayerLoop.roots.Add(go);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				Vector3 s = (object)p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			}
			Life.Refresh(go);
		}

		public void Translate(Vector3 v) { position += rotation * v; }
		public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { lr = lr * Quaternion.AngleAxis(angle, axis); }

		public Transform Find(string name) { return FindPath(this, name, true); }
		public Transform FindChild(string name) { return FindPath(this, name, true); }

		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

		internal RectTransform ToRect()
		{
			RectTransform r = new RectTransform();
			r.go = go; r.lp = lp; r.lr = lr; r.ls = ls; r.parent_ = parent_; r.children = children;
			foreach (Transform c in children) c.parent_ = r;
			if ((object)parent_ != null) parent_.children[parent_.children.IndexOf(this)] = r;
			go.comps[go.comps.IndexOf(this)] = r;
			go.transform_ = r;
			dead = true;
			return r;
		}

		internal static Transform FindPath(Transform start, string path, bool inactive)
		{
			string[] parts = path.Split('/');
			if (path.StartsWith("/"))
			{
				foreach (GameObject g in PlayerLoop.roots.ToArray())
					if (g.name == parts[1] && (inactive || g.activeSelf_) && !g.dead)
					{
						Transform r = Walk(g.transform_, parts, 2, inactive);
						if ((object)r != null) return r;
					}
				return null;
			}
			if ((object)start != null) return Walk(start, parts, 0, inactive);
			foreach (GameObject g in PlayerLoop.roots.ToArray())
			{
				Transform r = Search(g.transform_, parts);
				if ((object)r != null) return r;
			}
			return null;
		}
		static Transform Walk(Transform t, string[] parts, int i, bool inactive)
		{
			while (i < parts.Length && parts[i] == "") i++;
			if (i == parts.Length) return t;
			foreach (Transform c in t.children)
				if (c.go.name == parts[i] && (inactive || c.go.activeSelf_))
				{
					Transform r = Walk(c, parts, i + 1, inactive);
					if ((object)r != null) return r;
				}
			return null;
		}
		static Transform Search(Transform t, string[] parts)
		{
			if (!t.go.activeSelf_ || t.go.dead) return null;
			if (t.go.name == parts[0]) { Transform r = Walk(t, parts, 1, false); if ((object)r != null) return r; }
			foreach (Transform c in t.children) { Transform r = Search(c, parts); if ((object)r != null) return r; }
			return null;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The size is sizeDelta alone, since there are no anchors; in Unity, rect matches
		/// sizeDelta only when the anchors coincide.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}
