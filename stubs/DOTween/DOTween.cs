// Stand-in for DOTween (DG.Tweening): a plain replacement so the scripts run here; not DOTween.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public class Tween
	{
		internal Object target;
		internal float duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool unscaled, started, linear, killed;
		internal Action begin;
		internal Action<float, int> apply;

		internal void Apply()
		{
			int loop = duration > 0 ? (int)(elapsed / duration) : int.MaxValue;
			bool complete = loops >= 0 && loop >= loops;
			if (duration <= 0 && loops < 0) complete = true;
			float p = complete ? 1 : (elapsed - loop * duration) / duration;
			if (complete) loop = Math.Max(0, loops - 1);
			if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
			apply(linear ? p : p * (2 - p), loopType == LoopType.Incremental ? loop : 0);
			if (complete) killed = true;
		}
	}
	public class Tweener : Tween { }
	public class Sequence : Tween { }

	public static class DOTween
	{
		static List<Tween> tweens = new List<Tween>();
		/// <summary>
		/// Init sets nothing up and returns null in this stub, while DOTween's Init returns an
		/// object for chaining further settings.
		/// </summary>
		public static object Init() { return null; }

		internal static T Add<T>(T t, Object target, float duration, Action begin, Action<float, int> apply) where T : Tween
		{
			t.target = target; t.duration = duration; t.begin = begin; t.apply = apply;
			tweens.Add(t);
			return t;
		}
		internal static void Step(float dt, float udt)
		{
			if (tweens.Count == 0) return;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.killed) continue;
				if (t.target == null) { t.killed = true; continue; }
				if (!t.started) { t.started = true; t.begin(); }
				t.elapsed += t.unscaled ? udt : dt;
				t.Apply();
			}
			tweens.RemoveAll(t => t.killed);
		}
		internal static int Kill(object target, bool complete)
		{
			int n = 0;
			foreach (Tween t in tweens)
			{
				if (t.killed || !ReferenceEquals(t.target, target)) continue;
				if (complete && t.loops >= 0)
				{
					if (!t.started) { t.started = true; t.begin(); }
					t.elapsed = t.duration * t.loops;
					t.Apply();
				}
				t.killed = true;
				n++;
			}
			return n;
		}
		internal static void Clear() { tweens.Clear(); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
	}

	public static class ShortcutExtensions
	{
		internal static Tweener V3(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			Vector3 from = Vector3.zero;
			return DOTween.Add(new Tweener(), target, duration, () => from = get(), (e, loop) => set(from + (end - from) * (loop + e)));
		}
		static Tweener F(Object target, Func<float> get, Action<float> set, float end, float duration)
		{
			float from = 0;
			return DOTween.Add(new Tweener(), target, duration, () => from = get(), (e, loop) => set(from + (end - from) * (loop + e)));
		}
		internal static Tweener C(Object target, Func<Color> get, Action<Color> set, Color end, float duration)
		{
			Color from = end;
			return DOTween.Add(new Tweener(), target, duration, () => from = get(), (e, loop) => set(Color.Lerp(from, end, e)));
		}
		static Tweener Rot(Transform t, bool local, Vector3 end, float duration, RotateMode mode)
		{
			Vector3 from = Vector3.zero, to = end;
			return DOTween.Add(new Tweener(), t, duration, () =>
			{
				from = local ? t.localEulerAngles : t.eulerAngles;
				// Only Fast takes the shortest turn on each axis. Every other mode here,
				// WorldAxisAdd and LocalAxisAdd included, turns straight to endValue, whereas
				// DOTween's Add modes add endValue to the current rotation.
				if (mode == RotateMode.Fast) to = new Vector3(from.x + Mathf.DeltaAngle(from.x, end.x), from.y + Mathf.DeltaAngle(from.y, end.y), from.z + Mathf.DeltaAngle(from.z, end.z));
			}, (e, loop) =>
			{
				Quaternion q = Quaternion.Euler(from + (to - from) * (loop + e));
				if (local) t.localRotation = q; else t.rotation = q;
			});
		}
		static Tweener Shake(Transform t, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
		{
			Vector3 from = Vector3.zero;
			Vector3[] pts = null;
			Tweener tw = DOTween.Add(new Tweener(), t, duration, () =>
			{
				from = get();
				int n = Math.Max(2, (int)(vibrato * duration));
				pts = new Vector3[n + 1];
				float a = UnityEngine.Random.Range(0f, 360f);
				for (int i = 1; i < n; i++)
				{
					a += 180 + UnityEngine.Random.Range(-randomness, randomness);
					float r = a * Mathf.Deg2Rad, k = fadeOut ? 1 - (float)i / n : 1;
					pts[i] = Vector3.Scale(strength, new Vector3(Mathf.Cos(r), Mathf.Sin(r), Mathf.Sin(r * 0.5f))) * k;
				}
			}, (e, loop) =>
			{
				float x = e * (pts.Length - 1);
				int i = Math.Min((int)x, pts.Length - 2);
				set(from + Vector3.LerpUnclamped(pts[i], pts[i + 1], x - i));
			});
			tw.linear = true;
			return tw;
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration) { return V3(t, () => t.localScale, v => t.localScale = v, new Vector3(endValue, endValue, endValue), duration); }
		/// <summary>
		/// The snapping argument is ignored here, as it is in DOLocalMoveY, DOShakePosition and
		/// DOJump. In DOTween, passing true rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return F(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration);
		}
		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return F(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);
		}
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rot(t, false, endValue, duration, mode); }
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rot(t, true, endValue, duration, mode); }
		public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			return Shake(t, () => t.localPosition, v => t.localPosition = v, duration, new Vector3(strength, strength, 0), vibrato, randomness, fadeOut);
		}
		public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			return Shake(t, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
		}
		public static Tweener DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			return Shake(t, () => t.localScale, v => t.localScale = v, duration, strength, vibrato, randomness, fadeOut);
		}
		public static Sequence DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			Sequence s = DOTween.Add(new Sequence(), t, duration, () => from = t.position, (e, loop) =>
			{
				float f = e * Math.Max(1, numJumps);
				f -= (float)Math.Floor(f);
				Vector3 p = Vector3.LerpUnclamped(from, endValue, e);
				p.y += jumpPower * 4 * f * (1 - f);
				t.position = p;
			});
			s.linear = true;
			return s;
		}
		public static Tweener DOColor(this Graphic g, Color endValue, float duration) { return C(g, () => g.color, c => g.color = c, endValue, duration); }
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
	}

	public enum DOTweenAnimationType { None, Move, LocalMove, Scale, Fade }

	/// <summary>
	/// Only Move, LocalMove, Scale and Fade (on a Graphic only) are played, and only through
	/// DOPlayById. Unlike DOTween's component, nothing here plays on its own at start.
	/// </summary>
	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public DOTweenAnimationType animationType;
		public Vector3 endValueV3;
		public float endValueFloat, duration = 1;
		public int loops = 1;
		public LoopType loopType;
		[NonSerialized] Tween tween;

		public void DOPlayById(string id)
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>()) if (a.id == id) a.Play();
		}

		void Play()
		{
			if (tween != null && !tween.killed) return;
			Transform t = transform;
			Graphic g = GetComponent<Graphic>();
			switch (animationType)
			{
			case DOTweenAnimationType.Move: tween = ShortcutExtensions.V3(t, () => t.position, v => t.position = v, endValueV3, duration); break;
			case DOTweenAnimationType.LocalMove: tween = ShortcutExtensions.V3(t, () => t.localPosition, v => t.localPosition = v, endValueV3, duration); break;
			case DOTweenAnimationType.Scale: tween = ShortcutExtensions.V3(t, () => t.localScale, v => t.localScale = v, endValueV3, duration); break;
			case DOTweenAnimationType.Fade:
				if (g == null) return;
				Color c = g.color; c.a = endValueFloat;
				tween = ShortcutExtensions.C(g, () => g.color, x => g.color = x, c, duration); break;
			default: return;
			}
			tween.SetLoops(loops, loopType);
		}
	}
}
