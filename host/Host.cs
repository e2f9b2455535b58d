/*
 * Drives the game from text commands. Start sets preference defaults and layer settings, registers
 * the two scene builders under their scene names, loads the menu and runs a tenth of a second of
 * frames. Do turns one command into simulated input, such as a button click, key press, touch,
 * drag, tilt or typed text, or into a timed run of the loop. Apart from wait, screen and quit, it
 * then runs another 0.1 s and returns Screen's report. Screen walks the active objects in
 * hierarchy order and lists every non-blank text, followed by a line on the player and the level's
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The Unity player's part: project settings, the two scene builders, the loop, and the user's commands.
public static class Host
{
	/// <summary>
	/// The builders are registered before LoadScene("Menu"), so the loop has a builder for the
	/// scene it is asked to load.
	/// </summary>
	public static void Start(string prefsPath)
	{
		PlayerLoop.Reset();
		PlayerPrefs.path = prefsPath;
		// Defaults are written only when the key is absent, so a saved off choice survives a
		// restart.
		if (!PlayerPrefs.HasKey("isMusic"))
			PlayerPrefs.SetInt("isMusic", 1);
		if (!PlayerPrefs.HasKey("isSfx"))
			PlayerPrefs.SetInt("isSfx", 1);
		// Layer 11 is the one Templates puts the player on, and 17 is the layer of its effects.
		LayerMask.SetLayerName(11, "Player");
		LayerMask.SetLayerName(16, "GarbageCollector");
		// Effects (layer 17) have a collider only so that the garbage bar retires them: the player passes through them.
		Physics2D.IgnoreLayerCollision(11, 17);
		PlayerLoop.RegisterScene("Menu", MenuScene.Build);
		PlayerLoop.RegisterScene("MainGameplayScene", GameplayScene.Build);
		SceneManager.LoadScene("Menu");
		PlayerLoop.Run(0.1f);
	}

	public static string Do(string command)
	{
		// The command is split at most once. "drag 1 2 3 4" gives "drag" and the argument "1 2 3
		// 4", while "click" alone gives an empty argument.
		string[] words = command.Trim().Split(new char[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		// Parsed for every command. A non-numeric argument such as "PlayButton" gives null, which
		// only the numeric commands check.
		float[] n = Numbers(arg);
		switch (words[0])
		{
			case "click":
				GameObject go = Target(arg);
				if (go == null)
					return "no active button or toggle: " + arg + "\n";
				Button b = go.GetComponent<Button>();
				// Target returns only objects with a Button or a Toggle, so s is never null here.
				Selectable s = b != null ? b : go.GetComponent<Toggle>();
				if (!s.interactable)
					return arg + " is not interactable\n";
				if (b != null)
					Press(go.transform.position + new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0), b);
				else
					((Toggle)s).isOn = !((Toggle)s).isOn;
				break;
			case "key":
				KeyCode k;
				if (!Enum.TryParse(arg, true, out k))
					return "unknown key: " + arg + "\n";
				Input.PressKey(k);
				break;
			case "touch":
				if (n == null || n.Length != 2)
					return "usage: touch <x> <y>\n";
				// With 0 steps both loops in Drag are skipped, so a touch is one Began frame and
				// one Ended frame at the same point.
				Drag(new Vector3(n[0], n[1], 0), new Vector3(n[0], n[1], 0), 0);
				break;
			case "drag":
				if (n == null || n.Length != 4)
					return "usage: drag <x1> <y1> <x2> <y2>\n";
				// Five steps give 12 frames: one Began, five Moved along the line, five Stationary
				// at the end point, and one Ended.
				Drag(new Vector3(n[0], n[1], 0), new Vector3(n[2], n[3], 0), 5);
				break;
			case "tilt":
				if (n == null || n.Length != 1)
					return "usage: tilt <x>\n";
				Input.SetAcceleration(new Vector3(n[0], 0, 0));
				break;
			case "type":
				InputField f = null;
				// Takes the first active InputField in hierarchy order and ignores any later ones.
				foreach (GameObject o in Active())
					if (f == null && o.GetComponent<InputField>() != null)
						f = o.GetComponent<InputField>();
				if (f == null)
					return "no active input field\n";
				f.text = arg;
				break;
			case "wait":
				if (n == null || n.Length != 1)
					return "usage: wait <seconds>\n";
				// Returns straight away, so a wait adds no extra 0.1 s after its own run.
				PlayerLoop.Run(n[0]);
				return Screen();
			case "screen":
				return Screen();
			case "quit":
				// Raises Application.quitting, which Program listens to in order to stop reading
				// commands.
				Application.Quit();
				return "";
			default:
				return "unknown command: " + command + "\n";
		}
		PlayerLoop.Run(0.1f);
		return Screen();
	}

	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Active())
		{
			Text t = go.GetComponent<Text>();
			InputField f = go.GetComponent<InputField>();
			// A Text is preferred when an object has both a Text and an InputField.
			string text = t != null ? t.text : f != null ? f.text : null;
			// Objects named Text are reported under their parent's name, so PlayButton's label
			// comes out as "PlayButton: Play". Line breaks are flattened into spaces so that each
			// object stays on one line.
			if (!string.IsNullOrWhiteSpace(text))
				sb.Append(go.name == "Text" && go.transform.parent != null ? go.transform.parent.name : go.name).Append(": ").Append(text.Replace("\r", "").Replace("\n", " ")).Append('\n');
		}
		// FindGameObjectWithTag finds only active objects. In the menu there is no GAMELOGIC, so
		// no World line is written.
		GameObject logic = GameObject.FindGameObjectWithTag("GAMELOGIC");
		GameControl gc = logic != null ? logic.GetComponent<GameControl>() : null;
		if (gc != null)
		{
			sb.Append("World: ");
			GameObject p = gc.playerInstance;
			if (p != null && p.activeInHierarchy)
				sb.AppendFormat(CultureInfo.InvariantCulture, "player ({0:0.0}, {1:0.0}) HP {2}, ", p.transform.position.x, p.transform.position.y, p.GetComponent<MyPlayer>()._HP);
			else
				sb.Append("no player, ");
			// The fraction is shown as a whole percentage, so 0.456 becomes "46 %".
			sb.AppendFormat(CultureInfo.InvariantCulture, "progress {0:0} %, coins {1}\n", gc.progressPercent * 100, CarrotPrefs.CoinsAmount);
		}
		return sb.ToString();
	}

	// Active objects in hierarchy order: the active scene's roots, then the kept ones.
	static List<GameObject> Active()
	{
		List<GameObject> list = new List<GameObject>();
		// GetRootGameObjects also returns inactive roots, and Walk drops those.
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
			Walk(root.transform, list);
		foreach (GameObject root in PlayerLoop.DontDestroyOnLoadRoots())
			Walk(root.transform, list);
		return list;
	}

	static void Walk(Transform t, List<GameObject> list)
	{
		// Skipping an inactive object also skips its whole subtree, so only objects active in the
		// hierarchy are listed.
		if (!t.gameObject.activeSelf)
			return;
		list.Add(t.gameObject);
		foreach (Transform c in t)
			Walk(c, list);
	}

	// A button or toggle by Find path, else the first active one whose path ends with the argument.
	static GameObject Target(string arg)
	{
		// GameObject.Find accepts a full path such as "Canvas/Menu/MainMenu/PlayButton". An empty
		// argument skips it, so an empty click finds nothing.
		GameObject go = arg.Length > 0 ? GameObject.Find(arg) : null;
		if (Clickable(go))
			return go;
		foreach (GameObject o in Active())
			if (Clickable(o) && (o.name == arg || Path(o).EndsWith("/" + arg)))
				return o;
		return null;
	}

	static bool Clickable(GameObject go)
	{
		return go != null && go.activeInHierarchy && (go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null);
	}

	static string Path(GameObject go)
	{
		string p = go.name;
		// Builds the path by prepending each ancestor's name up to the root.
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			p = t.name + "/" + p;
		return p;
	}

	// A pointer press at the button's place, released on the next frame with the click, as a user's tap.
	static void Press(Vector3 at, Button b)
	{
		Input.SetMousePosition(at);
		Input.SetMouseButton(0, true);
		PlayerLoop.Frame();
		// onClick is invoked directly after the pressed frame, instead of waiting for an event
		// system to turn the press into a click. The release is only recorded here and takes
		// effect on the next frame Do runs.
		b.onClick.Invoke();
		Input.SetMouseButton(0, false);
	}

	// Press at from, move there in steps frames, hold a few frames, release at to; as mouse and as one finger.
	static void Drag(Vector3 from, Vector3 to, int steps)
	{
		Pointer(from, TouchPhase.Began, true);
		for (int i = 1; i <= steps; i++)
			Pointer(Vector3.Lerp(from, to, (float)i / steps), TouchPhase.Moved, true);
		for (int i = 0; i < steps; i++)
			Pointer(to, TouchPhase.Stationary, true);
		Pointer(to, TouchPhase.Ended, false);
		// Called with no touches, so frames after the release see no finger.
		Input.SetTouches();
	}

	static void Pointer(Vector3 at, TouchPhase phase, bool down)
	{
		Touch t = new Touch();
		// The same finger id is used on every frame, so the whole gesture reads as one finger.
		t.fingerId = 0;
		t.position = at;
		t.phase = phase;
		Input.SetTouches(t);
		Input.SetMousePosition(at);
		Input.SetMouseButton(0, down);
		PlayerLoop.Frame();
	}

	static float[] Numbers(string arg)
	{
		// Repeated spaces give no empty parts. An empty argument gives a zero-length array, not
		// null, so "touch" alone fails the length check.
		string[] parts = arg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float[] n = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]))
				return null;
		return n;
	}
}
