/*
 * Lets the player choose tilt or button controls. SetTilt and SetButtons store the choice in
 * CarrotPrefs.ControlsSwitched, and SetColors then marks the chosen image with colorOn and the
 * other with colorOff.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ControlModeSettings : MonoBehaviour {

    public Image tilt;
    public Image buttons;
    public Color colorOff;
    public Color colorOn;
	public void OnEnable()
	{
		SetColors();
	}

	private void SetColors()
	{
		bool isButtons = CarrotPrefs.ControlsSwitched;
        tilt.color = isButtons ? colorOff : colorOn;
        buttons.color = isButtons ? colorOn : colorOff;
	}

	public void SetTilt()
	{
        CarrotPrefs.ControlsSwitched = false;
        SetColors();
	}

	public void SetButtons()
	{
        CarrotPrefs.ControlsSwitched = true;
        SetColors();
	}

}
