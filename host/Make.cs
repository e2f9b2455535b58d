using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Builders' shorthand for "an object with these components at this path": the host's part of a scene file.
static class Make
{
	// A new object under parent; a root is created inactive, so nothing in it wakes before the builder activates it.
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
			go.SetActive(false);
		else
		{
			go.transform.SetParent(parent, false);
			go.SetActive(active);
		}
		return go;
	}

	// The object at a "a/b/c" path under parent, creating what is missing.
	public static GameObject Path(Transform parent, string path)
	{
		foreach (string part in path.Split('/'))
		{
			Transform t = parent.Find(part);
			parent = t != null ? t : Obj(part, parent).transform;
		}
		return parent.gameObject;
	}

	public static T Comp<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}

	public static Text Text(Transform parent, string name, string text)
	{
		Text t = Comp<Text>(Path(parent, name));
		t.text = text;
		return t;
	}

	public static Button Button(Transform parent, string name, string label, UnityAction onClick)
	{
		GameObject go = Path(parent, name);
		Button b = Comp<Button>(go);
		Comp<Image>(go);
		if (label != null)
			Text(go.transform, "Text", label);
		if (onClick != null)
			b.onClick.AddListener(onClick);
		return b;
	}

	public static Toggle Toggle(Transform parent, string name, UnityAction<bool> onChange)
	{
		Toggle t = Comp<Toggle>(Path(parent, name));
		if (onChange != null)
			t.onValueChanged.AddListener(onChange);
		return t;
	}
}
