/*
 * Holds one skin's name, sprite, material, HP, multipliers, unlock prices and the Points4boss,
 * Points4enemy, Coins4boss and Coins4enemy values; isAvailable hands this skin to
 * CoinShop.isSkinUnlocked and returns its answer.
 */
using UnityEngine;

/// <summary>
/// Skin data on GameTemplates/Skins/<skinCodename>; the GameObject's name is the codename.
/// </summary>
public class SkinDescriptor : MonoBehaviour {
	public string skinCodename;
	public string skinName;
	public Sprite spriteRight;
	public int HP = 3;
	public int coinsMultiplier = 1;
	public int scoreMultiplier = 1;
	public int damageMultiplier = 1;
	public float jumpMultiplier = 1f;
	public int freeRevive;
	public int coinsToUnlock;
	public int gemsToUnlock;
	public int Points4boss;
	public int Points4enemy;
	public int Coins4boss;
	public int Coins4enemy;
	public Material skinMaterial;

	public bool isAvailable() {
		return CoinShop.isSkinUnlocked(this);
	}
}
