/*
 * Shows a message with a chosen button layout and routes clicks to callbacks given per call.
 * showPopup stores the actions and relabels the buttons. The external_ click handlers then hand
 * their stored action to press. Each showPopup call replaces all three callbacks, so an omitted
 * argument clears the earlier one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup window with a message and up to three buttons. A press hides the window first, then
/// runs that button's callback, which may open another popup.
/// </summary>
public class Popups : MonoBehaviour {
	public GameObject window;
	public Text message;
	public Button firstButton, secondButton, thirdButton;
	private System.Action first, second, third;

	public static string[] buttonLabels(ButtonSet buttons) {
		switch (buttons) {
		case ButtonSet.OK_NO: return new string[] { "OK", "NO" };
		case ButtonSet.OK_NO_LATER: return new string[] { "OK", "NO", "LATER" };
		case ButtonSet.GEM_VIDEO: return new string[] { "GEMS", "VIDEO", "GIVE UP" };
		default: return new string[] { "OK" };
		}
	}

	public static void setButton(Button button, string[] labels, int index) {
		// Buttons beyond the label count are hidden; e.g. OK_NO gives two labels, so thirdButton
		// at index 2 turns off.
		button.gameObject.SetActive(index < labels.Length);
		if (index < labels.Length)
			button.transform.Find("Text").GetComponent<Text>().text = labels[index];
	}

	public void showPopup(string text, ButtonSet buttons, System.Action first = null, System.Action second = null, System.Action third = null) {
		this.first = first;
		this.second = second;
		this.third = third;
		message.text = text;
		string[] labels = buttonLabels(buttons);
		setButton(firstButton, labels, 0);
		setButton(secondButton, labels, 1);
		setButton(thirdButton, labels, 2);
		window.SetActive(true);
	}

	public void external_first() {
		press(first);
	}

	public void external_second() {
		press(second);
	}

	public void external_third() {
		press(third);
	}

	void press(System.Action callback) {
		// Hiding first lets the callback call showPopup again without that new window being
		// hidden.
		window.SetActive(false);
		if (callback != null) callback();
	}
}
