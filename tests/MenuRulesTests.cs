/*
 * Checks the rules behind the menu by calling them directly, with no screen involved: shop
 * purchases and unlock checks in CoinShop, saved flags and the high-score table in CarrotPrefs,
 * and rank bounds in XPController. Each test sets prefs or builds a bare descriptor through the
 * Skin and Level helpers, calls one rule, and asserts both its return value and the wallet left
 * afterwards.
 */
using UnityEngine;
using Xunit;

public class MenuRulesTests : GameTest
{
	[Fact]
	public void SkinPurchaseNeedsBothCurrenciesAndChargesBoth()
	{
		SkinDescriptor skin = Skin(300, 3);
		// Priced at 300 coins and 3 gems: exactly 300 coins with only 2 gems is refused, and
		// nothing is charged.
		CarrotPrefs.CoinsAmount = 300;
		CarrotPrefs.GemsAmout = 2;
		Assert.False(CoinShop.unlockSkinWithCoins(skin));
		Assert.False(CoinShop.isSkinUnlocked(skin));
		Assert.Equal(300, CarrotPrefs.CoinsAmount);
		// With 5 gems both prices are met, so 300 - 300 leaves 0 coins and 5 - 3 leaves 2 gems.
		CarrotPrefs.GemsAmout = 5;
		Assert.True(CoinShop.unlockSkinWithCoins(skin));
		Assert.True(CoinShop.isSkinUnlocked(skin));
		Assert.Equal(0, CarrotPrefs.CoinsAmount);
		Assert.Equal(2, CarrotPrefs.GemsAmout);
	}

	[Fact]
	public void WeaponPurchaseIsRefusedWhenCoinsAreShort()
	{
		WeaponDescriptor weapon = new GameObject("w").AddComponent<WeaponDescriptor>();
		weapon.weaponCodename = "Laser";
		weapon.coinsToUnlock = 300;
		weapon.gemsToUnlock = 3;
		// 299 coins is one short of 300, so the purchase is refused and the 3 gems stay.
		CarrotPrefs.CoinsAmount = 299;
		CarrotPrefs.GemsAmout = 3;
		Assert.False(CoinShop.unlockWeaponWithCoins(weapon));
		Assert.False(CoinShop.isWeaponUnlocked(weapon));
		Assert.Equal(3, CarrotPrefs.GemsAmout);
		CarrotPrefs.CoinsAmount = 300;
		Assert.True(CoinShop.unlockWeaponWithCoins(weapon));
		Assert.True(CoinShop.isWeaponUnlocked(weapon));
		// Both currencies are spent down to exactly zero, so their sum checks both charges at
		// once.
		Assert.Equal(0, CarrotPrefs.CoinsAmount + CarrotPrefs.GemsAmout);
	}

	[Fact]
	public void FreeItemsAreUnlockedAndPricedOnesOnlyByTheirOwnFlag()
	{
		// A skin or level priced at zero reads as unlocked with no flag set.
		Assert.True(CoinShop.isSkinUnlocked(Skin(0, 0)));
		Assert.True(CoinShop.isLevelUnlocked(Level(0)));
		SkinDescriptor gemsOnly = Skin(0, 10);
		Assert.False(CoinShop.isSkinUnlocked(gemsOnly));
		// A weapon-lock flag under the skin's codename does not unlock the skin, because skins and
		// weapons keep separate flags.
		CarrotPrefs.SetWeaponLock(gemsOnly.skinCodename, true);
		Assert.False(CoinShop.isSkinUnlocked(gemsOnly));
		CoinShop.unlockSkin(gemsOnly);
		Assert.True(CoinShop.isSkinUnlocked(gemsOnly));
	}

	[Fact]
	public void LevelPurchaseTakesCoinsAndOnlyTheUnlockValueCounts()
	{
		LevelDescriptor level = Level(100);
		// A hand-written 1 under the lvllock_ key is not taken as an unlock.
		PlayerPrefs.SetInt("lvllock_" + level.codename, 1);
		Assert.False(CoinShop.isLevelUnlocked(level));
		CarrotPrefs.CoinsAmount = 99;
		Assert.False(CoinShop.unlockLevelWithCoins(level));
		Assert.Equal(99, CarrotPrefs.CoinsAmount);
		// addCoins raises 99 to exactly the price of 100; an equal balance is enough and is spent
		// to zero.
		CoinShop.addCoins(1);
		Assert.True(CoinShop.unlockLevelWithCoins(level));
		Assert.True(CoinShop.isLevelUnlocked(level));
		Assert.Equal(0, CarrotPrefs.CoinsAmount);
	}

	[Fact]
	public void DefaultHighScoresAreTwentyFromTwentyThousandDown()
	{
		// With nothing saved, row i holds (20 - i) * 1000, from 20000 down to 1000.
		Assert.Equal(20, CarrotPrefs.HighScores.Count);
		for (int i = 0; i < 20; i++)
			Assert.Equal((20 - i) * 1000, CarrotPrefs.HighScores[i].score);
	}

	[Fact]
	public void NewHighScoreIsSortedInTheLowestDroppedAndSavedTableReloads()
	{
		// 15500 falls between 16000 and 15000, so it lands at index 5 after the top five. The list
		// is cut back to 20, so 1000 drops and 2000 becomes the last row. Clearing the cache makes
		// the reads come from the saved string.
		CarrotPrefs.HighScores.Add(new CarrotPrefs.HighScoreItem { name = "Ann", score = 15500 });
		CarrotPrefs.UpdateHighScores();
		CarrotPrefs.SaveHighScores();
		CarrotPrefs.HighScoresClearCache();
		Assert.Equal(20, CarrotPrefs.HighScores.Count);
		Assert.Equal("Ann", CarrotPrefs.HighScores[5].name);
		Assert.Equal(15500, CarrotPrefs.HighScores[5].score);
		Assert.Equal(2000, CarrotPrefs.HighScores[19].score);
	}

