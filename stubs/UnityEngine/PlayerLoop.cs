// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene, activeScene = "";
		public static int frameCount;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static GameObject[] DontDestroyOnLoadRoots() { return roots.FindAll(g => g.keep && !g.dead).ToArray(); }

		public static void Reset()
		{
			foreach (GameObject g in roots.ToArray()) Life.DestroyNow(g);
			roots.Clear(); behaviours.Clear(); pendingStart.Clear(); destroyQueue.Clear(); Coroutine.all.Clear();
			Physics2D.Clear(); Camera.all.Clear(); DG.Tweening.DOTween.Clear(); Input.Clear();
			pendingScene = null; activeScene = ""; frameCount = 0;
			Time.t = Time.ft = Time.rt = 0; Time.dt = Time.udt = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.inFixed = false;
			Application.isQuitRequested = false;
		}

		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds * 60));
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			// Every frame counts as exactly 1/60 of a second, however long it really took, unlike
			// Unity, which measures the time between frames.
			Time.udt = 1f / 60f; Time.rt += Time.udt;
			Time.dt = Time.udt * Time.timeScale; Time.t += Time.dt;
			RunStarts();
			while (Time.ft + Time.fixedDeltaTime <= Time.t + 1e-7)
			{
				Time.ft += Time.fixedDeltaTime;
				Time.inFixed = true;
				CallAll(c => c.fixedUpdate);
				Physics2D.Step(Time.fixedDeltaTime);
				Coroutine.Resume(Coroutine.Fixed);
				Time.inFixed = false;
			}
			RunStarts();
			CallAll(c => c.update);
			Coroutine.Resume(Coroutine.NextFrame);
			DG.Tweening.DOTween.Step(Time.dt, Time.udt);
			CallAll(c => c.lateUpdate);
			CallAll(c => c.onGUI);
			Coroutine.Resume(Coroutine.EndOfFrame);
			while (destroyQueue.Count > 0)
			{
				Object[] q = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in q) Life.DestroyNow(o);
			}
			if (pendingScene != null)
			{
				string n = pendingScene;
				pendingScene = null;
				foreach (GameObject g in roots.ToArray()) if (!g.keep) Life.DestroyNow(g);
				activeScene = n;
				scenes[n]();
			}
			Input.EndFrame();
		}

		// One callback of every started, live behaviour.
		static void CallAll(Func<Life.Callbacks, System.Reflection.MethodInfo> pick)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (pick(mb.cb) != null && mb.live && mb.started && !mb.dead) Life.Call(mb, pick(mb.cb), null);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10 && pendingStart.Count > 0; pass++)
			{
				MonoBehaviour[] q = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in q)
				{
					if (mb.dead || mb.started || !mb.live) continue;
					mb.started = true;
					Life.Call(mb, mb.cb.start, null);
				}
			}
		}
	}

	public static class Time
	{
		internal static double t, ft, rt;
		internal static float dt, udt;
		internal static bool inFixed;
		static float scale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)(inFixed ? ft : t); } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float fixedTime { get { return (float)ft; } }
		public static float unscaledTime { get { return (float)rt; } }
		public static float unscaledDeltaTime { get { return udt; } }
		/// <summary>
		/// Advances only with simulated frames, unlike Unity, where it is wall-clock time since
		/// startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)rt; } }
		public static int frameCount { get { return PlayerLoop.frameCount; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string n;
		public string name { get { return n; } }
		public GameObject[] GetRootGameObjects() { return PlayerLoop.roots.FindAll(g => !g.keep && !g.dead).ToArray(); }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { n = PlayerLoop.activeScene }; }
		public static void LoadScene(string sceneName)
		{
			if (!PlayerLoop.scenes.ContainsKey(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings."); return; }
			PlayerLoop.pendingScene = sceneName;
		}
	}
}
