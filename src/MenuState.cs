/// <summary>
/// Seven named menu states, MAIN through MODE, with implicit values 0 to 6.
/// </summary>
public enum MenuState {
	MAIN,
	HERO,
	WEAPON,
	LEVEL_SELECT,
	SHOP,
	OPTIONS,
	MODE
}
