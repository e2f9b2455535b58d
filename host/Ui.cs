/*
 * Builds both popup windows in code and wires each to its component on the owner. Window creates
 * the message text and three buttons under the canvas, with each button's click handler bound to
 * the component's external_ method. The component's fields are then filled by finding those same
 * children by name, so names given to Make must match the names passed to Find.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The two popup windows the code opens (Popups, SmallPopups): components on the owner, windows under the canvas.
static class Ui
{
	public static void Popups(GameObject owner, Transform canvas)
	{
		Popups p = Make.Comp<Popups>(owner);
		// The method groups become UnityAction delegates bound to this p, so the component must
		// exist before its window is built.
		GameObject w = Window(canvas, "Popup", p.external_first, p.external_second, p.external_third);
		p.window = w;
		// Find returns null for a renamed child, and GetComponent on that null then throws.
		p.message = w.transform.Find("Message").GetComponent<Text>();
		p.firstButton = Part<Button>(w, "First");
		p.secondButton = Part<Button>(w, "Second");
		p.thirdButton = Part<Button>(w, "Third");

		SmallPopups s = Make.Comp<SmallPopups>(owner);
		w = Window(canvas, "SmallPopup", s.external_first, s.external_second, s.external_third);
		s.window = w;
		s.message = w.transform.Find("Message").GetComponent<Text>();
		s.firstButton = Part<Button>(w, "First");
		s.secondButton = Part<Button>(w, "Second");
		s.thirdButton = Part<Button>(w, "Third");
		// Only SmallPopups gets an input field, on a child named Input.
		s.input = Make.Comp<InputField>(Make.Path(w.transform, "Input"));
	}

	static GameObject Window(Transform canvas, string name, UnityAction first, UnityAction second, UnityAction third)
	{
		GameObject w = Make.Obj(name, canvas, false);
		Make.Comp<Image>(w);
		Make.Text(w.transform, "Message", "");
		// These labels hold only until Popups.showPopup relabels them from a ButtonSet.
		Make.Button(w.transform, "First", "OK", first);
		Make.Button(w.transform, "Second", "No", second);
		Make.Button(w.transform, "Third", "Later", third);
		return w;
	}

	static T Part<T>(GameObject w, string name) where T : Component
	{
		return w.transform.Find(name).GetComponent<T>();
	}
}
