// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static Vector3 mouse, accel;
		static Touch[] touchList = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int b) { return held[b]; }
		public static bool GetMouseButtonDown(int b) { return down[b]; }
		public static bool GetMouseButtonUp(int b) { return up[b]; }
		public static Vector3 mousePosition { get { return mouse; } set { mouse = value; } }
		public static Vector3 acceleration { get { return accel; } set { accel = value; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int i) { return touchList[i]; }

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void SetMouseButton(int b, bool isDown)
		{
			if (held[b] == isDown) return;
			held[b] = isDown;
			if (isDown) down[b] = true; else up[b] = true;
		}
		public static void SetMousePosition(Vector3 p) { mouse = p; }
		public static void SetTouches(params Touch[] t) { touchList = t ?? new Touch[0]; }
		public static void SetAcceleration(Vector3 a) { accel = a; }

		internal static void EndFrame()
		{
			keysDown.Clear();
			down = new bool[3]; up = new bool[3];
			if (touchList.Length == 0) return;
			List<Touch> l = new List<Touch>();
			foreach (Touch t in touchList)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch n = t;
				n.phase = TouchPhase.Stationary; n.deltaPosition = Vector2.zero;
				l.Add(n);
			}
			touchList = l.ToArray();
		}
		internal static void Clear()
		{
			keysDown.Clear(); held = new bool[3]; down = new bool[3]; up = new bool[3];
			mouse = accel = Vector3.zero; touchList = new Touch[0];
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280, unlike Unity, which reports the size of the actual screen or
		/// window.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout { get; set; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event Action quitting;
		public static bool isQuitRequested;
		public static string lastOpenedURL;
		/// <summary>
		/// Always Android and "1.0" in this stub, whatever it runs on; Unity reports the real
		/// platform and the version set for the build.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string version { get { return "1.0"; } }
		/// <summary>
		/// Only sets a flag and raises quitting; unlike Unity's player, nothing shuts down.
		/// </summary>
		public static void Quit() { isQuitRequested = true; if (quitting != null) quitting(); }
		public static void OpenURL(string url) { lastOpenedURL = url; Console.Out.WriteLine("OpenURL: " + url); }
		internal static void Log(object message, LogType type) { Log(message, type, ""); }
		internal static void Log(object message, LogType type, string stack)
		{
			string s = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(type + ": " + s + (stack == "" ? "" : "\n" + stack));
			if (logMessageReceived != null) logMessageReceived(s, stack, type);
		}
		internal static void Log(Exception ex)
		{
			if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
			Log(ex.GetType().FullName + ": " + ex.Message, LogType.Error, ex.StackTrace ?? "");
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message, LogType.Log); }
		/// <summary>
		/// The context object is ignored here; in Unity it links the message to that object in the
		/// editor console.
		/// </summary>
		public static void Log(object message, Object context) { Application.Log(message, LogType.Log); }
		public static void LogWarning(object message) { Application.Log(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { Application.Log(message, LogType.Warning); }
		public static void LogError(object message) { Application.Log(message, LogType.Error); }
		public static void LogError(object message, Object context) { Application.Log(message, LogType.Error); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;
		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values.Clear();
				if (file == null || !File.Exists(file)) return;
				foreach (string line in File.ReadAllLines(file))
				{
					int eq = line.IndexOf('=');
					if (eq < 0 || line.Length < eq + 3) continue;
					string k = Unesc(line.Substring(0, eq)), v = Unesc(line.Substring(eq + 3));
					char t = line[eq + 1];
					if (t == 'i') values[k] = int.Parse(v);
					else if (t == 'f') values[k] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
					else values[k] = v;
				}
			}
		}
		static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }
		static string Unesc(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
			}
			return b.ToString();
		}
		static void Write()
		{
			if (file == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				object v = kv.Value;
				string t = v is int ? "i" : v is float ? "f" : "s";
				string s = v is float ? ((float)v).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : v.ToString();
				b.Append(Esc(kv.Key)).Append('=').Append(t).Append(':').Append(Esc(s)).Append('\n');
			}
			File.WriteAllText(file, b.ToString());
		}
		static T Get<T>(string key, T def) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		/// <summary>
		/// Each change is written to the file at once when path is set, while Unity keeps changes
		/// in memory until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Write(); }
		public static void SetFloat(string key, float value) { values[key] = value; Write(); }
		public static void SetString(string key, string value) { values[key] = value ?? ""; Write(); }
		public static void DeleteKey(string key) { values.Remove(key); Write(); }
		public static void DeleteAll() { values.Clear(); Write(); }
		public static void Save() { Write(); }
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// The arguments are ignored and no Java object is made, unlike Unity, which creates one on
		/// Android.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { }
		public void Dispose() { }
	}
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }
	}
}
