/*
 * Shows a help overlay for the active control scheme. Each time the object is enabled, it reads
 * CarrotPrefs.ControlsSwitched, swaps the infographic sprite, shows only that scheme's caption and
 * plays the DOTween animation with the matching id.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ControlModeOverlay : MonoBehaviour {

    public Image infografika;
    public Sprite grafikaTilt;
    public Sprite grafikaButtons;
    public GameObject ContinueButton;
    public Text tiltText;
    public Text buttonsText;
    public GameObject arrows;

	// Use this for initialization
	void OnEnable () {
        SetInfografika();
	}
	
    public void SetInfografika()
    {
        // True means button controls and false means tilt. The arrows are shown only for buttons.
        if (CarrotPrefs.ControlsSwitched)
        {
            // Only this mode's overlay flag is cleared, so the tilt overlay flag keeps its value.
            CarrotPrefs.ShowControlOverlayButtons = false;
            infografika.sprite = grafikaButtons;
            buttonsText.gameObject.SetActive(true);
            tiltText.gameObject.SetActive(false);
            arrows.SetActive(true);
            // This needs a DOTweenAnimation component on the infographic image.
            infografika.GetComponent<DOTweenAnimation>().DOPlayById("buttons");
        }
        else
        {
            CarrotPrefs.ShowControlOverlayTilt = false;
            infografika.sprite = grafikaTilt;
            tiltText.gameObject.SetActive(true);
            buttonsText.gameObject.SetActive(false);
            arrows.SetActive(false);
            infografika.GetComponent<DOTweenAnimation>().DOPlayById("tilt");
        }
    }
}
