/// <summary>
/// Popup button layouts; Popups.buttonLabels gives INPUT_OK, like OK, one label.
/// </summary>
public enum ButtonSet {
	OK,
	OK_NO,
	OK_NO_LATER,
	GEM_VIDEO,
	INPUT_OK
}
