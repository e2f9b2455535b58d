using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The small popup: like Popups, plus a text input shown for INPUT_OK. The input keeps its text
/// when the popup closes, so the OK callback can read it.
/// </summary>
public class SmallPopups : MonoBehaviour {
	public GameObject window;
	public Text message;
	public Button firstButton, secondButton, thirdButton;
	public InputField input;
	private System.Action first, second, third;

	public void showPopup(string text, ButtonSet buttons, System.Action first = null, System.Action second = null, System.Action third = null) {
		this.first = first;
		this.second = second;
		this.third = third;
		message.text = text;
		string[] labels = Popups.buttonLabels(buttons);
		Popups.setButton(firstButton, labels, 0);
		Popups.setButton(secondButton, labels, 1);
		Popups.setButton(thirdButton, labels, 2);
		if (input != null) input.gameObject.SetActive(buttons == ButtonSet.INPUT_OK);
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
		window.SetActive(false);
		if (callback != null) callback();
	}
}
