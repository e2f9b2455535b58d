// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal static List<Camera> all = new List<Camera>();
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get
			{
				foreach (Camera c in all) if (!c.dead && c.enabled && c.go.tag == "MainCamera" && c.go.activeInHierarchy) return c;
				return null;
			}
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material sharedMaterial;
		[NonSerialized] bool own;
		public Material material
		{
			get
			{
				if (!own) { sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null); own = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = true; }
		}
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = sprite != null ? sprite.bounds.size : Vector3.zero, l = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x * l.x), Math.Abs(s.y * l.y), Math.Abs(s.z * l.z)));
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class GUISkin : Object { }

	public class Sprite : Object
	{
		public Rect rect = new Rect(0, 0, 100, 100);
		public float pixelsPerUnit = 100;
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			// Any name yields a shader, created and kept on first request, unlike Unity, which
			// returns null for a shader it cannot find.
			if (!known.TryGetValue(name, out s)) known[name] = s = new Shader { _name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		Material() { }
		public Material(Shader shader) { this.shader = shader; _name = shader != null ? shader.name : ""; }
		public Material(Material source) { color = source.color; shader = source.shader; _name = source.name; }
	}

	public class Canvas : Behaviour { }

	public class CanvasRenderer : Component
	{
		float alpha = 1;
		public void SetAlpha(float a) { alpha = a; }
		public float GetAlpha() { return alpha; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] internal string state;
		public void Play(string stateName) { Play(stateName, -1, 0); }
		/// <summary>
		/// Only records the state name; layer and normalizedTime are ignored and nothing is
		/// animated, unlike Unity, which plays that state.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
	}

	public class ParticleSystem : Component
	{
		// Plays from the start, as Unity's play on awake.
		[NonSerialized] bool playing = true, paused;
		public bool isPlaying { get { return playing && !paused; } }
		public bool isPaused { get { return paused; } }
		public void Play() { playing = true; paused = false; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { if (playing) paused = true; }
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { _name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute, loop;
		[NonSerialized] bool playing;
		[NonSerialized] double started;
		public bool isPlaying
		{
			get { return playing && clip != null && enabled && go.activeInHierarchy && (loop || Time.rt - started < clip.length); }
		}
		public void Play() { playing = true; started = Time.rt; }
		public void Stop() { playing = false; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			// Never returns null: a missing path still gives a new object named by that path,
			// unlike Unity, which returns null when nothing is found there.
			if (typeof(T).IsAssignableFrom(typeof(Sprite))) return (T)(Object)new Sprite { _name = path };
			T o = (T)Activator.CreateInstance(typeof(T), true);
			o.name = path;
			return o;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