	[Fact]
	public void SavedHighScoresSkipMalformedEntriesAndReadBadScoresAsZero()
	{
		// 'junk' has no '=' and 'd=1=2' has two, so both are dropped. 'b=x' keeps its name with
		// score 0, and the rest come back sorted highest first.
		PlayerPrefs.SetString("HighScores", "a=5;junk;b=x;c=7;d=1=2");
		CarrotPrefs.HighScoresClearCache();
		Assert.Equal(new[] { "c=7", "a=5", "b=0" }, CarrotPrefs.HighScores.ConvertAll(h => h.ToString()).ToArray());
	}

	[Fact]
	public void FlagsReadFalseUnlessSetAndOnlyOneMeansTrue()
	{
		Assert.False(CarrotPrefs.GetIsFinished("level_1_underground"));
		CarrotPrefs.SetIsFinished("level_1_underground", true);
		Assert.True(CarrotPrefs.GetIsFinished("level_1_underground"));
		// Any stored value other than 1 reads as false.
		PlayerPrefs.SetInt("isFinished_level_1_underground", 2);
		Assert.False(CarrotPrefs.GetIsFinished("level_1_underground"));
		CarrotPrefs.SetCheckpoint("City", true);
		Assert.True(CarrotPrefs.GetCheckpoint("City"));
		Assert.False(CarrotPrefs.GetCheckpoint("Underground"));
		// A skin lock set under a name leaves the weapon lock of that name false.
		CarrotPrefs.SetSkinLock("Ninja", true);
		Assert.False(CarrotPrefs.GetWeaponLock("Ninja"));
		// A lastRateUSTime that is not a number reads as 0.
		PlayerPrefs.SetString("lastRateUSTime", "soon");
		Assert.Equal(0, CarrotPrefs.lastRateUSTime);
	}

	[Fact]
	public void ResetAllWipesProgressSeedsTimesAndRebuildsHighScores()
	{
		CarrotPrefs.CoinsAmount = 50;
		CarrotPrefs.SetIsFinished("level_1_underground", true);
		CarrotPrefs.Exp_boy = 900;
		CarrotPrefs.ShowCheckpointTip = false;
		// Every kind of saved state is changed first, so each assert shows resetAll restoring it,
		// including the like time seeded as the string "0".
		CarrotPrefs.HighScores.Clear();
		CarrotPrefs.resetAll();
		Assert.Equal(0, CarrotPrefs.CoinsAmount);
		Assert.False(CarrotPrefs.GetIsFinished("level_1_underground"));
		Assert.Equal(0, CarrotPrefs.Exp_boy);
		Assert.True(CarrotPrefs.ShowCheckpointTip);
		Assert.Equal("0", PlayerPrefs.GetString("lastLikeUSTime"));
		Assert.Equal(20, CarrotPrefs.HighScores.Count);
	}

	[Fact]
	public void RanksFollowTheXPTableAndExtendPastIt()
	{
		XPController.initializeList();
		// Each bound minus one stays in the lower rank: 199 is rank 1 and 200 is rank 2, 10499 is
		// rank 7 and 10500 is rank 8.
		Assert.Equal(1, XPController.xpNumber(199));
		Assert.Equal(2, XPController.xpNumber(200));
		Assert.Equal(7, XPController.xpNumber(10499));
		Assert.Equal(8, XPController.xpNumber(10500));
		Assert.Equal(9, XPController.xpNumber(14000));
		Assert.Equal(10, XPController.xpNumber(18000));
		Assert.Equal(9, XPController.xpNumber(17999));
		Assert.Equal(200, XPController.getMaxXPForLevel(1));
		Assert.Equal(18000, XPController.getMaxXPForLevel(9));
	}

	[Fact]
	public void RankUpPaysHundredGemsPerRankGained()
	{
		XPController.initializeList();
		// 1200 temporary XP on top of 400 saved crosses two rank bounds, paid at 100 gems each
		// straight into the wallet. A temporary 50 crosses none, so nothing more is paid.
		CarrotPrefs.Exp_boy = 400;
		XPController.setTmpXP(1200);
		Assert.Equal(200, XPController.getNextLevelGems());
		Assert.Equal(200, CarrotPrefs.GemsAmout);
		XPController.setTmpXP(50);
		Assert.Equal(0, XPController.getNextLevelGems());
		Assert.Equal(200, CarrotPrefs.GemsAmout);
	}

	static SkinDescriptor Skin(int coins, int gems)
	{
		SkinDescriptor d = new GameObject("s").AddComponent<SkinDescriptor>();
		// The codename is built from the prices, so skins with different prices get separate flag
		// keys.
		d.skinCodename = "skin" + coins + "_" + gems;
		d.coinsToUnlock = coins;
		d.gemsToUnlock = gems;
		return d;
	}

	static LevelDescriptor Level(int coins)
	{
		LevelDescriptor d = new GameObject("l").AddComponent<LevelDescriptor>();
		d.codename = "level_" + coins;
		d.coinsToUnlock = coins;
		return d;
	}
}
