/*
 * Spends and credits the coin and gem balances stored by CarrotPrefs and tracks which levels,
 * skins and weapons are unlocked. Each check looks at the item's price first: anything that costs
 * nothing counts as unlocked, and a priced item needs a saved flag. Levels keep that flag as a raw
 * PlayerPrefs int under "lvllock_" plus the codename, while skins and weapons use the CarrotPrefs
 * lock flags. The string overloads look up a descriptor through GameControl.Instance.gameTemplates
 * and pass it to the descriptor overloads.
 */
using UnityEngine;

public class CoinShop : MonoBehaviour {
    /// <summary>
    /// Value that marks a level as unlocked; isLevelUnlocked accepts only this exact number.
    /// </summary>
    const int LVLLOCK_UNLOCKED = 16;
    const int SKINLOCK_UNLOCKED = 32;
    const int WEAPONLOCK_UNLOCKED = 1;

	static public void setCoinsAmount(int value) {
		CarrotPrefs.CoinsAmount = value;
	}
	
	static public bool takeCoins(int ammount) {
		int coins = CarrotPrefs.CoinsAmount;
		// Checks before deducting, so a short balance leaves coins untouched, e.g. 50 coins
		// against a price of 80 returns false with 50 kept.
		if (coins >= ammount) {
			CarrotPrefs.CoinsAmount -= ammount;
			return true;
		} else {
			return false;
		}
	}
	
	static public void addCoins(int amount) {
		CarrotPrefs.CoinsAmount += amount;
    }

    static public bool isLevelUnlocked(string levelCodename) {
        LevelDescriptor desc = GameControl.Instance.gameTemplates.getLevelDescriptor(levelCodename);
        return isLevelUnlocked(desc);
    }
    static public bool isLevelUnlocked(LevelDescriptor desc) {
        // A level with coinsToUnlock of 0 or less is open without any saved flag.
        if (desc.coinsToUnlock > 0) {
            if (PlayerPrefs.GetInt("lvllock_" + desc.codename) == LVLLOCK_UNLOCKED) {
                return true;
            } else {
                return false;
            }
        }
        return true;
    }

    static public void unlockLevel(string levelCodename) {
        PlayerPrefs.SetInt("lvllock_" + levelCodename, LVLLOCK_UNLOCKED);
    }

    static public void unlockLevel(LevelDescriptor desc) {
        unlockLevel(desc.codename);
    }
	
	static public bool unlockLevelWithCoins(LevelDescriptor desc) {
		// The level flag is written only after takeCoins succeeds.
		if (takeCoins(desc.coinsToUnlock)) {
			unlockLevel(desc);
			return true;
		}
		return false;
    }

    static public bool isSkinUnlocked(string skinCodename) {
        SkinDescriptor desc = GameControl.Instance.gameTemplates.getSkinDescriptor(skinCodename);
        return isSkinUnlocked(desc);
    }
    static public bool isSkinUnlocked(SkinDescriptor desc) {
        if (desc.coinsToUnlock > 0 || desc.gemsToUnlock > 0) {
            if (CarrotPrefs.GetSkinLock(desc.skinCodename)) {
                return true;
            } else {
                return false;
            }
        }
        return true;
    }

    static public void unlockSkin(string skinCodename) {
        CarrotPrefs.SetSkinLock(skinCodename, true);
    }

    static public void unlockSkin(SkinDescriptor desc) {
        unlockSkin(desc.skinCodename);
    }

    static public bool unlockSkinWithCoins(SkinDescriptor desc) {
        // Both balances must cover their prices before either is deducted, e.g. 100 coins and 2
        // gems against a price of 80 coins and 3 gems returns false and spends nothing.
        if (desc.coinsToUnlock <= CarrotPrefs.CoinsAmount && desc.gemsToUnlock <= CarrotPrefs.GemsAmout) {
            CarrotPrefs.CoinsAmount -= desc.coinsToUnlock;
            CarrotPrefs.GemsAmout -= desc.gemsToUnlock;
            unlockSkin(desc);
            return true;
        }
        return false;
    }

    static public bool isWeaponUnlocked(string weaponCodename) {
        WeaponDescriptor desc = GameControl.Instance.gameTemplates.getWeaponDescriptor(weaponCodename);
        return isWeaponUnlocked(desc);
    }
    static public bool isWeaponUnlocked(WeaponDescriptor desc) {
        if (desc.coinsToUnlock > 0 || desc.gemsToUnlock>0) {
            if (CarrotPrefs.GetWeaponLock(desc.weaponCodename)) {
                return true;
            } else {
                return false;
            }
        }
        return true;
    }

    static public void unlockWeapon(string weaponCodename) {
        CarrotPrefs.SetWeaponLock(weaponCodename, true);
    }

    static public void unlockWeapon(WeaponDescriptor desc) {
        unlockWeapon(desc.weaponCodename);
    }

    static public bool unlockWeaponWithCoins(WeaponDescriptor desc) {
        // Same rule as for skins: coins and gems are both checked first, then both are deducted
        // and the weapon flag is set.
        if (desc.coinsToUnlock <= CarrotPrefs.CoinsAmount && desc.gemsToUnlock <= CarrotPrefs.GemsAmout) {
            CarrotPrefs.CoinsAmount -= desc.coinsToUnlock;
            CarrotPrefs.GemsAmout -= desc.gemsToUnlock;
            unlockWeapon(desc);
            return true;
        }
        return false;
    }
}
