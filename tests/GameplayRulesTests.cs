/*
 * Checks single game rules by calling them directly rather than playing them out: mission events
 * go straight to MissionControl.Event, the world generator runs from y 100 with element lists
 * built by Like, and ObjectPool and GameControl.clean are called by hand. Load opens the gameplay
 * scene as the menu requests it. Load must come before Like and Generate, since they read and
 * replace the running level's generator elements, and the cleaning test takes a template from the
 * loaded level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Element = LevelDescriptor.RandomElementDescriptor;

public class GameplayRulesTests : GameTest
{
	[Fact]
	public void FinishedMissionsAreSkippedAndAPersistentCountResumesThenFinishesOnce()
	{
		// The destroy mission is saved as finished and 13 of 15 coins are saved, so only coins15
		// starts.
		PlayerPrefs.SetInt("mission_level_1_underground_enemy1", Finished);
		PlayerPrefs.SetInt("mission_level_1_underground_coins15_pint", 13);
		GameControl gc = Load("level_1_underground");
		Assert.Equal(new[] { "coins15" }, gc.missions.activeMissions.Select(m => m.codename));
		Assert.Contains("StartGameScreen: Collect 15 coins  Get Ready!", Host.Screen());
		// A kill event must do nothing here; the first coin reaches 14 and the second finishes the
		// mission at 15.
		MissionControl.Event("EnemyHitKill");
		MissionControl.Event("CoinPickup");
		Assert.NotEqual(Finished, PlayerPrefs.GetInt("mission_level_1_underground_coins15"));
		MissionControl.Event("CoinPickup");
		Assert.Equal(Finished, PlayerPrefs.GetInt("mission_level_1_underground_coins15"));
		Assert.Equal(15, PlayerPrefs.GetInt("mission_level_1_underground_coins15_pint"));
		GameControl.EndgameMentions m = Assert.Single(gc.mentions);
		Assert.Equal("Collect 15 coins", m.title);
		Assert.True(m.important);
		// The finished mission leaves the active list only after 0.05 s has run.
		Wait(0.05f);
		Assert.Empty(gc.missions.activeMissions);
		// Another coin after the mission has left adds no second mention.
		MissionControl.Event("CoinPickup");
		Assert.Single(gc.mentions);
	}

	[Fact]
	public void AnEnemyKilledByShotsFinishesTheDestroyMissionOnItsLastHit()
	{
		GameControl gc = Load("level_1_underground");
		GameObject enemy = Object.Instantiate(gc.gameTemplates.transform.Find("Levels/level_1_underground/Elements/Enemy").gameObject);
		enemy.SetActive(true);
		// A bullet that reaches an enemy sends it OnDamageDealt.
		for (int hp = enemy.GetComponent<EnemyBehaviour>().HP; hp > 0; hp -= gc.currentWeaponDescriptor.weaponDamage)
		{
			Assert.NotEqual(Finished, PlayerPrefs.GetInt("mission_level_1_underground_enemy1"));
			enemy.SendMessage("OnDamageDealt");
		}
		Assert.Equal(Finished, PlayerPrefs.GetInt("mission_level_1_underground_enemy1"));
	}

	[Fact]
	public void AFreshCountIgnoresSavedProgressAndTheLevelEndSavesIt()
	{
		PlayerPrefs.SetInt("mission_level_3_city_coins5_pint", 4);
		GameControl gc = Load("level_3_city");
		// The city's coins5 ignores the saved 4: one coin does not finish it, and ending the level
		// saves the count as 1.
		MissionControl.Event("CoinPickup");
		Assert.NotEqual(Finished, PlayerPrefs.GetInt("mission_level_3_city_coins5"));
		gc.external_signalLevelFinished();
		Assert.Equal(1, PlayerPrefs.GetInt("mission_level_3_city_coins5_pint"));
	}

	[Fact]
	public void ABossMissionFinishesOnceWhenTwoDefeatsArriveTogether()
	{
		GameControl gc = Load("level_2_underground2");
		// Two defeats in a row must give a single mention and a single finished save.
		MissionControl.Event("BossDefeated");
		MissionControl.Event("BossDefeated");
		Assert.Equal("Defeat the boss", Assert.Single(gc.mentions).title);
		Assert.Equal(Finished, PlayerPrefs.GetInt("mission_level_2_underground2_boss"));
	}

	[Fact]
	public void ElementsArePlacedOnlyWithinTheirHeightWindow()
	{
		Load("level_1_underground");
		// Element 1 is weighted 100 but confined to heights 106 to 110, while element 0 has weight
		// 1 and no window. Every bouncy platform must fall inside that window, and element 0 must
		// still place more than 15.
		List<GameObject> placed = Generate(130, Like(1, 100, 106, 110), Like(0, 1));
		List<float> bouncy = placed.Where(g => g.GetComponent<BouncingPlatform>()).Select(g => g.transform.localPosition.y).ToList();
		Assert.NotEmpty(bouncy);
		Assert.All(bouncy, y => Assert.InRange(y, 106, 110));
		Assert.True(placed.Count(g => g.GetComponent<PlatformBehaviour>()) > 15);
	}

	[Fact]
	public void NoElementIsPickedMoreTimesInARowThanItsLimit()
	{
		Load("level_1_underground");
		Element platform = Like(0, 100);
		// Element 0 is weighted 100 but limited to two picks in a row. Writing S per platform and
		// P per object named Left, the sequence must contain SS yet never SSS.
		platform.maximumSuccessiveInstances = 2;
		List<GameObject> placed = Generate(130, platform, Like(12, 1));
		string steps = "";
		foreach (GameObject g in placed)
			steps += g.GetComponent<PlatformBehaviour>() ? "S" : g.name == "Left" ? "P" : "";
		Assert.True(steps.Length > 20, steps);
		Assert.Contains("SS", steps);
		Assert.DoesNotContain("SSS", steps);
	}

	[Fact]
	public void AfterAnEnemyTheNextWaitsAtLeastFifteenSteps()
	{
		Load("level_1_underground");
		// Element 2 has weight 1000 and no window, against element 0 with weight 1; above 120,
		// consecutive enemies must be more than 16 * 1.2 = 19.2 units apart.
		List<float> enemies = Generate(250, Like(0, 1), Like(2, 1000, 0, 0))
			.Where(g => g.GetComponent<EnemyBehaviour>() && g.transform.localPosition.y >= 120).Select(g => g.transform.localPosition.y).ToList();
		Assert.True(enemies.Count >= 2, enemies.Count + " enemies");
		for (int i = 1; i < enemies.Count; i++)
			Assert.True(enemies[i] - enemies[i - 1] > 16 * 1.2f, enemies[i - 1] + " then " + enemies[i]);
	}

	[Fact]
	public void ACopiedElementPastTheLeftEdgeComesBackJustInside()
	{
		GameControl gc = Load("level_1_underground");
		WorldGenerator gen = gc.GetComponent<WorldGenerator>();
		Element pair = gc.currentLevelDescriptor.GeneratorElements[12];
		gen.currentY = 100;
		// 0.2 past the level's edge at -3: pushed back by 0.2 up to the displace maximum 0.4.
		pair.template.GetComponent<CustomObjectGenerator>().generatorStep(gen, pair, -3.2f);
		// The coin above 99 is the one this step placed; -3.001 to -2.799 is -3.0 to -2.8 with a
		// small tolerance.
		MyCoin coin = gc.GameWorld_Platforms.GetComponentsInChildren<MyCoin>().Single(c => c.transform.position.y > 99);
		Assert.InRange(coin.transform.position.x, -3.001f, -2.799f);
	}

	[Fact]
	public void APoolHandsARetiredObjectOutAgainOnceAndSkipsDestroyedOnes()
	{
		ObjectPool pool = new ObjectPool();
		pool.template = new GameObject("Template");
		GameObject a = pool.requestObject();
		Assert.False(a.activeSelf);
		Assert.Same(pool, a.GetComponent<ObjectGCMarker>().parentPool);
		a.SetActive(true);
		// Retiring the same object twice must not queue it twice: the first request returns it and
		// the next makes a new object.
		pool.retireObject(a);
		pool.retireObject(a);
		Assert.False(a.activeSelf);
		Assert.Same(a, pool.requestObject());
		GameObject b = pool.requestObject();
		Assert.NotSame(a, b);
		pool.retireObject(a);
		pool.retireObject(b);
		// b was retired last and is then destroyed, so the request must hand out a instead.
		Object.DestroyImmediate(b);
		Assert.Same(a, pool.requestObject());
	}

	[Fact]
	public void CleaningRetiresPooledObjectsWithoutOnGCAndDestroysOthersAfterIt()
	{
		GameControl gc = Load("level_1_underground");
		ObjectPool pool = new ObjectPool();
		pool.template = gc.gameTemplates.transform.Find("Levels/level_1_underground/Elements/BouncyPlatform").gameObject;
		// One copy comes from the pool and one from a plain Instantiate; both are placed at height
		// 500 and activated.
		GameObject pooled = pool.requestObject(), loose = Object.Instantiate(pool.template);
		foreach (GameObject go in new[] { pooled, loose })
		{
			go.transform.SetParent(gc.GameWorld_Platforms.transform, false);
			go.transform.localPosition = new Vector3(0, 500, 0);
			go.SetActive(true);
		}
		Wait(0.05f);
		foreach (GameObject go in new[] { pooled, loose })
			go.transform.GetChild(0).localScale = new Vector3(2, 2, 2);
		GameControl.clean(pooled);
		GameControl.clean(loose);
		Assert.Equal(2, pooled.transform.GetChild(0).localScale.y);
		Assert.Equal(1, loose.transform.GetChild(0).localScale.y);
		// The loose copy is destroyed only after 0.05 s, while the pooled one is inactive and
		// handed out again.
		Wait(0.05f);
		Assert.True(loose == null);
		Assert.False(pooled.activeSelf);
		Assert.Same(pooled, pool.requestObject());
	}

	// The gameplay scene on a level, as the menu's game request asks for it.
	static GameControl Load(string level)
	{
		GameObject.Find("GameRequest").GetComponent<MenuGameRequest>().requestLevelCodename = level;
		SceneManager.LoadScene("MainGameplayScene");
		// 0.1 s lets the scene load before GameControl.Instance is read.
		Wait(0.1f);
		return GameControl.Instance;
	}

	// A generator element made from one of the first level's, with its own weight and height window.
	static Element Like(int index, int weight, float min = 0, float max = 0)
	{
		// Copies the template, type and pool from the level's element at that index; other
		// settings, such as maximumSuccessiveInstances, keep Element's defaults.
		Element e = GameControl.Instance.currentLevelDescriptor.GeneratorElements[index];
		Element copy = new Element();
		copy.template = e.template;
		copy.Type = e.Type;
		copy.pool = e.pool;
		copy.probabilityWeight = weight;
		copy.objectMinimumHeight = min;
		copy.objectMaximumHeight = max;
		return copy;
	}

	// The running first level's generator, from 100 (above the level, where nothing else is) up to top with only these elements.
	static List<GameObject> Generate(float top, params Element[] elements)
	{
		GameControl gc = GameControl.Instance;
		WorldGenerator gen = gc.GetComponent<WorldGenerator>();
		// Replaces the running level's element list, which stays replaced for the rest of the
		// test.
		gc.currentLevelDescriptor.GeneratorElements = elements;
		gen.currentY = 100;
		gen.generateUntilY(top);
		// Keeps the active direct children of GameWorld_Platforms at 99.9 or higher, sorted by
		// local height, so nested parts and the level's own objects below 100 are left out.
		return gc.GameWorld_Platforms.GetComponentsInChildren<Transform>().Select(t => t.gameObject)
			.Where(g => g.transform.parent == gc.GameWorld_Platforms.transform && g.activeSelf && g.transform.localPosition.y >= 99.9f)
			.OrderBy(g => g.transform.localPosition.y).ToList();
	}
}
