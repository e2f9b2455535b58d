// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// isDone is always true here, so code that waits on a load goes on at once; in Unity it stays
	/// false until the operation has finished.
	/// </summary>
	public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

	public sealed class Coroutine : YieldInstruction
	{
		internal const int NextFrame = 0, Seconds = 1, Fixed = 2, EndOfFrame = 3, Child = 4;
		internal static List<Coroutine> all = new List<Coroutine>();
		IEnumerator it;
		MonoBehaviour owner;
		string method;
		internal bool done;
		int kind, frame;
		double until;
		Coroutine inner;
		List<Coroutine> waiters;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator it, string method)
		{
			if (it == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { it = it, owner = owner, method = method };
			all.Add(c);
			if (owner.coroutines == null) owner.coroutines = new List<Coroutine>();
			owner.coroutines.Add(c);
			c.Step();
			return c;
		}

		void Step()
		{
			while (!done)
			{
				bool more;
				try { more = it.MoveNext(); }
				catch (Exception ex) { Application.Log(ex); more = false; }
				if (done) return;
				if (!more) { Finish(); return; }
				object y = it.Current;
				frame = PlayerLoop.frameCount;
				Coroutine c = y as Coroutine;
				if (y is IEnumerator) c = inner = Start(owner, (IEnumerator)y, null);
				if (c != null)
				{
					if (c.done) continue;
					kind = Child;
					if (c.waiters == null) c.waiters = new List<Coroutine>();
					c.waiters.Add(this);
				}
				else if (y is WaitForSeconds) { kind = Seconds; until = Time.t + ((WaitForSeconds)y).seconds; }
				else if (y is WaitForFixedUpdate) kind = Fixed;
				else if (y is WaitForEndOfFrame) kind = EndOfFrame;
				else kind = NextFrame;
				return;
			}
		}

		void Finish()
		{
			End();
			if (waiters != null) foreach (Coroutine w in waiters) if (!w.done) w.Step();
		}
		void End()
		{
			done = true;
			if (owner.coroutines != null) owner.coroutines.Remove(this);
		}

		internal static void Resume(int phase)
		{
			if (all.Count == 0) return;
			foreach (Coroutine c in all.ToArray())
			{
				if (c.done || c.kind == Child) continue;
				bool due = phase == NextFrame ? (c.kind == NextFrame && c.frame < PlayerLoop.frameCount) || (c.kind == Seconds && c.frame < PlayerLoop.frameCount && Time.t >= c.until - 1e-9) : c.kind == phase;
				if (due) c.Step();
			}
			all.RemoveAll(x => x.done);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator it, Coroutine co, string method)
		{
			if (owner.coroutines == null) return;
			foreach (Coroutine c in owner.coroutines.ToArray())
				if (c == co || (it != null && c.it == it) || (method != null && c.method == method)) c.Kill();
		}
		void Kill()
		{
			End();
			if (inner != null && !inner.done) inner.Kill();
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			if (owner.coroutines == null || owner.coroutines.Count == 0) return;
			foreach (Coroutine c in owner.coroutines.ToArray()) c.End();
		}
	}
}
