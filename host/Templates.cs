/*
 * Builds the GameTemplates tree of inactive templates. It holds generic objects, shared parts with
 * their pools, three skins, three weapons and eleven levels. Parts must run before the levels,
 * because Level, FirstLevel and Boss read the static fields it fills. The first level gets a long
 * element list, its own pickups and two missions. Each of the ten following levels pairs a code
 * name from bossLevels with the boss class at the same index, and gets platforms, coin circles and
 * a boss mission. The root stays inactive until the caller activates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Element = LevelDescriptor.RandomElementDescriptor;
using Kind = LevelDescriptor.RandomElementDescriptor.ElementType;

// The prefabs under GameTemplates, in code: generics, skins, weapons and levels; the content is small and made up.
static class Templates
{
	/// <summary>
	/// Shared between Parts and the level builders. They are overwritten on every Build, so a
	/// build's levels refer to that build's parts.
	/// </summary>
	static Transform parts;
	static GameObject coin, platform, enemyShot, circle;
	static ObjectPoolContainer coinPool, platformPool, explosions;

	// One level per boss class after the first level, in list order; intros go forest, space, default in turn.
	static readonly string[] bossLevels = { "level_2_underground2", "level_3_city", "level_4_forest", "level_5_desert",
		"level_6_ice", "level_7_factory", "level_8_sky", "level_9_moon", "level_10_olympus", "level_11_orbit" };
	/// <summary>
	/// Parallel to bossLevels: index i fills level i + 2, so level_2_underground2 gets BasicBoss
	/// and level_11_orbit gets Satelite.
	/// </summary>
	static readonly Func<GameObject, Enemy_Base>[] bosses = {
		g => g.AddComponent<BasicBoss>(), g => g.AddComponent<Boss_1>(), g => g.AddComponent<Boss_2>(),
		g => g.AddComponent<Boss_3>(), g => g.AddComponent<Boss_4>(), g => g.AddComponent<Boss_8>(),
		g => g.AddComponent<Boss_9>(), g => g.AddComponent<Boss_10>(), g => g.AddComponent<Zeus>(),
		g => g.AddComponent<Satelite>() };

	public static GameObject Build()
	{
		GameObject root = Make.Obj("GameTemplates");
		root.AddComponent<GameTemplates>();
		Generics(Make.Obj("Generics", root.transform).transform);
		// Parts sit under an inactive holder, so none of them wake while the templates are active.
		parts = Make.Obj("Parts", root.transform, false).transform;
		Parts();

		Transform t = Make.Obj("Skins", root.transform).transform;
		// Arguments after the text are HP, free revives, coin price and gem price. Ninja has 4 HP,
		// no free revive, and costs 300 coins or 3 gems.
		Skin(t, "Chlopiec", "Boy", "The free hero.", 3, 1, 0, 0);
		Skin(t, "Ninja", "Ninja", "Quick and tough.", 4, 0, 300, 3);
		Skin(t, "Man", "Man", "Comes with a video.", 5, 0, 1000, 10);

		t = Make.Obj("Weapons", root.transform).transform;
		// Arguments after the name are coin price, gem price, damage, rate of fire and spread.
		Weapon(t, "Canon", "Canon", 0, 0, 1, 2, 2);
		Weapon(t, "Laser", "Laser", 300, 3, 2, 3, 1);
		Weapon(t, "Predator", "Predator", 800, 8, 3, 4, 3);

		t = Make.Obj("Levels", root.transform).transform;
		// Built before the loop, so it is child 0 of Levels and level_2_underground2 is child 1.
		FirstLevel(t);
		for (int i = 0; i < bossLevels.Length; i++)
		{
			LevelDescriptor d = Level(t, i + 2, bossLevels[i], 40);
			// The two weights mean a platform is chosen about 10 times in 12 and a coin circle 2
			// times in 12.
			d.GeneratorElements = new Element[] { El(platform, Kind.ObiektStatyczny, 10, 0, 0, platformPool), El(circle, Kind.Ksztalt, 2, 5, 0, null) };
			// For i = 0, 3, 6, 9 the intro is a forest one, for i = 1, 4, 7 a space one, and for i
			// = 2, 5, 8 none is added.
			if (i % 3 == 0)
				d.introControler = Make.Obj("Intro", d.transform).AddComponent<ForestIntroOutro>();
			else if (i % 3 == 1)
				d.introControler = Make.Obj("Intro", d.transform).AddComponent<SpaceIntroOutro>();
			Mission(d, "boss", "Defeat the boss").AddComponent<MissionKillBoss>();
			// i == 1 is level_3_city, the only boss level with a second mission.
			if (i == 1)
				Mission(d, "coins5", "Collect 5 coins").AddComponent<MissionCollectNCoins>().targetNumber = 5;
			Boss(d, bosses[i]);
		}
		// The descriptor swap: level 2's boss fight brings its own descriptor (a wider arena).
		LevelDescriptor second = t.GetChild(1).GetComponent<LevelDescriptor>();
		// The second descriptor sits on the Boss object itself. It keeps level 2's names but is
		// 3.5 wide instead of 3, and it has no generator elements.
		LevelDescriptor swap = Make.Comp<LevelDescriptor>(second.bossController.gameObject);
		swap.codename = second.codename;
		swap.levelName = second.levelName;
		swap.LevelNumber = 2;
		swap.levelHeight = 40;
		swap.levelWidth = 3.5f;
		swap.GeneratorElements = new Element[0];
		swap.platformSpriteRenderers = new List<SpriteRenderer>();
		return root;
	}

	static void Generics(Transform g)
	{
		GameObject p = Tpl(g, "Player", "Player", 0.8f, 0.8f, false);
		// Layer 11 is the one Host names Player and keeps from colliding with effects.
		p.layer = 11;
		p.AddComponent<MyPlayer>();
		p.AddComponent<PlayerAnimator>();
		// A 20-wide trigger with an End child whose own trigger box is 20 by 1.
		GameObject bar = Tpl(g, "FullWidthBar", null, 20, 0.4f, true);
		Tpl(bar.transform, "End", "End", 20, 1, true);
		// Zero width means no collider. Only these two are activated under the inactive Generics
		// parent.
		Tpl(g, "checkpointText", null, 0, 0, false).SetActive(true);
		Tpl(g, "Marker", null, 0, 0, false).SetActive(true);
		// Wide enough that a player steered off a column without wrapping still falls onto it.
		GameObject end = Tpl(g, "EndgameBar", "ENDGAMEBAR", 200, 1, false);
		// A kinematic body moves only when its script moves it and is not pushed by physics.
		end.AddComponent<Rigidbody2D>().isKinematic = true;
		end.AddComponent<EndgameBarMovement>();
		GameObject trails = Make.Obj("TrailPool", g);
		// The trail pool's template carries the trail component.
		Pool(trails, Tpl(trails.transform, "Trail", null, 0, 0, false)).pool.template.AddComponent<SmugaPlayera>();
	}

	// Shared parts: shots, effects, coin, platform, their pools, and the coin circle.
	static void Parts()
	{
		enemyShot = Tpl(parts, "EnemyShot", "ENEMY_PROJECTILE", 0.3f, 0.3f, true);
		enemyShot.AddComponent<SimpleProjectileController>();
		Child(enemyShot, "ProjectileSprite");
		// Explosions spin and coin effects do not. Both are pooled under the inactive Parts
		// holder.
		explosions = Pool(Make.Obj("Explosions", parts), Effect("Explosion", true));
		ObjectPoolContainer sparks = Pool(Make.Obj("CoinEffects", parts), Effect("CoinEffect", false));
		coin = Tpl(parts, "Coin", "COIN", 0.5f, 0.5f, true);
		// Picking up the coin plays effects from the coin-effect pool made just above.
		coin.AddComponent<MyCoin>().coinPickupParticleEffect = sparks;
		Child(coin, "Shine").AddComponent<Rotate>();
		coinPool = Pool(Make.Obj("CoinPool", parts), coin);
		platform = Tpl(parts, "Platform", null, 1.6f, 0.3f, true);
		Child(platform, "Sprite");
		platform.AddComponent<PlatformAnimation>();
		platform.AddComponent<PlatformBehaviour>();
		platformPool = Pool(Make.Obj("PlatformPool", parts), platform);
		// Coins arranged in a rotating circle, between 4 and 7 of them at a radius of 0.8 to 1.2.
		circle = Circle("CoinCircle", coin, true);
	}

	static GameObject Effect(string name, bool spin)
	{
		GameObject e = Tpl(parts, name, null, 0.3f, 0.3f, true);
		// Layer 17, the effect layer that Host keeps from colliding with the player.
		e.layer = 17;
		e.AddComponent<ParticleSystem>();
		e.AddComponent<ParticlePauseHandler>();
		e.AddComponent<ProjectileFragmentController>().movementSpeed = 2;
		if (spin)
		{
			EffectObjectRotation r = e.AddComponent<EffectObjectRotation>();
			r.rotateZ = true;
			r.speed = 180;
		}
		return e;
	}

	static GameObject Circle(string name, GameObject template, bool rotate)
	{
		GameObject go = Tpl(parts, name, null, 0, 0, false);
		CircleShapeObjectGenerator c = go.AddComponent<CircleShapeObjectGenerator>();
		c.template = template;
		c.rotate = rotate;
		c.minimumRadius = 0.8f;
		c.maximumRadius = 1.2f;
		c.minimumAmmount = 4;
		c.maximumAmmount = 7;
		return go;
	}

	static void Skin(Transform parent, string code, string title, string about, int hp, int revive, int coins, int gems)
	{
		GameObject go = Make.Obj(code, parent);
		SkinDescriptor d = go.AddComponent<SkinDescriptor>();
		d.skinCodename = code;
		d.skinName = title;
		d.HP = hp;
		d.freeRevive = revive;
		d.coinsToUnlock = coins;
		d.gemsToUnlock = gems;
		// Every skin gets the same reward values: 500 points and 50 coins per boss, 50 points and
		// 5 coins per enemy.
		d.Points4boss = 500;
		d.Points4enemy = 50;
		d.Coins4boss = 50;
		d.Coins4enemy = 5;
		// Each skin gets its own material instance.
		d.skinMaterial = new Material(Shader.Find("Sprites/Default"));
		d.spriteRight = Resources.Load<Sprite>("skins/" + code);
		// The description travels as a Text component on the skin object itself.
		go.AddComponent<Text>().text = about;
		Child(go, "Armor");
	}

	static void Weapon(Transform parent, string code, string title, int coins, int gems, int damage, int rof, int spread)
	{
		GameObject go = Make.Obj(code, parent);
		WeaponDescriptor d = go.AddComponent<WeaponDescriptor>();
		d.weaponCodename = code;
		d.weaponName = title;
		d.coinsToUnlock = coins;
		d.gemsToUnlock = gems;
		// The chained assignment sets weaponDamage and infoDMG to the same value.
		d.weaponDamage = d.infoDMG = damage;
		d.infoRoF = rof;
		d.infoDispersion = spread;
		d.weaponMat = new Material(Shader.Find("Sprites/Default"));
		d.spriteRight = Resources.Load<Sprite>("weapons/" + code);
		GameObject bullet = Tpl(go.transform, "Bullet", null, 0.3f, 0.5f, true);
		bullet.AddComponent<Rigidbody2D>().isKinematic = true;
		SimpleProjectileController c = bullet.AddComponent<SimpleProjectileController>();
		c.isPlayerProjectile = true;
		c.movementDirection = Vector2.up;
		// The weapon object holds the pool of its own bullet template.
		Pool(go, bullet);
	}

	static LevelDescriptor Level(Transform parent, int number, string code, float height)
	{
		GameObject go = Make.Obj(code, parent);
		LevelDescriptor d = go.AddComponent<LevelDescriptor>();
		d.codename = code;
		string[] words = code.Split('_');
		// The name comes from the third underscore-separated part, so "level_3_city" becomes
		// "City" and "level_2_underground2" becomes "Underground2". A code with fewer than three
		// parts would throw here.
		d.levelName = char.ToUpper(words[2][0]) + words[2].Substring(1);
		d.LevelNumber = number;
		d.isUnLocked = number == 1;
		// Only level 1 starts unlocked. Level 4 costs (4 - 1) × 50 = 150 coins.
		d.coinsToUnlock = (number - 1) * 50;
		d.levelHeight = height;
		d.levelWidth = 3;
		d.objectMinimumXDisplace = -0.4f;
		d.objectMaximumXDisplace = 0.4f;
		d.objectGapHeight = 1.2f;
		d.defaultBackground = Resources.Load<Sprite>("backgrounds/" + number + "/default");
		d.platformSpriteRenderers = new List<SpriteRenderer> { platform.GetComponent<SpriteRenderer>() };
		Transform bg = Make.Obj("Backgrounds", go.transform).transform;
		Make.Obj("Sky", bg).AddComponent<ParallaxBackground>();
		GameObject pattern = Make.Obj("Clouds", bg);
		pattern.tag = "Backgroundy";
		ParallaxBackgroundPatterned p = pattern.AddComponent<ParallaxBackgroundPatterned>();
		// The cloud pattern spans the whole level height.
		p.heightEnd = height;
		p.spriteHeightOverride = 10;
		// Mission looks up this holder by name, so it must exist before any mission is added.
		Make.Obj("Missions", go.transform);
		return d;
	}

	// The first level: short, narrow (every platform lies under x = 0) and holding every element type.
	static void FirstLevel(Transform levels)
	{
		// At 80, twice the height of the boss levels.
		LevelDescriptor d = Level(levels, 1, "level_1_underground", 80);
		// No wrapping at the sides: a player steered off the column falls.
		d.wrapHorizontalMovement = false;
		d.customStartBarChild = Child(d.gameObject, "StartDecor");
		d.customEndBar = Resources.Load<Sprite>("bars/end");
		// An inactive holder, so the element templates under it never wake.
		Transform t = Make.Obj("Elements", d.transform, false).transform;

		GameObject bouncy = Tpl(t, "BouncyPlatform", null, 1.6f, 0.3f, true);
		Child(bouncy, "Babel");
		bouncy.AddComponent<BouncingPlatform>();
		bouncy.AddComponent<PlatformMovementBehaviour>().movementRange = 0.3f;

		// Tall enough that a player falling onto it counts as a stomp (the player's z is -1, the enemy's 0).
		GameObject enemy = Tpl(t, "Enemy", null, 0.8f, 1.6f, true);
		Make.Obj("Scope", enemy.transform).transform.localPosition = new Vector3(0, -0.5f, 0);
		// The enemy carries a pool of the shared enemy shot.
		Pool(enemy, enemyShot);
		EnemyBehaviour e = enemy.AddComponent<EnemyBehaviour>();
		e.movement = EnemyBehaviour.MovementType.RandomMovement;
		e.isShooting = true;
		e.ExplosionEffect = explosions;
		e.points = 10;
		e.coins = 1;

		GameObject shield = Tpl(t, "ShieldEffect", null, 0, 0, false);
		EffectObjectRotation r = shield.AddComponent<EffectObjectRotation>();
		r.rotateZ = r.randomDirection = true;
		r.speed = 90;
		GameObject shieldPickup = Pickup(t, "ShieldPickup");
		shieldPickup.AddComponent<ShieldPowerup>().shieldEffectPrefab = shield;
		GameObject all = Tpl(t, "AllInOnePickup", "POWERUP", 0.6f, 0.6f, true);
		AllInOne a = all.AddComponent<AllInOne>();
		a.orbDuration = 2;
		a.doubleCoinsTemplate = Make.Obj("DoubleCoins", all.transform).AddComponent<DoubleCoins>();
		a.jetpackTemplate = Make.Obj("Jetpack", all.transform).AddComponent<Jetpack>();
		a.magnetTemplate = Make.Obj("Magnet", all.transform).AddComponent<Magnet>();
		a.OrbEffectPrefab = Tpl(t, "Orb", null, 0, 0, false);
		a.OrbEffectPrefab.AddComponent<EffectObjectSwivel>();
		a.OrbEffectPrefab.AddComponent<EffectObjectRotation>().rotateY = true;

		GameObject jetpack = Pickup(t, "JetpackPickup");
		jetpack.AddComponent<Jetpack>().jetpackDuration = 1.5f;

		GameObject shape = Tpl(t, "CoinShape", null, 0, 0, false);
		shape.AddComponent<CustomShapeGenerator>().template = coinPool;
		// Each named child holds points P0, P1 and so on at these local positions.
		Points(shape, "Diamond", new Vector2(0, 0), new Vector2(-0.8f, 0.8f), new Vector2(0.8f, 0.8f), new Vector2(0, 1.6f));
		Points(shape, "Line", new Vector2(0, 0), new Vector2(0, 0.8f), new Vector2(0, 1.6f));
		// GetChild(0).GetChild(0) is Diamond's P0 at (0, 0), which receives a platform pool.
		Pool(shape.transform.GetChild(0).GetChild(0).gameObject, platform);

		GameObject pair = Tpl(t, "PlatformPair", null, 0, 0, false);
		pair.AddComponent<CustomObjectGenerator>();
		Tpl(pair.transform, "Left", null, 1.2f, 0.3f, true).transform.localPosition = new Vector3(-0.5f, 0, 0);
		// The right platform sits 1 unit right of the left one and 0.6 higher, with the coin 1.2
		// above the pair's origin.
		Tpl(pair.transform, "Right", null, 1.2f, 0.3f, true).transform.localPosition = new Vector3(0.5f, 0.6f, 0);
		GameObject bonus = Tpl(pair.transform, "Coin", "COIN", 0.5f, 0.5f, true);
		bonus.AddComponent<MyCoin>();
		bonus.transform.localPosition = new Vector3(0, 1.2f, 0);

		GameObject pooled = Tpl(t, "PooledPlatform", null, 0, 0, false);
		pooled.AddComponent<CustomObjectGenerator>().usePools = true;
		// The pooled generator's child points at the shared platform pool and holds no template of
		// its own.
		Make.Obj("Platform", pooled.transform).AddComponent<ObjectPoolPointer>().ptr = platformPool.gameObject;

		GameObject pointer = Tpl(t, "CoinPointer", null, 0, 0, false);
		pointer.AddComponent<ObjectPoolPointer>().ptr = coinPool.gameObject;

		// Weights add up to 31, so a plain platform is chosen about 10 times in 31. The last two
		// numbers passed to El are the minimum and maximum heights; for example, enemies get 10
		// and 40.
		d.GeneratorElements = new Element[] {
			El(platform, Kind.ObiektStatyczny, 10, 0, 0, platformPool),
			El(bouncy, Kind.VerticalPlatform, 4, 0, 0, null),
			El(enemy, Kind.Enemy, 3, 10, 40, null),
			El(Pickup(t, "DoubleCoinsPickup").AddComponent<DoubleCoins>().gameObject, Kind.PowerUp, 1, 15, 0, null),
			El(jetpack, Kind.PowerUp, 1, 15, 0, null),
			El(Pickup(t, "MagnetPickup").AddComponent<Magnet>().gameObject, Kind.PowerUp, 1, 15, 0, null),
			El(shieldPickup, Kind.PowerUp, 1, 15, 0, null),
			El(all, Kind.PowerUp, 1, 15, 0, null),
			El(circle, Kind.Ksztalt, 2, 4, 0, null),
			El(Circle("CoinRing", coinPool.gameObject, false), Kind.Ksztalt, 1, 4, 0, null),
			El(Circle("PointerRing", pointer, false), Kind.Ksztalt, 1, 4, 0, null),
			El(shape, Kind.KsztaltBezOgraniczen, 2, 4, 0, null),
			El(pair, Kind.KsztaltBezOgraniczen, 2, 4, 0, null),
			El(pooled, Kind.KsztaltBezOgraniczen, 1, 4, 0, null) };

		MissionCollectNCoins coinMission = Mission(d, "coins15", "Collect 15 coins").AddComponent<MissionCollectNCoins>();
		coinMission.targetNumber = 15;
		// Only this mission is marked persistent.
		coinMission.persistent = true;
		Mission(d, "enemy1", "Destroy an enemy").AddComponent<MissionDestroyNEnemies>().targetNumber = 1;
	}

	// The boss fight: the controller (inactive) holds the boss template with the children and parts its class looks up.
	static void Boss(LevelDescriptor level, Func<GameObject, Enemy_Base> add)
	{
		// The controller is inactive and holds the boss template beneath it.
		GameObject ctl = Make.Obj("Boss", level.transform, false);
		BossController bc = ctl.AddComponent<BossController>();
		GameObject b = Tpl(ctl.transform, "BossBody", "BOSS", 2, 1.5f, true);
		Pool(b, enemyShot);
		Make.Obj("ProjectileMarker", b.transform).transform.localPosition = new Vector3(0, -1, 0);
		Enemy_Base e = add(b);
		// Renamed after its class, so that the switch below matches on Boss_2, Zeus and the rest.
		// BasicBoss and Boss_1 match no case and get no extra parts.
		b.name = e.GetType().Name;
		e.isBoss = true;
		// Every boss gets the same stats: 4 HP, 3 explosions, 100 points, 20 coins, 2 gems and 300
		// XP.
		e.HP = 4;
		e.voiceOnHit = false;
		e.BossExplosionEffect = explosions;
		e.explosionNum = 3;
		e.points = 100;
		e.coins = 20;
		e.gems = 2;
		e.XP = 300;
		switch (b.name)
		{
			case "Boss_2":
				b.AddComponent<AudioSource>();
				break;
			case "Boss_3":
				GameObject guns = Make.Obj("Dzialka", b.transform);
				// Eight children named Gun0 to Gun7.
				for (int i = 0; i < 8; i++)
					Child(guns, "Gun" + i);
				break;
			case "Boss_4":
				Child(b, "glowa");
				Child(b, "skrzydla");
				break;
			case "Boss_8":
				foreach (string n in new string[] { "DzialoGlowne", "DzialoPP", "DzialoLL", "DzialoP", "DzialoL" })
				{
					GameObject gun = Child(b, n);
					Child(gun, "kulki").SetActive(false);
					// Boss_8 scales its beams without moving them: each hangs from its cannon, pivoted at the top.
					GameObject beam = Beam(gun);
					// With the pivot at the top, scaling the height stretches the beam downwards
					// from its cannon.
					beam.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
					// The one-unit box is shifted half a unit down, so that it covers the rect
					// hanging below the pivot.
					beam.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.5f);
				}
				break;
			case "Boss_9":
				Child(b, "Body").AddComponent<SmoothMoves.BoneAnimation>();
				Child(b, "DzialoGlowne");
				break;
			// Boss_10 gets two separate shot pools, assigned through a cast to its class.
			case "Boss_10":
				Child(b, "Body").AddComponent<SmoothMoves.BoneAnimation>();
				((Boss_10)e).poolContainerSides = Pool(Make.Obj("SidePool", b.transform), enemyShot);
				((Boss_10)e).poolContainerCenter = Pool(Make.Obj("CenterPool", b.transform), enemyShot);
				break;
			case "Zeus":
				b.AddComponent<Animator>();
				break;
			case "Satelite":
				Child(b, "Shield");
				Child(Beam(b), "wyladowania");
				Child(b, "kulki").SetActive(false);
				break;
		}
		// The boss and the level are linked both ways: the controller knows the template, and the
		// level knows the controller.
		bc.bossTemplate = b;
		level.bossController = bc;
	}

	// A laser: an inactive sprite with a one-unit rect that the boss stretches, and a trigger that hurts the player.
	static GameObject Beam(GameObject owner)
	{
		GameObject beam = Child(owner, "Projectile");
		beam.tag = "ENEMY_PROJECTILE";
		// A RectTransform replaces the plain Transform so the beam has a rect that can be
		// stretched.
		Make.Comp<RectTransform>(beam).sizeDelta = new Vector2(0.3f, 1);
		Make.Comp<BoxCollider2D>(beam).isTrigger = true;
		beam.SetActive(false);
		return beam;
	}

	// An inactive template under parent, with a tag, a sprite and, if w > 0, a box collider.
	static GameObject Tpl(Transform parent, string name, string tag, float w, float h, bool trigger)
	{
		// Created inactive. A zero or negative width leaves the template with no collider.
		GameObject go = Make.Obj(name, parent, false);
		if (tag != null)
			go.tag = tag;
		Make.Comp<SpriteRenderer>(go);
		if (w > 0)
		{
			BoxCollider2D box = Make.Comp<BoxCollider2D>(go);
			box.size = new Vector2(w, h);
			box.isTrigger = trigger;
		}
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		// Unlike Tpl, the child is created active, though it stays dormant under an inactive
		// template.
		GameObject go = Make.Obj(name, parent.transform);
		Make.Comp<SpriteRenderer>(go);
		return go;
	}

	static ObjectPoolContainer Pool(GameObject holder, GameObject template)
	{
		// A container already on the holder is reused and only its template is replaced.
		ObjectPoolContainer c = Make.Comp<ObjectPoolContainer>(holder);
		c.pool.template = template;
		return c;
	}

	static GameObject Pickup(Transform parent, string name)
	{
		return Tpl(parent, name, "POWERUP", 0.6f, 0.6f, true);
	}

	static void Points(GameObject shape, string name, params Vector2[] points)
	{
		Transform s = Make.Obj(name, shape.transform).transform;
		for (int i = 0; i < points.Length; i++)
			Make.Obj("P" + i, s).transform.localPosition = points[i];
	}

	static Element El(GameObject template, Kind kind, int weight, float min, float max, ObjectPoolContainer ptr)
	{
		Element e = new Element();
		e.template = template;
		e.Type = kind;
		e.probabilityWeight = weight;
		e.objectMinimumHeight = min;
		e.objectMaximumHeight = max;
		e.poolptr = ptr;
		return e;
	}

	static GameObject Mission(LevelDescriptor level, string code, string title)
	{
		// Finds the level's Missions holder. Setting m.name below renames the GameObject from the
		// code to the title.
		GameObject go = Make.Obj(code, level.transform.Find("Missions"));
		MissionDescriptor m = go.AddComponent<MissionDescriptor>();
		m.name = title;
		m.codename = code;
		return go;
	}
}
