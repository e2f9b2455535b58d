using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameplayTests : GameTest
{
	const string Elements = "Levels/level_1_underground/Elements/";

	[Fact]
	public void LevelStartShowsSkinLivesWeaponNameAndMissionsAndEveryIntroKindEndsInPlay()
	{
		GameControl gc = Play(0);
		string screen = Host.Screen();
		Assert.Contains("StartGameScreen: Collect 15 coins  Destroy an enemy  Get Ready!", screen);
		Assert.Contains("LevelName: Underground", screen);
		Assert.Equal("Chlopiec", gc.myPlayer.currentSkin.skinCodename);
		Assert.Equal("Player", gc.playerInstance.transform.Find("Armor(Clone)").tag);
		Assert.Equal(3, gc.livesList.Count(l => l.activeSelf));
		Assert.Equal("Canon", gc.myPlayer.currentWeapon.weaponCodename);
		Assert.Equal("Hidden", gc.currentWeaponDescriptor.transform.parent.name);
		IntroEndsInPlay(6.3f);
		Play(1);
		Assert.IsType<ForestIntroOutro>(GameControl.Instance.currentLevelDescriptor.introControler);
		IntroEndsInPlay(0.2f);
		Play(2);
		Assert.IsType<SpaceIntroOutro>(GameControl.Instance.currentLevelDescriptor.introControler);
		IntroEndsInPlay(6.3f);
	}

	[Fact]
	public void ClimbingBouncesCountsProgressAndPointsAndObeysTapJumpAndSteeringWithWrap()
	{
		GameControl gc = Begin(1);
		float top = Player().position.y, v = 0, low = 1, high = 1;
		int bounces = 0;
		for (int i = 0; i < 180; i++)
		{
			PlayerLoop.Frame();
			bounces += v < 0 && Body().velocity.y > 10 ? 1 : 0;
			v = Body().velocity.y;
			top = Mathf.Max(top, Player().position.y);
			foreach (PlatformAnimation a in gc.GameWorld_Platforms.GetComponentsInChildren<PlatformAnimation>())
			{
				float y = a.transform.Find("Sprite").localScale.y;
				low = Mathf.Min(low, y);
				high = Mathf.Max(high, y);
			}
		}
		Assert.True(bounces >= 2, "bounces: " + bounces);
		// A platform the player meets squashes its sprite over frames and springs back to its size, never past it.
		Assert.True(low < 0.5f && high < 1.001f, low + " " + high);
		string screen = Host.Screen();
		Assert.Contains("Progress: " + Mathf.Round(top / 40 * 100) + " %", screen);
		Assert.Contains("Points: " + Mathf.CeilToInt(top * 10), screen);

		Do("click TapButton");
		Assert.True(Until(() => gc.GameWorld_Platforms.GetComponentsInChildren<PlatformBehaviour>().Any(b => !b.GetComponent<Collider2D>().isTrigger), 3));
		Do("click JumpButton");
		Assert.True(Body().velocity.y > 10);
		Do("click TapButton");
		Assert.True(gc.myPlayer.constantJumping);

		Do("tilt 1");
		bool wrapped = false;
		for (int i = 0; i < 36; i++)
		{
			float x = Player().position.x;
			PlayerLoop.Frame();
			Assert.InRange(Player().position.x, -3.2f, 3.2f);
			wrapped |= Player().position.x < x - 5;
		}
		Do("tilt 0");
		Assert.True(wrapped);
	}

	[Fact]
	public void WorldGenerationPlacesEveryElementTypeReusesPooledObjectsAndCleansBelowTheGarbageBar()
	{
		HashSet<string> kinds = new HashSet<string>(), names = new HashSet<string>();
		Dictionary<GameObject, float> firstY = new Dictionary<GameObject, float>();
		HashSet<GameObject> retiredEffects = new HashSet<GameObject>();
		bool reused = false, effectsReused = false;
		Begin();
		for (int run = 1; ; run++)
		{
			Assert.True(PlayUntil(() => GameControl.isLevelComplete, 40, () =>
			{
				float bar = GameObject.FindWithTag("ENDGAMEBAR").transform.position.y;
				foreach (Transform t in GameControl.Instance.GameWorld_Platforms.transform)
				{
					GameObject go = t.gameObject;
					// An effect under the platforms that is inactive was retired by the bar; active again, its pool handed it out again.
					if (go.GetComponent<ParticleSystem>() && !go.activeSelf)
						retiredEffects.Add(go);
					else if (retiredEffects.Contains(go))
						effectsReused = true;
					if (!go.activeSelf || !go.GetComponent<Collider2D>())
						continue;
					Assert.True(t.position.y > bar - 1.5f, go.name + " below the garbage bar");
					kinds.UnionWith(Kinds(go));
					names.Add(go.name);
					float y;
					if (!go.GetComponent<PlatformBehaviour>())
						continue;
					if (!firstY.TryGetValue(go, out y))
						firstY[go] = t.position.y;
					else if (t.position.y > y + 8)
						reused = true;
				}
			}));
			// One run places every type nearly always; a few runs make it certain.
			if (kinds.Count == 6 && names.Contains("Left") || run == 4)
				break;
			Wait(2);
			Do("click RestartButton");
			Wait(6.5f);
		}
		Assert.Equal(new[] { "Enemy", "Ksztalt", "KsztaltBezOgraniczen", "ObiektStatyczny", "PowerUp", "VerticalPlatform" }, kinds.OrderBy(k => k, StringComparer.Ordinal));
		Assert.True(reused);
		Assert.True(effectsReused);
		// Every child of a copied element is placed: the pair's two platforms and its coin.
		Assert.Superset(new HashSet<string> { "Left", "Right", "Coin" }, names);
	}

	[Fact]
	public void CoinsCountWithTheSkinAndDoubleCoinsMultipliers()
	{
		GameControl gc = Begin(1);
		Assert.Equal(1, Coin(Vector3.zero));
		gc.myPlayer.currentSkin.coinsMultiplier = 3;
		Assert.Equal(3, Coin(Vector3.zero));
		Put(Elements + "DoubleCoinsPickup", Vector3.zero);
		Wait(0.05f);
		Assert.Equal(6, Coin(Vector3.zero));
	}

	[Fact]
	public void EnemiesAreStompedHitAtTheCostOfALifeOrShotForRewards()
	{
		// Stomped from the start bar where the player stands during the intro; hit from above as it flies off.
		GameControl gc = Play(0);
		MyPlayer p = gc.myPlayer;
		Wait(0.5f);
		GameObject stomped = Enemy(new Vector3(0, -1, 0));
		Wait(0.05f);
		Assert.True(stomped == null);
		Assert.Equal(3, p._HP);
		Assert.True(Body().velocity.y > 10);
		Assert.Equal(1, EndGamePanelScript.getKilledEnemy());

		GameObject hit = Enemy(new Vector3(0, 0.3f, 0));
		Wait(0.05f);
		Assert.True(hit == null);
		Assert.Equal(2, p._HP);
		Assert.Equal(2, gc.livesList.Count(l => l.activeSelf));
		Assert.Equal(2, EndGamePanelScript.getKilledEnemy());

		// Shot on the second level, which has no enemies of its own to catch the bullet, and no coins in reach.
		gc = Begin(1);
		Falling(true);
		// An effect is no platform: the falling player passes through a coin's sparks (with no platform just below).
		float playerY = Player().position.y;
		foreach (PlatformBehaviour b in gc.GameWorld_Platforms.GetComponentsInChildren<PlatformBehaviour>())
			if (b.transform.position.y < playerY && b.transform.position.y > playerY - 2)
				b.gameObject.SetActive(false);
		Put("Parts/CoinEffect", new Vector3(0, -0.3f, 0));
		Wait(0.05f);
		Assert.True(Body().velocity.y < 0);
		foreach (GameObject c in GameObject.FindGameObjectsWithTag("COIN"))
			c.SetActive(false);
		int coins = gc.coinsAmount, kills = EndGamePanelScript.getKilledEnemy();
		GameObject shot = Enemy(new Vector3(0, 5, 0));
		Do("click FireButton");
		Assert.True(Until(() => shot == null, 1));
		Assert.Equal(coins + 6, gc.coinsAmount);
		Assert.Equal(60, CarrotPrefs.PointsAmount);
		Assert.Equal(kills + 1, EndGamePanelScript.getKilledEnemy());

		// An enemy with no explosion effect still counts as a kill and pays its XP.
		int xp = XPController.getTmpXP();
		shot = Enemy(new Vector3(0, 5, 0));
		shot.GetComponent<EnemyBehaviour>().ExplosionEffect = null;
		Do("click FireButton");
		Assert.True(Until(() => shot == null, 1));
		Assert.Equal(kills + 2, EndGamePanelScript.getKilledEnemy());
		Assert.Equal(xp + 100, XPController.getTmpXP());
	}

	[Fact]
	public void EachPowerupActsThenExpires()
	{
		// The second level has no powerups of its own; the player stands on a platform (tap control) to stay below its top.
		GameControl gc = Begin(1);
		MyPlayer p = gc.myPlayer;
		Do("click TapButton");
		Assert.True(Until(() => Math.Abs(Body().velocity.y) < 0.01f, 3));
		int hp = p._HP;
		Put(Elements + "ShieldPickup", Vector3.zero);
		Put(Elements + "DoubleCoinsPickup", Vector3.zero);
		Put(Elements + "MagnetPickup", Vector3.zero);
		Wait(0.05f);
		float start = Time.time;
		Assert.True(p.invincible);
		Assert.NotNull(p.transform.Find("ShieldEffect(Clone)"));
		Put("Parts/EnemyShot", Vector3.zero);
		Assert.Equal(2, Coin(new Vector3(3, 0, 0)));
		Assert.Equal(hp, p._HP);
		Assert.True(Until(() => !p.GetComponent<ShieldPowerup>(), 6));
		Assert.False(p.invincible);
		Assert.InRange(Time.time - start, 4.9f, 5.1f);
		Wait(0.1f);
		Assert.Null(p.transform.Find("ShieldEffect(Clone)"));
		Assert.Equal(1, MyCoin.coinCollectionMultiplier);
		Assert.Null(p.GetComponent<DoubleCoins>());
		Assert.Null(p.GetComponent<Magnet>());

		p = Begin(1).myPlayer;
		Put(Elements + "JetpackPickup", Vector3.zero);
		Wait(0.05f);
		start = Time.time;
		float y = Player().position.y;
		Wait(1);
		Assert.True(Player().position.y > y + 14);
		Assert.True(Until(() => !p.GetComponent<Jetpack>(), 1));
		Assert.InRange(Time.time - start, 1.4f, 1.6f);

		p = Begin(1).myPlayer;
		Put(Elements + "AllInOnePickup", Vector3.zero);
		Wait(0.05f);
		start = Time.time;
		Assert.True(p.invincible);
		Assert.NotNull(p.GetComponent<Jetpack>());
		Assert.NotNull(p.GetComponent<Magnet>());
		Assert.Equal(2, MyCoin.coinCollectionMultiplier);
		Assert.True(Until(() => !p.GetComponent<AllInOne>(), 3));
		Assert.False(p.invincible);
		Assert.InRange(Time.time - start, 1.9f, 2.1f);
		Assert.Null(p.GetComponent<Jetpack>());
		Assert.Equal(1, MyCoin.coinCollectionMultiplier);
	}

	[Fact]
	public void DeathRevivesFreeThenForDoublingGemsRefusesVideoWithoutAdAndGivingUpEndsTheRun()
	{
		CarrotPrefs.GemsAmout = 250;
		GameControl gc = Begin();
		Die();
		Do("click ReviveButton");
		Do("click UICanvas/Popup/Second");
		Assert.True(gc.playerInstance.activeSelf);
		Assert.Equal(0, gc.myPlayer.currentSkin.freeRevive);
		Wait(1);
		Die();
		Do("click ReviveButton");
		Assert.Contains("You currently have 150 GEMS", Do("click UICanvas/Popup/First"));
		Do("click UICanvas/SmallPopup/First");
		Assert.True(gc.playerInstance.activeSelf);
		Wait(1);
		// Far to the side of the column on a level without wrapping, the fall still meets the bar.
		Player().position += new Vector3(40, 0, 0);
		Die();
		Do("click ReviveButton");
		Assert.Contains("You don't have enough GEMS to revive! You have 150 GEMS.", Do("click UICanvas/Popup/First"));
		Assert.Contains("ReviveButton", Do("click UICanvas/SmallPopup/First"));
		Do("click ReviveButton");
		Assert.Contains("Ad could not be loaded", Do("click UICanvas/Popup/Second"));
		Do("click UICanvas/SmallPopup/First");
		Do("click ReviveButton");
		Do("click UICanvas/Popup/Third");
		Assert.True(GameControl.isGameOver);
		Assert.Contains("Title: Underground Failed", Do("wait 2"));
		Assert.Equal(150, CarrotPrefs.GemsAmout);
		Assert.Equal(gc.coinsAmount, CarrotPrefs.CoinsAmount);
	}

	[Fact]
	public void CheckpointBarAt40PercentSavedAt50WithTipOnceAndNextRunStartsThere()
	{
		GameControl gc = Begin();
		Assert.True(PlayUntil(() => gc.progressPercent >= 0.4f, 20));
		Assert.NotNull(GameObject.Find("GameWorld/Platforms/checkpointText(Clone)"));
		Assert.False(CarrotPrefs.GetCheckpoint("Underground"));
		Assert.True(PlayUntil(() => gc.progressPercent >= 0.5f, 10));
		PlayerLoop.Frame();
		Assert.True(CarrotPrefs.GetCheckpoint("Underground"));
		Assert.Contains("Checkpoint unlocked!", Host.Screen());

		gc = Relaunch();
		Assert.True(PlayUntil(() => gc.progressPercent >= 0.55f, 20));
		Assert.DoesNotContain("Checkpoint unlocked!", Host.Screen());

		Host.Start(prefsPath);
		Do("click PlayButton");
		Do("click CheckpointToggle");
		Do("click GoButton");
		Do("click CampaignButton");
		Wait(6.5f);
		Assert.True(Until(() => GameControl.Instance.progressPercent >= 0.43f, 0.5f));
		int before = CarrotPrefs.PointsAmount;
		Assert.True(PlayUntil(() => GameControl.isLevelComplete, 30));
		// Only the climbed half is banked: from the start height 35 to the top 80; the exit banks no more.
		int points = CarrotPrefs.PointsAmount;
		Assert.InRange(points - before, 400, 600);
		Assert.Contains("\nPoints: " + points + "\n", Do("wait 2.7"));
		Do("click MenuButton");
		Wait(0.2f);
		Assert.Equal(points, CarrotPrefs.PointsAmount);
	}

	[Fact]
	public void LevelEndWithoutBossShowsTheFiguresThenGoesToTheMenu()
	{
		Begin();
		Assert.True(PlayUntil(() => GameControl.isLevelComplete, 40));
		string screen = Do("wait 2.7");
		Assert.Contains("Title: Underground Completed", screen);
		Assert.Contains("Height: 100%", screen);
		Assert.Contains("\nCoins: " + CarrotPrefs.CoinsAmount + "\n", screen);
		int points = CarrotPrefs.PointsAmount;
		Assert.Contains("\nPoints: " + points + "\n", screen);
		Assert.True(points >= 800);
		Do("click MenuButton");
		Wait(0.2f);
		Assert.Equal(points, CarrotPrefs.PointsAmount);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.True(CarrotPrefs.GetIsFinished("level_1_underground"));
		Assert.InRange(CarrotPrefs.LastScore, 80, 90);
	}

	// Through the menu into the first level, or into a later one after finishing those before it.
	GameControl Play(int level)
	{
		if (level > 0)
		{
			foreach (string done in new[] { "level_1_underground", "level_2_underground2" }.Take(level))
				CarrotPrefs.SetIsFinished(done, true);
			Host.Start(prefsPath);
		}
		int at = CarrotPrefs.LevelIndex;
		Do("click PlayButton");
		for (int i = at; i < level; i++)
		{
			Do("click RightButton");
			Wait(0.5f);
		}
		if (level > 0)
			Do("click SelectButton");
		Do("click GoButton");
		Do("click CampaignButton");
		return GameControl.Instance;
	}

	// A level past its intro and the controls overlay: the first, or the second (no enemies, no powerups, an intro that ends at once).
	GameControl Begin(int level = 0)
	{
		GameControl gc = Play(level);
		Wait(level == 0 ? 6.3f : 0.1f);
		Do("click ContinueButton");
		return gc;
	}

	// The next launch of the game, into the first level.
	GameControl Relaunch()
	{
		Host.Start(prefsPath);
		return Begin();
	}

	static void IntroEndsInPlay(float seconds)
	{
		Assert.Equal(seconds > 1, GameControl.isCutScene);
		Wait(seconds);
		if (Host.Screen().Contains("ContinueButton"))
			Do("click ContinueButton");
		Assert.False(GameControl.isCutScene);
		Assert.Contains("PauseButton: Pause", Host.Screen());
		float y = Player().position.y;
		Assert.True(Climb(3) > y + 2);
	}

	// The highest point the player reaches in that time.
	static float Climb(float seconds)
	{
		float top = Player().position.y;
		Until(() => (top = Mathf.Max(top, Player().position.y)) < -1000, seconds);
		return top;
	}

	// Plays on as a player would: jumps at the top of a bounce when the bounces stop gaining height, revives (with gems) after a fall.
	static bool PlayUntil(Func<bool> done, float seconds, Action sample = null)
	{
		GameControl gc = GameControl.Instance;
		float best = 0;
		int still = 0;
		for (int f = 0; f < seconds * 60 && !done(); f++)
		{
			PlayerLoop.Frame();
			if (f % 15 != 0)
				continue;
			if (sample != null)
				sample();
			if (gc.ReviveScreen.activeSelf)
			{
				CarrotPrefs.GemsAmout = 100000;
				Do("click ReviveButton");
				Do("click UICanvas/Popup/First");
				Do("click UICanvas/SmallPopup/First");
			}
			else if (gc.progressPercent > best)
			{
				best = gc.progressPercent;
				still = 0;
			}
			else if (++still > 6 && Body().velocity.y < 0)
			{
				Do("click JumpButton");
				still = 0;
			}
		}
		return done();
	}

	static bool Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
			PlayerLoop.Frame();
		return done();
	}

	static void Falling(bool down)
	{
		Assert.True(Until(() => down ? Body().velocity.y < -1 : Body().velocity.y > 1, 3), Host.Screen() + Body().velocity);
	}

	// Steers the player off the column until it falls onto the bar.
	static void Die()
	{
		Do("tilt 1");
		Wait(0.2f);
		Do("tilt 0");
		Assert.True(Until(() => Host.Screen().Contains("ReviveButton"), 6));
	}

	static Transform Player()
	{
		return GameControl.Instance.playerInstance.transform;
	}

	static Rigidbody2D Body()
	{
		return Player().GetComponent<Rigidbody2D>();
	}

	// A copy of a template placed in the world at the player's position plus offset.
	static GameObject Put(string template, Vector3 offset, Action<GameObject> setup = null)
	{
		GameControl gc = GameControl.Instance;
		GameObject go = UnityEngine.Object.Instantiate(gc.gameTemplates.transform.Find(template).gameObject);
		go.transform.SetParent(gc.GameWorld_Platforms.transform, false);
		go.transform.position = Player().position + offset;
		if (setup != null)
			setup(go);
		go.SetActive(true);
		return go;
	}

	// Places a coin worth 100 and returns the coins it brought, in hundreds (coins the player meets on its way add less than 100).
	static int Coin(Vector3 offset)
	{
		int before = GameControl.Instance.coinsAmount;
		GameObject coin = Put("Parts/Coin", offset, go => go.GetComponent<MyCoin>().coinValue = 100);
		Assert.True(Until(() => coin == null, 1));
		return (GameControl.Instance.coinsAmount - before) / 100;
	}

	// The level's enemy, held in place (its paths are centred on x 0, where the player climbs).
	static GameObject Enemy(Vector3 offset)
	{
		return Put(Elements + "Enemy", offset, go => go.GetComponent<EnemyBehaviour>().movementRange = 0);
	}

	// The generator element types an object placed under GameWorld/Platforms comes from.
	static IEnumerable<string> Kinds(GameObject go)
	{
		if (go.GetComponent<BouncingPlatform>())
			yield return "VerticalPlatform";
		else if (go.GetComponent<PlatformBehaviour>())
			yield return "ObiektStatyczny";
		if (go.GetComponent<EnemyBehaviour>())
			yield return "Enemy";
		if (go.GetComponent<DoubleCoins>() || go.GetComponent<Jetpack>() || go.GetComponent<Magnet>() || go.GetComponent<ShieldPowerup>() || go.GetComponent<AllInOne>())
			yield return "PowerUp";
		if (go.GetComponent<MyCoin>() && go.GetComponent<PlatformMovementBehaviour>())
			yield return "Ksztalt";
		if (go.GetComponent<MyCoin>() && !go.GetComponent<ObjectGCMarker>())
			yield return "KsztaltBezOgraniczen";
	}
}
