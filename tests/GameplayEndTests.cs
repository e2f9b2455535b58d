/*
 * Plays the gameplay scene through the test host and checks what a player sees and keeps around
 * the end of a level: boss fights, the pause and settings screens, infinite mode, mission saves,
 * rewards, sound, backgrounds and the log viewer. Each test loads a level with Play as the menu
 * does, advances game time with Wait or single frames, and then reads Host.Screen, GameObjects,
 * PlayerPrefs and CarrotPrefs. Shield keeps the player alive with dropped shield pickups, Shoot
 * lines the player up under a boss, and Drop fakes pickups. Calling Host.Start again on the same
 * prefs file starts a new session that keeps saved progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Kind = LevelDescriptor.RandomElementDescriptor.ElementType;

public class GameplayEndTests : GameTest
{
	// Level codename, boss class, level name.
	static readonly string[][] Bosses = {
		new[] { "level_2_underground2", "BasicBoss", "Underground2" }, new[] { "level_3_city", "Boss_1", "City" },
		new[] { "level_4_forest", "Boss_2", "Forest" }, new[] { "level_5_desert", "Boss_3", "Desert" },
		new[] { "level_6_ice", "Boss_4", "Ice" }, new[] { "level_7_factory", "Boss_8", "Factory" },
		new[] { "level_8_sky", "Boss_9", "Sky" }, new[] { "level_9_moon", "Boss_10", "Moon" },
		new[] { "level_10_olympus", "Zeus", "Olympus" }, new[] { "level_11_orbit", "Satelite", "Orbit" } };

	[Fact]
	public void EachBossSpawnsActsShowsItsHpAndItsDefeatEndsTheLevel()
	{
		foreach (string[] b in Bosses)
		{
			// Starts the host again before each boss, so every level loads from the menu in a new
			// session on the same prefs file.
			Host.Start(prefsPath);
			Play(b[0], false);
			Enemy_Base boss = ReachBoss();
			Assert.Equal(b[1], boss.GetType().Name);
			Assert.Contains("BossHP: Boss - 100%", Host.Screen());
			// Polls in 0.05 s steps until takeDamage is set; this wait has no time limit of its
			// own.
			while (!boss.takeDamage)
				Wait(0.05f);
			Vector3 spawn = boss.transform.position;
			// Ends once the boss has moved 0.1 units from where it stood (squared distance 0.01)
			// or any enemy projectile exists; t grows by 0.1 per pass, so the assert fails after
			// 50 idle passes, which is 5 s of game time.
			for (float t = 0; (boss.transform.position - spawn).sqrMagnitude < 0.01f && GameObject.FindGameObjectsWithTag("ENEMY_PROJECTILE").Length == 0; t += 0.1f)
			{
				Assert.True(t < 5, b[1] + " does nothing");
				Shield();
				Wait(0.1f);
			}
			bool hpShown = false;
			for (int i = 0; boss._HP > 0; i++)
			{
				// Caps the fight at 1000 passes, and shield waits count toward the cap as well as
				// shots.
				Assert.True(i < 1000, b[1] + " not defeated");
				// One shot in flight at a time, so that each hit shows its HP, and none while the boss cannot be hurt
				// (Boss_2's slow-motion fight keeps it high up and invincible for up to 40 s).
				if (boss.isInvincible || GameControl.Instance.GameWorld_Projectiles.GetComponentsInChildren<SimpleProjectileController>().Any(c => c.isPlayerProjectile))
				{
					Shield();
					Wait(0.1f);
					continue;
				}
				// Shoot runs before boss._HP is read for the text, so the screen is compared with
				// the HP left after that shot: at 2 HP it must show 50%. The _HP < 4 test keeps
				// the 100% shown before any hit from counting.
				hpShown |= Shoot(boss).Contains("BossHP: Boss - " + boss._HP * 25 + "%") && boss._HP < 4;
			}
			Assert.True(hpShown, b[1] + ": HP not shown");
			// The end panel must appear within 10 s of the last hit, with the level's name and no
			// boss HP bar left.
			string end = WaitFor("EndPanel/Panel", 10);
			Assert.Contains("Title: " + b[2] + " Completed", end);
			Assert.DoesNotContain("BossHP", end);
			Assert.True(GameControl.isLevelComplete);
			Assert.Equal(Finished, PlayerPrefs.GetInt("mission_" + b[0] + "_boss"));
			// Any logged error or exception fails the test unless it is exactly the missing
			// receiver for OnFinishGame.
			Assert.All(Find<Reporter>("SoundManager").logs.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")),
				l => Assert.Equal("Error: BroadcastMessage OnFinishGame has no receiver!", l));
		}
	}

	[Fact]
	public void Boss8BeamsHangFromTheirCannonsDownPastThePlayerAndHurtIt()
	{
		Play("level_7_factory", false);
		Enemy_Base boss = ReachBoss();
		Transform beam = null;
		// Polls every 0.05 s for a child named Projectile anywhere under the boss until it is
		// stretched past a y scale of 1, and fails after 60 s of game time.
		for (float t = 0; beam == null || beam.localScale.y <= 1; t += 0.05f)
		{
			Assert.True(t < 60, "no beam lit");
			Shield();
			Wait(0.05f);
			beam = boss.GetComponentsInChildren<Transform>().FirstOrDefault(x => x.name == "Projectile");
		}
		// From its cannon down past the bottom of the view, wherever the player is in it.
		Bounds b = beam.GetComponent<Collider2D>().bounds;
		// The top of the beam's collider must sit at its parent's height, to two decimal places.
		Assert.Equal(beam.parent.position.y, b.max.y, 2);
		Assert.True(b.min.y < Camera.main.transform.position.y - 5, b.min + " " + Camera.main.transform.position);

		// Off the beam the shield runs out; stepping under the beam then begins a contact.
		MyPlayer p = GameControl.Instance.myPlayer;
		Transform player = p.transform;
		player.position = new Vector3(b.center.x + 2, b.center.y, player.position.z);
		ShieldPowerup shield = p.GetComponent<ShieldPowerup>();
		// Setting shieldDuration to 0 lets a running shield end; a player without ShieldPowerup is
		// left as it is.
		if (shield != null)
			shield.shieldDuration = 0;
		// After 0.04 s away from the beam the shield must be gone, so invincible is off before the
		// player steps in.
		Wait(0.04f);
		Assert.False(p.invincible);
		int hp = p._HP;
		player.position = new Vector3(beam.position.x, b.center.y, player.position.z);
		Wait(0.04f);
		// One step under the beam's x must cost exactly one HP within 0.04 s.
		Assert.Equal(hp - 1, p._HP);
	}

	[Fact]
	public void PauseFreezesTheWorldSettingsSwitchControlsOverlayExplainsThemAndQuitAsksFirst()
	{
		GameControl gc = Play("level_1_underground", true);
		// With the overlay allowed, the tilt explanation shows first and the game stays paused
		// under it.
		Assert.Contains("TiltText: Tilt the phone to steer", WaitFor("UICanvas/ControlsOverlay", 10));
		AssertFrozen();
		// Showing the tilt overlay is expected to clear its prefs flag, so the overlay does not
		// show again.
		Assert.False(CarrotPrefs.ShowControlOverlayTilt);
		Assert.DoesNotContain("TiltText", Click("ContinueButton"));
		Assert.False(Frozen());

		string screen = Click("PauseButton");
		Assert.Contains("Title: Paused", screen);
		Assert.Contains("Rank: Rank - 1", screen);
		// The pause screen rounds progressPercent to a whole percent: 0.034 shows as Progress - 3
		// %.
		Assert.Contains("Height: Progress - " + Mathf.Round(gc.progressPercent * 100) + " %", screen);
		Assert.Contains("Kills: Kills - 0", screen);
		Assert.DoesNotContain("FireButton", screen);
		AssertFrozen();

		Assert.Contains("Title: Controls", Click("SettingsButton"));
		// Choosing buttons saves ControlsSwitched and colours ButtonsButton white and TiltButton
		// gray.
		Click("ButtonsButton");
		Assert.True(CarrotPrefs.ControlsSwitched);
		Assert.Equal(Color.white, Find<Image>("SettingsScreen/ButtonsButton").color);
		Assert.Equal(Color.gray, Find<Image>("SettingsScreen/TiltButton").color);
		Assert.DoesNotContain("Title: Controls", Click("BackButton"));
		// After the switch the overlay is expected to use the buttons graphic with its arrows
		// shown, while ShowControlOverlayButtons reads false.
		ControlModeOverlay overlay = gc.controlsOverlay.GetComponent<ControlModeOverlay>();
		Assert.Same(overlay.grafikaButtons, overlay.infografika.sprite);
		Assert.True(overlay.arrows.activeSelf);
		Assert.False(CarrotPrefs.ShowControlOverlayButtons);

		// Resuming hides the pause screen, brings back FireButton and lets the player move again.
		screen = Click("ResumeButton");
		Assert.DoesNotContain("Paused", screen);
		Assert.Contains("FireButton", screen);
		Assert.False(Frozen());

		Click("PauseButton");
		// Exit asks first: Second dismisses the question and leaves the game paused, and First
		// confirms so that the Menu scene loads within 0.2 s.
		Assert.Contains("Message: Are you sure you want to quit?", Click("ExitButton"));
		Assert.DoesNotContain("Are you sure", Click("Second"));
		AssertFrozen();
		Click("ExitButton");
		Click("First");
		Wait(0.2f);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void InfiniteModeExtendsTheLevelAndRaisesEnemies()
	{
		// The made-up levels are shorter than an enemy wave (500 units, pushed back at every extension), so the first
		// level gets LevelDescriptor's default height of 1000 before GameControl.Start; the player is then carried up.
		GameControl.isInfinite = true;
		CarrotPrefs.ShowControlOverlayTilt = false;
		Find<MenuGameRequest>("GameRequest").requestLevelCodename = "level_1_underground";
		SceneManager.LoadScene("MainGameplayScene");
		PlayerLoop.Frame();
		LevelDescriptor level = GameObject.Find("GameTemplates/Levels/level_1_underground").GetComponent<LevelDescriptor>();
		level.levelHeight = 1000;
		LevelDescriptor.RandomElementDescriptor enemies = level.GeneratorElements.First(e => e.Type == Kind.Enemy);
		WaitFor("UICanvas/PauseButton", 10);
		Assert.Matches(@"Progress: \d+m\n", Host.Screen());
		// Before any extension the enemy element is capped at a height of 40.
		Assert.Equal(40, enemies.objectMaximumHeight);

		// Lifting the player to 905 must extend the level once: its height goes from 1000 to 2000,
		// every element's height cap is cleared and the enemy weight becomes 3.
		Lift(905);
		Assert.Equal(2000, level.levelHeight);
		Assert.True(level.GeneratorElements.All(e => e.objectMaximumHeight == 0));
		Assert.Equal(3, enemies.probabilityWeight);

		// At 1420 the enemy weight grows to 8 and its lower limit is 0, while the level stays 2000
		// high and unfinished.
		Lift(1420);
		Assert.Equal(8, enemies.probabilityWeight);
		Assert.Equal(0, enemies.objectMinimumHeight);
		Assert.Equal(2000, level.levelHeight);
		Assert.False(GameControl.isLevelComplete);
	}

	[Fact]
	public void MissionsCompleteOnceAndSavedCoinProgressIsKept()
	{
		// Saves 14 of 15 coins, so a single pickup is enough to finish the coin mission.
		PlayerPrefs.SetInt("mission_level_1_underground_coins15_pint", 14);
		GameControl gc = Play("level_1_underground", false);
		Wait(0.5f);
		Assert.Contains("StartGameScreen: Collect 15 coins  Destroy an enemy  Get Ready!", Host.Screen());
		Drop("Parts/Coin");
		Assert.Equal(Finished, PlayerPrefs.GetInt("mission_level_1_underground_coins15"));
		Assert.Equal(15, PlayerPrefs.GetInt("mission_level_1_underground_coins15_pint"));
		// A second coin after the finish must add no second mention and must leave the saved count
		// at 15.
		Drop("Parts/Coin");
		Assert.Single(gc.mentions, m => m.title == "Collect 15 coins" && m.stringPrefix == "Complete!");
		Assert.Equal(15, PlayerPrefs.GetInt("mission_level_1_underground_coins15_pint"));

		// A new session on the same prefs no longer lists the finished coin mission.
		Host.Start(prefsPath);
		Play("level_1_underground", false);
		Wait(0.5f);
		Assert.Contains("StartGameScreen: Destroy an enemy  Get Ready!", Host.Screen());
	}

	[Fact]
	public void BossDefeatEarnsXPAndRankUpGems()
	{
		Defeat("level_5_desert");
		// The host's wait command returns the screen text after waiting 1.5 s.
		string screen = Do("wait 1.5");
		// The boss's XP (300) once, however many explosions its death plays.
		Assert.Contains("LevelXP: 300", screen);
		Assert.Contains("TotalXP: 300/500", screen);
		Assert.Contains("RankUp: Rank UP + 100 gems", screen);
		Assert.Contains("Gems: 100", screen);
		Assert.Equal(300, CarrotPrefs.Exp_boy);
		Assert.Equal(102, CarrotPrefs.GemsAmout);
	}

	[Fact]
	public void SoundFollowsMusicAndSfxSettings()
	{
		CarrotSoundManager sound = Find<CarrotSoundManager>("SoundManager");
		Play("level_1_underground", false);
		WaitFor("UICanvas/PauseButton", 10);
		// With music and sound effects on, the first gameplay track plays and some effect starts
		// within 180 frames.
		Assert.True(sound.GameplayTracks[0].isPlaying);
		Assert.True(Sfx(sound));

		// Both settings are turned off before a new session replays the same level.
		CarrotPrefs.isMusic = false;
		CarrotPrefs.isSfx = false;
		Host.Start(prefsPath);
		sound = Find<CarrotSoundManager>("SoundManager");
		Play("level_1_underground", false);
		WaitFor("UICanvas/PauseButton", 10);
		Assert.DoesNotContain(sound.GameplayTracks, t => t.isPlaying);
		Assert.False(Sfx(sound));
	}

	[Fact]
	public void BackgroundsFollowTheCamera()
	{
		GameControl gc = Play("level_1_underground", false);
		WaitFor("UICanvas/PauseButton", 10);
		Transform cam = gc.camera.transform;
		Transform sky = cam.Find("Sky(Clone)");
		ParallaxBackgroundPatterned[] clouds = cam.GetComponentsInChildren<ParallaxBackgroundPatterned>();
		Assert.NotNull(sky);
		Assert.Equal(2, clouds.Length);
		// The first cloud's local height is kept so that its later drift can be measured.
		float cloudY = clouds[0].transform.localPosition.y;
		// Climbs under shields until the camera reaches 45, and fails after 60 s of game time.
		while (cam.position.y < 45)
		{
			Assert.True(Time.time < 60, "camera stuck at " + cam.position.y);
			Shield();
			Wait(0.25f);
			// The sky stays at -10 times progress under the camera: at 0.3 progress it sits at -3,
			// to three decimals.
			Assert.Equal(-10 * gc.progressPercent, sky.localPosition.y, 3);
		}
		// By then the first cloud layer has drifted down more than a unit and is opaque, while the
		// second is transparent.
		Assert.True(clouds[0].transform.localPosition.y < cloudY - 1);
		Assert.Equal(1, clouds[0].GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(0, clouds[1].GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void LogViewerReceivesTheGamesLogLines()
	{
		Reporter reporter = Find<Reporter>("SoundManager");
		Play("level_1_underground", false);
		Wait(0.5f);
		// The mission's progress line must arrive in the Reporter's logs with a Log: prefix.
		Assert.Contains("Log: Coin mission progress: 0", reporter.logs);
	}

	// Rules

	[Fact]
	public void BossOnAFinishedLevelPaysNoGemsAndNoRankUpWithoutANewRank()
	{
		// A finished level and 1500 XP: the boss's 300 makes 1800 of 3000, short of a new rank,
		// and no gems are paid.
		CarrotPrefs.SetIsFinished("level_5_desert", true);
		CarrotPrefs.Exp_boy = 1500;
		Defeat("level_5_desert");
		string screen = Do("wait 1.5");
		Assert.Contains("TotalXP: 1800/3000", screen);
		Assert.DoesNotContain("RankUp", screen);
		Assert.Contains("Gems: 0", screen);
		Assert.Equal(0, CarrotPrefs.GemsAmout);
	}

	[Fact]
	public void Boss3FastBombardmentKeepsFiringEveryFifthOfASecond()
	{
		Play("level_5_desert", false);
		Enemy_Base boss = ReachBoss();
		while (!boss.takeDamage)
			Wait(0.05f);
		// Only the bombardment runs, from far to the side so that its move outlasts the count.
		boss.StopAllCoroutines();
		boss.transform.position += new Vector3(20, 0, 0);
		boss.StartCoroutine("action_fastBombardment");
		boss.StartCoroutine("BossShootWatchdog");
		Transform shots = GameControl.Instance.GameWorld_Projectiles.transform;
		// Projectiles already in flight are recorded first so that only new ones count; the set
		// counts each projectile once, however many frames it lives.
		HashSet<SimpleProjectileController> seen = new HashSet<SimpleProjectileController>(shots.GetComponentsInChildren<SimpleProjectileController>());
		int before = seen.Count;
		// Steps single frames for 1.05 s of game time, so a shot due at 1 s is still caught.
		for (float end = Time.time + 1.05f; Time.time < end; PlayerLoop.Frame())
		{
			Shield();
			seen.UnionWith(shots.GetComponentsInChildren<SimpleProjectileController>());
		}
		// Shots at 0.2 s, 0.4 s, ... 1 s (at 0.5 s apart there would be two).
		Assert.True(seen.Count - before >= 4, (seen.Count - before) + " shots");
	}

	[Fact]
	public void ControlsOverlayShowsOncePerControlMode()
	{
		// The tilt overlay counts as seen and the controls are switched, so the buttons overlay
		// must show instead.
		CarrotPrefs.ShowControlOverlayTilt = false;
		CarrotPrefs.ControlsSwitched = true;
		Play("level_1_underground", true);
		string screen = WaitFor("UICanvas/ControlsOverlay", 10);
		Assert.Contains("ButtonsText: Hold the left or right side to steer", screen);
		Assert.DoesNotContain("TiltText", screen);
		Assert.NotNull(GameObject.Find("ControlsOverlay/Arrows"));
		Click("ContinueButton");

		// In a new session on the same prefs the buttons overlay does not show again and the game
		// is not paused.
		Host.Start(prefsPath);
		Play("level_1_underground", true);
		WaitFor("UICanvas/PauseButton", 10);
		Wait(0.5f);
		Assert.Null(GameObject.Find("UICanvas/ControlsOverlay"));
		Assert.False(GameControl.isGamePaused);
	}

	[Fact]
	public void OnlyPersistentMissionsResumeSavedProgressAndStateIsKeptPerLevel()
	{
		// The city's coins5 gets saved progress of 4 and level 2's boss mission is saved as
		// finished; both city missions must still start.
		PlayerPrefs.SetInt("mission_level_3_city_coins5_pint", 4);
		PlayerPrefs.SetInt("mission_level_2_underground2_boss", Finished);
		GameControl gc = Play("level_3_city", false);
		Wait(0.5f);
		Assert.Contains("StartGameScreen: Defeat the boss  Collect 5 coins  Get Ready!", Host.Screen());
		// One coin leaves coins5 unfinished, which shows the saved 4 was not resumed, and both
		// missions stay active.
		Drop("Parts/Coin");
		Assert.Equal(0, PlayerPrefs.GetInt("mission_level_3_city_coins5"));
		Assert.Equal(2, gc.missions.activeMissions.Count);
		// Four more coins make five, which finishes coins5 and leaves one mission active.
		for (int i = 0; i < 4; i++)
			Drop("Parts/Coin");
		Assert.Equal(Finished, PlayerPrefs.GetInt("mission_level_3_city_coins5"));
		Assert.Single(gc.missions.activeMissions);
	}

	// Loads the gameplay scene on a level as the menu's play does, showing the controls overlay or not.
	static GameControl Play(string level, bool overlay)
	{
		// Skipping the overlay means clearing ShowControlOverlayTilt; passing true leaves the
		// saved flag as it is.
		if (!overlay)
			CarrotPrefs.ShowControlOverlayTilt = false;
		Find<MenuGameRequest>("GameRequest").requestLevelCodename = level;
		SceneManager.LoadScene("MainGameplayScene");
		// 0.1 s of game time lets the scene load before GameControl.Instance is read.
		Wait(0.1f);
		return GameControl.Instance;
	}

	static GameObject Player()
	{
		return GameControl.Instance.playerInstance;
	}

	static string Click(string name)
	{
		string screen = Do("click " + name);
		// Fails, showing the host's reply, when that reply reports a missing button or one that is
		// not interactable.
		Assert.False(screen.StartsWith("no active") || screen.EndsWith("not interactable\n"), screen);
		return screen;
	}

	static string WaitFor(string path, float seconds)
	{
		// Polls every 0.1 s; on timeout the exception carries the current screen.
		for (float t = 0; t < seconds; t += 0.1f)
		{
			Wait(0.1f);
			if (GameObject.Find(path) != null)
				return Host.Screen();
		}
		throw new Exception(path + " not shown in " + seconds + " s: " + Host.Screen());
	}

	static bool Frozen()
	{
		Vector3 p = Player().transform.position;
		Wait(0.5f);
		// Frozen means the player moved less than 0.001 units (squared, 1e-6) over 0.5 s of game
		// time.
		return (Player().transform.position - p).sqrMagnitude < 1e-6f;
	}

	static void AssertFrozen()
	{
		Assert.True(GameControl.isGamePaused);
		Assert.True(Frozen());
	}

	static Enemy_Base ReachBoss()
	{
		// Takes any Enemy_Base under GameWorld/Enemies as the boss, polling every 0.25 s for up to
		// 40 s, then waits 0.05 s more before returning it.
		for (float t = 0; t < 40; t += 0.25f)
		{
			Wait(0.25f);
			Enemy_Base boss = GameObject.Find("GameWorld/Enemies").GetComponentInChildren<Enemy_Base>();
			if (boss != null)
			{
				Wait(0.05f);
				return boss;
			}
		}
		throw new Exception("no boss in 40 s: " + Host.Screen());
	}

	// One shot with the player's weapon from under the boss.
	static string Shoot(Enemy_Base boss)
	{
		// Shields first, then moves only the player's x under the boss, keeping its height, and
		// clicks FireButton once, returning the screen.
		Shield();
		Vector3 p = Player().transform.position;
		Player().transform.position = new Vector3(boss.transform.position.x, p.y, p.z);
		return Do("click FireButton");
	}

	static void Defeat(string level)
	{
		Play(level, false);
		Enemy_Base boss = ReachBoss();
		for (int i = 0; boss._HP > 0; i++)
		{
			// Fires until the boss's HP reaches 0, and fails after 400 shots.
			Assert.True(i < 400, level + ": boss not defeated");
			Shoot(boss);
		}
		WaitFor("EndPanel/Panel", 10);
	}

	// Keeps the player alive whatever the layout: a shield pickup from the first level dropped on the player.
	static void Shield()
	{
		GameObject p = Player();
		// Drops a new shield only when the player is active, has no shield yet and the game is not
		// paused.
		if (p.activeInHierarchy && p.GetComponent<ShieldPowerup>() == null && !GameControl.isGamePaused)
			Drop("Levels/level_1_underground/Elements/ShieldPickup");
	}

	// A copy of a template under GameTemplates dropped on the player, who picks it up as it would in play.
	static void Drop(string template)
	{
		GameObject go = UnityEngine.Object.Instantiate(GameControl.Instance.gameTemplates.transform.Find(template).gameObject);
		// The copy is parented without keeping its world position, then moved onto the player and
		// activated, so the pickup starts where it is collected.
		go.transform.SetParent(GameControl.Instance.GameWorld_Platforms.transform, false);
		go.transform.position = Player().transform.position;
		go.SetActive(true);
		Wait(0.05f);
	}

	// Carries the player up to y with the generator just below it, as GameControl.checkpointTaxi does.
	static void Lift(float y)
	{
		GameControl gc = GameControl.Instance;
		// The generator is set 10 units below the target so that it builds from just under the
		// player's new height.
		gc.GetComponent<WorldGenerator>().currentY = y - 10;
		Vector3 p = Player().transform.localPosition;
		Player().transform.localPosition = new Vector3(p.x, y, p.z);
		Wait(0.1f);
	}

	static bool Sfx(CarrotSoundManager sound)
	{
		// Checks frame by frame, for up to 180 frames, whether any sound effect source is playing.
		for (int i = 0; i < 180; i++)
		{
			PlayerLoop.Frame();
			if (sound.sfx.Any(s => s.isPlaying))
				return true;
		}
		return false;
	}
}
