/*
 * Drives the menu scene through the test host as a player would: it clicks named buttons, browses
 * carousels with a wait for their slide, and checks the returned screen text or the saved prefs.
 * Restart relaunches the host on the same prefs file, so values set directly in CarrotPrefs show
 * up in the menu. Click fails on a missing or non-interactable target, so raw Do is used where a
 * refusal is the expected result. Item finds a carousel entry by its caption, and Locked and the
 * position checks build on it. Ads are simulated by adding a placement to the available list and
 * calling the listener with a completed result.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void OpeningShowsWalletVersionAndFirstRunTutorial()
	{
		// A first run shows an empty wallet and the tutorial, and showing the tutorial clears its
		// flag.
		string screen = Host.Screen();
		Assert.Contains("Coins: 0", screen);
		Assert.Contains("Gems: 0", screen);
		Assert.Contains("BundleVersionText: v.", screen);
		Assert.Contains("Tutorial:", screen);
		Assert.False(CarrotPrefs.ShowMenuTutorial);
	}

	[Fact]
	public void HeroCarouselWrapsPadlocksPricedHeroesAndEquipsAnOwnedOne()
	{
		// Man is unlocked before the relaunch, while Ninja stays priced. Browsing right goes Boy,
		// Ninja, Man and back to Boy.
		CoinShop.unlockSkin("Man");
		Restart();
		Assert.Contains("NameText: Boy", Click("HeroButton"));
		string screen = Browse("RightButton");
		Assert.Contains("NameText: Ninja", screen);
		Assert.Contains("PriceCoins: 300", screen);
		Assert.Contains("PriceGems: 3", screen);
		Assert.Contains("BuyButton", screen);
		Assert.True(Locked("HeroPanel", "Ninja"));
		Assert.Contains("NameText: Man", Browse("RightButton"));
		Assert.False(Locked("HeroPanel", "Man"));
		Assert.DoesNotContain("SelectButton", Click("SelectButton"));
		// Selecting Man stores index 2 in carousel order, where Boy is 0 and Ninja is 1.
		Assert.Equal(2, CarrotPrefs.SkinIndex);
		Assert.Contains("NameText: Boy", Browse("RightButton"));
	}

	[Fact]
	public void CarouselOfThreeKeepsTheChosenItemCentredAndShowsTheFirstTwoSlotsRight()
	{
		Click("HeroButton");
		Browse("RightButton");
		// With Ninja chosen, it sits nearer x 0 than Man, and Boy is placed right of Man.
		float boy = Item("HeroPanel", "Boy").localPosition.x, ninja = Item("HeroPanel", "Ninja").localPosition.x, man = Item("HeroPanel", "Man").localPosition.x;
		Assert.True(Math.Abs(ninja) < Math.Abs(man));
		Assert.True(boy > man);
	}

	[Fact]
	public void WeaponCarouselMovesStatBarsAndEquipsAnOwnedWeapon()
	{
		CoinShop.unlockWeapon("Laser");
		Restart();
		Click("WeaponButton");
		// Stat bars are read by their local x: 60, 120, 120 for the default weapon, then 120, 180,
		// 60 for Laser.
		Assert.Equal(new float[] { 60, 120, 120 }, Bars());
		Assert.Contains("NameText: Laser", Browse("RightButton"));
		Assert.Equal(new float[] { 120, 180, 60 }, Bars());
		Assert.False(Locked("WeaponPanel", "Laser"));
		Assert.DoesNotContain("EquipButton", Click("EquipButton"));
		Assert.Equal(1, CarrotPrefs.WeaponIndex);
		// The weapon after Laser is Predator, which is padlocked and offered for a video.
		string screen = Browse("RightButton");
		Assert.Contains("WeaponVideo: Watch a video", screen);
		Assert.True(Locked("WeaponPanel", "Predator"));
	}

	[Fact]
	public void NextLevelUnlocksWhenPreviousIsFinishedAndCheckpointToggleOnlyWhereSaved()
	{
		Click("PlayButton");
		// With no saved checkpoint the toggle is refused, and the locked second level shows no Go
		// button.
		Assert.Contains("is not interactable", Do("click CheckpointToggle"));
		Assert.DoesNotContain("GoButton", Browse("RightButton"));
		Assert.True(Locked("LevelPanel", "Underground2"));
		CarrotPrefs.SetIsFinished("level_1_underground", true);
		CarrotPrefs.SetCheckpoint("Underground2", true);
		Restart();
		Click("PlayButton");
		// The checkpoint saved for Underground2 leaves the toggle disabled on the first level and
		// enables it only once that level is browsed to.
		Assert.Contains("is not interactable", Do("click CheckpointToggle"));
		Assert.Contains("GoButton", Browse("RightButton"));
		Assert.False(Locked("LevelPanel", "Underground2"));
		Click("CheckpointToggle");
		Assert.True(CarrotPrefs.StartCheckpoint);
		Browse("RightButton");
		// City stays locked because Underground2 is not finished.
		Assert.True(Locked("LevelPanel", "City"));
	}

	[Fact]
	public void BuyingChargesCoinsAndGemsOrShowsInsufficientFunds()
	{
		// Ninja takes 300 of 500 coins and all 3 gems, and GetSkinLock reads true once it is
		// bought. The 200 coins and 0 gems left do not buy Laser, so the wallet is unchanged.
		CarrotPrefs.CoinsAmount = 500;
		CarrotPrefs.GemsAmout = 3;
		Restart();
		Click("HeroButton");
		Browse("RightButton");
		Click("BuyButton");
		Assert.Contains("Coins: 200", Click("First"));
		Assert.Equal(0, CarrotPrefs.GemsAmout);
		Assert.True(CarrotPrefs.GetSkinLock("Ninja"));
		Assert.False(Locked("HeroPanel", "Ninja"));
		Click("WeaponButton");
		Browse("RightButton");
		Click("BuyButton");
		Assert.Contains("InfoText: Insufficient Funds", Click("First"));
		Assert.Equal(200, CarrotPrefs.CoinsAmount);
		Assert.False(CarrotPrefs.GetWeaponLock("Laser"));
	}

	[Fact]
	public void CampaignLoadsGameplayWithChosenHeroWeaponAndLevelFromCheckpointOrNot()
	{
		// The hero, the weapon from the weapon tab, the level and the checkpoint choice all reach
		// GameControl on load. After returning to the menu the level choice is kept, but the
		// checkpoint is not, so the second launch starts normally.
		CoinShop.unlockSkin("Ninja");
		CoinShop.unlockWeapon("Laser");
		CarrotPrefs.SetIsFinished("level_1_underground", true);
		CarrotPrefs.SetCheckpoint("Underground2", true);
		Restart();
		Click("HeroButton");
		Browse("RightButton");
		Click("SelectButton");
		Click("WeaponTab");
		Browse("RightButton");
		Click("EquipButton");
		Click("LevelsTab");
		Browse("RightButton");
		Click("SelectButton");
		Click("CheckpointToggle");
		Click("GoButton");
		Click("CampaignButton");
		Wait(0.2f);
		Assert.Equal("MainGameplayScene", SceneManager.GetActiveScene().name);
		GameControl gc = GameControl.Instance;
		Assert.Equal("Ninja", gc.playerInstance.GetComponent<MyPlayer>().currentSkin.skinCodename);
		Assert.Equal("Laser", gc.currentWeaponDescriptor.weaponCodename);
		Assert.Equal("level_2_underground2", gc.currentLevelDescriptor.codename);
		Assert.True(GameControl.startFromCheckpoint);
		Assert.False(GameControl.isInfinite);
		SceneManager.LoadScene("Menu");
		Wait(0.2f);
		Click("PlayButton");
		Click("GoButton");
		Click("CampaignButton");
		Wait(0.2f);
		Assert.Equal("level_2_underground2", GameControl.Instance.currentLevelDescriptor.codename);
		Assert.False(GameControl.startFromCheckpoint);
	}

	[Fact]
	public void InfinityIsRefusedWhileCheckpointToggleIsOnThenLoadsGameplay()
	{
		CarrotPrefs.SetCheckpoint("Underground", true);
		Restart();
		Click("PlayButton");
		// Infinity is refused while the toggle is on; the toggle is switched off and the scene
		// stays. After the popup closes, Infinity loads level 1 with the skin named Chlopiec.
		Click("CheckpointToggle");
		Click("GoButton");
		Assert.Contains("cannot use checkpoints in infinity", Click("InfinityButton"));
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.False(Find<Toggle>("CheckpointToggle").isOn);
		Click("First");
		Click("InfinityButton");
		Wait(0.2f);
		Assert.Equal("MainGameplayScene", SceneManager.GetActiveScene().name);
		Assert.True(GameControl.isInfinite);
		Assert.False(GameControl.startFromCheckpoint);
		Assert.Equal("level_1_underground", GameControl.Instance.currentLevelDescriptor.codename);
		Assert.Equal("Chlopiec", GameControl.Instance.requestSkinName);
	}

	[Fact]
	public void OptionsTogglesPersistControlModeSwitchesAndSecretSequenceUnlocksAll()
	{
		// Each toggle click removes its on caption, and the control mode flips and flips back.
		// Both sound settings are saved as 0 and survive the relaunch.
		Assert.DoesNotContain("SkinVideo", Click("OptionsButton"));
		Assert.DoesNotContain("Music: on", Click("MusicToggle"));
		Assert.DoesNotContain("Sfx: on", Click("SfxToggle"));
		Click("ControlsButton");
		Assert.True(CarrotPrefs.ControlsSwitched);
		Click("TiltButton");
		Assert.False(CarrotPrefs.ControlsSwitched);
		Restart();
		Assert.Equal(0, PlayerPrefs.GetInt("isMusic"));
		Assert.Equal(0, PlayerPrefs.GetInt("isSfx"));
		Click("OptionsButton");
		Assert.DoesNotContain("Music: on", Host.Screen());
		// 3, 1, 5, 6 and 0 Sfx clicks, each followed by a Music click, give 100000 coins and gems,
		// finish the last level and unlock a hero and a weapon.
		foreach (int n in new int[] { 3, 1, 5, 6, 0 })
		{
			for (int i = 0; i < n; i++)
				Click("SfxToggle");
			Click("MusicToggle");
		}
		Assert.Equal(100000, CarrotPrefs.CoinsAmount);
		Assert.Equal(100000, CarrotPrefs.GemsAmout);
		Assert.True(CarrotPrefs.GetIsFinished("level_11_orbit"));
		Assert.True(CarrotPrefs.GetSkinLock("Man"));
		Assert.True(CarrotPrefs.GetWeaponLock("Predator"));
	}

	[Fact]
	public void ResetProgressLocksEverythingAgain()
	{
		CarrotPrefs.CoinsAmount = 1000;
		CarrotPrefs.SetIsFinished("level_1_underground", true);
		CoinShop.unlockSkin("Ninja");
		Restart();
		Click("OptionsButton");
		// Reset shows zero coins at once and clears unlocks and finished levels, so Ninja and
		// Underground2 are padlocked again.
		Assert.Contains("Coins: 0", Click("ResetButton"));
		Assert.False(CarrotPrefs.GetSkinLock("Ninja"));
		Click("CloseOptionsButton");
		Click("HeroButton");
		Browse("RightButton");
		Assert.True(Locked("HeroPanel", "Ninja"));
		Click("LevelsTab");
		Browse("RightButton");
		Assert.True(Locked("LevelPanel", "Underground2"));
	}

	[Fact]
	public void HighScoresListTwentyAndNewHighScoreIsEnteredByName()
	{
		Assert.Equal(20, Rows(Click("HighScoresButton")));
		Click("BackScoresButton");
		// 25000 beats the top default of 20000, so reloading the menu with isGameOver set asks for
		// a name. The typed name is cut to "LongPlayer", placed first, and saved at the head of
		// the table string, which still keeps 20 rows.
		CarrotPrefs.LastScore = 25000;
		GameControl.isGameOver = true;
		SceneManager.LoadScene("Menu");
		Wait(0.2f);
		Assert.Contains("You achieved a high score!", Host.Screen());
		Do("type LongPlayerName");
		string screen = Click("First");
		Assert.Contains(": 1. LongPlayer 25000", screen);
		Assert.Equal(20, Rows(screen));
		Assert.StartsWith("LongPlayer=25000;", PlayerPrefs.GetString("HighScores"));
	}

	[Fact]
	public void ShopAdRewardStartsCountdownAndPacksAddNothingWithoutPayment()
	{
		Click("ShopButton");
		// The paid packs add nothing without a completed purchase.
		Click("Gems1000Button");
		Click("Coins1000Button");
		Assert.Equal(0, CarrotPrefs.GemsAmout);
		Assert.Equal(0, CarrotPrefs.CoinsAmount);
		// The ad fails until its placement is marked available. A completed result pays 100 gems,
		// starts a countdown that reads 05:59:5x after 1.5 s, and disables the button.
		Assert.Contains("Ad could not be loaded", Click("AdButton"));
		Click("First");
		Heyzap.HZIncentivizedAd.available.Add("shop-reward");
		Click("AdButton");
		Heyzap.HZIncentivizedAd.listener("incentivized_result_complete", "shop-reward");
		string screen = Do("wait 1.5");
		Assert.Contains("Thanks for watching", screen);
		Assert.Contains("AdTimer: 05:59:5", screen);
		Assert.Equal(100, CarrotPrefs.GemsAmout);
		Assert.Contains("is not interactable", Do("click AdButton"));
	}

	[Fact]
	public void PromptsRateLikeRewardOfferAndGetForVideo()
	{
		// The extra finished levels and LevelJustFinished bring the prompts that follow. After 5 s
		// the reward offer appears, and a completed rewardForAd pays 1000 coins; after 15 s more
		// the like prompt appears.
		CarrotPrefs.SetIsFinished("level_2_underground2", true);
		CarrotPrefs.SetIsFinished("level_3_city", true);
		CarrotPrefs.LevelJustFinished = true;
		Application.lastOpenedURL = null;
		Restart();
		Click("RateButton");
		Assert.True(CarrotPrefs.RateUS);
		Assert.StartsWith("market://", Application.lastOpenedURL);
		Assert.Contains("Want 1000 coins and 100 gems?", Do("wait 5"));
		Heyzap.HZIncentivizedAd.available.Add("rewardForAd");
		Click("First");
		Heyzap.HZIncentivizedAd.listener("incentivized_result_complete", "rewardForAd");
		Assert.Equal(1000, CarrotPrefs.CoinsAmount);
		Assert.Contains("Like us on Facebook", Do("wait 15"));
		Click("First");
		Click("BackButton");
		Click("LikeButton");
		// After Like the wallet holds 200 gems.
		Assert.Equal(200, CarrotPrefs.GemsAmout);
		Assert.True(CarrotPrefs.LikeUS);
		Click("HeroButton");
		// Browsing left from Boy wraps to Man. Its Get button fails without an ad and unlocks Man
		// after a completed videoReward.
		Browse("LeftButton");
		Click("GetButton");
		Assert.Contains("Ad could not be loaded", Click("First"));
		Click("First");
		Heyzap.HZIncentivizedAd.available.Add("videoReward");
		Click("GetButton");
		Click("First");
		Heyzap.HZIncentivizedAd.listener("incentivized_result_complete", "videoReward");
		Assert.True(CarrotPrefs.GetSkinLock("Man"));
	}

	[Fact]
	public void BackKeyReturnsToMainMenuThenQuits()
	{
		Click("ShopButton");
		// Escape closes the open panel back to the main menu, and quitting is requested only from
		// the main menu.
		Assert.DoesNotContain("CloseShopButton", Do("key Escape"));
		Assert.Contains("ShopButton", Host.Screen());
		Assert.False(Application.isQuitRequested);
		Click("HeroButton");
		Assert.DoesNotContain("HeroTab", Do("key Escape"));
		Assert.False(Application.isQuitRequested);
		Do("key Escape");
		Assert.True(Application.isQuitRequested);
	}

	[Fact]
	public void FinishedLevelOpensMenuOnNextLevelWithUnlockAndRestartReloadsLevel()
	{
		// Turned off so the level starts without the controls overlay in the way.
		CarrotPrefs.ShowControlOverlayTilt = false;
		Click("PlayButton");
		Click("GoButton");
		Click("CampaignButton");
		FinishLevel("MenuButton");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		string screen = Host.Screen();
		// Finishing level 1 and returning to the menu opens the level carousel on Underground2,
		// index 1, with the unlock notice.
		Assert.Contains("NameText: Underground2", screen);
		Assert.Contains("New level unlocked!", screen);
		Assert.True(CarrotPrefs.GetIsFinished("level_1_underground"));
		Assert.Equal(1, CarrotPrefs.LevelIndex);
		Click("GoButton");
		Click("CampaignButton");
		// RestartButton reloads the same level and clears ShouldRestart.
		FinishLevel("RestartButton");
		Assert.Equal("MainGameplayScene", SceneManager.GetActiveScene().name);
		Assert.Equal("level_2_underground2", GameControl.Instance.currentLevelDescriptor.codename);
		Assert.False(CarrotPrefs.ShouldRestart);
	}

	void FinishLevel(string button)
	{
		// external_signalLevelFinished ends the level directly. The waits let the level start, the
		// end panel appear before the click, and the next scene load.
		Wait(1);
		GameControl.Instance.external_signalLevelFinished();
		Wait(2);
		Click(button);
		Wait(0.3f);
	}

	void Restart()
	{
		Host.Start(prefsPath);
	}

	static string Click(string name)
	{
		string screen = Do("click " + name);
		// Fails with the screen as the message when the target is not found ("no active") or not
		// interactable.
		Assert.False(screen.StartsWith("no active") || screen.EndsWith("not interactable\n"), screen);
		return screen;
	}

	static string Browse(string button)
	{
		Click(button);
		// Half a second lets the carousel slide settle before the screen is read.
		return Do("wait 0.5");
	}

	static bool Locked(string panel, string caption)
	{
		return Item(panel, caption).Find("Padlock").gameObject.activeSelf;
	}

	static Transform Item(string panel, string caption)
	{
		foreach (Transform item in GameObject.Find("Canvas/Menu/" + panel).transform)
		{
			// Entries caption with a Name or a Description child, and only children named (Clone)
			// are searched.
			Transform c = item.Find("Name") ?? item.Find("Description");
			if (item.name.EndsWith("(Clone)") && c != null && c.GetComponent<Text>().text == caption)
				return item;
		}
		// Throwing here makes a wrong caption fail with a readable message instead of a null.
		throw new Exception(caption + " not in " + panel);
	}

	static float[] Bars()
	{
		Transform s = GameObject.Find("Canvas/Menu/WeaponPanel/Stats").transform;
		return new float[] { s.Find("DamageBar").localPosition.x, s.Find("RateBar").localPosition.x, s.Find("SpreadBar").localPosition.x };
	}

	static int Rows(string screen)
	{
		// Counts the screen lines of cloned high-score rows.
		return screen.Split('\n').Count(l => l.StartsWith("Row(Clone): "));
	}
}
