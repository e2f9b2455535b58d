/*
 * Assembles the gameplay scene in code. It makes sure a sound manager and the XP table exist, then
 * builds the template tree, a world with empty group objects, an orthographic camera carrying a
 * projectile bar, a canvas, and a GAMELOGIC object holding the game's controller components.
 * BuildUi then creates every HUD element, screen and button on the canvas, stores them on the
 * GameControl and wires their clicks to its methods. Every root comes from Make.Obj inactive and
 * is switched on together at the end, so no component wakes before its references are assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// The "MainGameplayScene" scene file, in code: templates, the world, the camera, the gameplay canvas and GAMELOGIC.
static class GameplayScene
{
	public static void Build()
	{
		// Gameplay loaded first (no menu before it): the sound manager and the XP table the menu would have set up.
		if (GameObject.Find("SoundManager") == null)
			MenuScene.Sound().SetActive(true);
		// Runs on every build, unlike the sound manager check above, so it runs again even when
		// the menu has already set the table up.
		XPController.initializeList();

		// Templates.Build returns the GameTemplates root still inactive; it is activated with the
		// other roots at the end of Build.
		GameObject templates = Templates.Build();

		GameObject world = Make.Obj("GameWorld");
		// As children these groups are created active, but they stay dormant until the world root
		// is activated.
		foreach (string n in new string[] { "Platforms", "Projectiles", "Hidden", "Enemies", "Smugi" })
			Make.Obj(n, world.transform);
		GameObject cam = Make.Obj("Main Camera");
		cam.tag = "MainCamera";
		// Puts the camera ten units in front of the world plane at z = 0, along the negative z
		// axis that it looks down.
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>().orthographic = true;
		cam.AddComponent<GameCamera>().aspectRatioMod = 2.8125f;

		// PROJECTILE_BAR: Boss_1 and Boss_3 sweep across its width, Boss_8's beams reach down to its FullWidthBar;
		// it moves with the camera, just below the view (10 units high) and above the garbage bar; its collider only gives the width.
		GameObject bar = Make.Obj("ProjectileBar", cam.transform);
		bar.tag = "PROJECTILE_BAR";
		// The position is local to the camera. With the camera at z = -10, a local z of 10 puts
		// the bar at world z 0. A y of -5.5 is half a unit below the bottom edge of a 10-unit-high
		// view, which spans -5 to 5 around the camera.
		bar.transform.localPosition = new Vector3(0, -5.5f, 10);
		BoxCollider2D box = bar.AddComponent<BoxCollider2D>();
		box.size = new Vector2(6, 0.2f);
		// A disabled collider takes part in no collision or trigger, so the bar's 6 by 0.2 box
		// serves only as a size to read.
		box.enabled = false;
		Make.Obj("FullWidthBar", bar.transform);

		GameObject canvas = Make.Obj("UICanvas");
		// The Canvas component must exist before GameUIController is given it below.
		canvas.AddComponent<Canvas>();

		GameObject logic = Make.Obj("GAMELOGIC");
		logic.tag = "GAMELOGIC";
		GameControl gc = logic.AddComponent<GameControl>();
		logic.AddComponent<WorldGenerator>();
		logic.AddComponent<MissionControl>();
		logic.AddComponent<GameUIController>().UICanvas = canvas.GetComponent<Canvas>();
		logic.AddComponent<PlayerInputHandler>();
		// Must be assigned before getWeaponDescriptor is called two lines down, because that call
		// goes through this field.
		gc.gameTemplates = templates.GetComponent<GameTemplates>();
		gc.camera = cam.GetComponent<Camera>();
		// Without a GameRequest (gameplay loaded first) GameControl plays these: the first level, the free weapon.
		gc.requestLevelName = "level_1_underground";
		// Canon is the weapon that Templates builds with no coin or gem price.
		gc.currentWeaponDescriptor = gc.gameTemplates.getWeaponDescriptor("Canon");
		gc.mentionCoinIcon = Resources.Load<Sprite>("ui/coin");
		// Runs while every root is still inactive, so the UI components do not wake before
		// GameControl's fields are filled in.
		BuildUi(canvas.transform, gc);

		// Roots are activated in array order: templates, world, camera and canvas first, then
		// GAMELOGIC last, so its controllers wake with everything they reference already active.
		foreach (GameObject go in new GameObject[] { templates, world, cam, canvas, logic })
			go.SetActive(true);
	}

	static void BuildUi(Transform c, GameControl gc)
	{
		// GameControl keeps the canvas GameObject here, whereas GameUIController was given the
		// Canvas component.
		gc.UICanvas = c.gameObject;

		Transform hud = Make.Obj("Hud", c).transform;
		// These texts start empty, so Host.Screen leaves them out until something writes into
		// them.
		gc.levelProgress = Make.Text(hud, "Progress", "");
		gc.currentPoints = Make.Text(hud, "Points", "");
		gc.bossHP = Make.Text(hud, "BossHP", "");
		gc.bossHP.gameObject.SetActive(false);
		// The first call creates the shared Lives parent and the later calls reuse it. Images are
		// added in order, so livesList[0] is Life1 and livesList[4] is Life5.
		for (int i = 1; i <= 5; i++)
			gc.livesList.Add(Img(hud, "Lives/Life" + i).gameObject);

		gc.controlScreen = Make.Obj("ControlScreen", c);
		Make.Button(gc.controlScreen.transform, "FireButton", "Fire", gc.external_fireRequest);
		gc.jumpButton = Make.Button(gc.controlScreen.transform, "JumpButton", "Jump", gc.buttonJump).gameObject;
		// The tap button sits under its own Control object, apart from controlScreen, so hiding
		// the control screen does not hide it.
		Make.Button(Make.Obj("Control", c).transform, "TapButton", "Tap to jump", gc.playerJumpOnTap);
		gc.pauseButton = Make.Button(c, "PauseButton", "Pause", gc.msg_GamePause).gameObject;

		// A UI graphic turns the Transform into a RectTransform, so the transform is read after adding it.
		Transform t = Img(c, "StartGameScreen").transform;
		// Hidden only after creation, because Img goes through Make.Path, which creates missing
		// objects active.
		t.gameObject.SetActive(false);
		// Because this child is named Text, Host.Screen reports its content under the parent's
		// name, StartGameScreen.
		Make.Text(t, "Text", "");
		gc.currentLevelName = Make.Text(t, "LevelName", "");
		gc.currentLevelImage = Img(t, "LevelImage");

		t = Hidden(c, "PauseScreen");
		Make.Text(t, "Title", "Paused");
		gc.currentLevel = Make.Text(t, "Rank", "");
		gc.currentHeight = Make.Text(t, "Height", "");
		gc.currentPointsy = Make.Text(t, "Points", "");
		gc.currentExpy = Make.Text(t, "Exp", "");
		gc.currentKillsy = Make.Text(t, "Kills", "");
		// No listener is attached here, so the resume button does nothing unless one is added
		// elsewhere.
		Make.Button(t, "ResumeButton", "Resume", null);
		Make.Button(t, "SettingsButton", "Settings", gc.settingsMenuON);
		Make.Button(t, "ExitButton", "Exit", gc.pausePreExitButton);

		t = Hidden(c, "SettingsScreen");
		gc.settingsScreen = t.gameObject;
		// The same settings component and colours are set up in the menu's options panel.
		ControlModeSettings cms = t.gameObject.AddComponent<ControlModeSettings>();
		cms.colorOn = Color.white;
		cms.colorOff = Color.gray;
		Make.Text(t, "Title", "Controls");
		// Make.Button always gives the button an Image, and that Image is the graphic the settings
		// component colours.
		cms.tilt = Make.Button(t, "TiltButton", "Tilt", cms.SetTilt).GetComponent<Image>();
		cms.buttons = Make.Button(t, "ButtonsButton", "Buttons", cms.SetButtons).GetComponent<Image>();
		Make.Button(t, "BackButton", "Back", gc.settingsMenuOFF);

		t = Hidden(c, "ControlsOverlay");
		gc.controlsOverlay = t.gameObject;
		ControlModeOverlay overlay = t.gameObject.AddComponent<ControlModeOverlay>();
		overlay.infografika = Img(t, "Infografika");
		overlay.grafikaTilt = Resources.Load<Sprite>("ui/tilt");
		overlay.grafikaButtons = Resources.Load<Sprite>("ui/buttons");
		// Two DOTweenAnimation components sit on the same image and differ only in id, "buttons"
		// or "tilt". Each scales to 1.1 and back without end, because loops = -1 with Yoyo.
		foreach (string id in new string[] { "buttons", "tilt" })
		{
			DOTweenAnimation a = overlay.infografika.gameObject.AddComponent<DOTweenAnimation>();
			a.id = id;
			a.animationType = DOTweenAnimationType.Scale;
			a.endValueV3 = new Vector3(1.1f, 1.1f, 1);
			a.loops = -1;
			a.loopType = LoopType.Yoyo;
		}
		overlay.tiltText = Make.Text(t, "TiltText", "Tilt the phone to steer");
		overlay.buttonsText = Make.Text(t, "ButtonsText", "Hold the left or right side to steer");
		overlay.arrows = Make.Obj("Arrows", t);
		// The two arrows get direction 1 for Left and 0 for Right, each moving 20 at speed 40.
		overlay.arrows.AddComponent<ArrowAnimator>().animObject = new ArrowAnimator.ElementDescriptor[] { Arrow(overlay.arrows, "Left", 1), Arrow(overlay.arrows, "Right", 0) };
		overlay.ContinueButton = Make.Button(t, "ContinueButton", "OK", gc.controlsOverlayOFF).gameObject;

		t = Hidden(c, "ReviveScreen");
		gc.ReviveScreen = t.gameObject;
		Make.Text(t, "Title", "You fell!");
		Make.Button(t, "ReviveButton", "Revive", gc.watchADV);

		t = Hidden(c, "GameOverScreen");
		Make.Text(t, "Title", "Game over");
		// The Continue button gets no listener here.
		Make.Button(t, "Button", "Continue", null);
		// Make.Comp adds a CanvasRenderer only when the object lacks one. All three mention parts
		// share one Mention parent, which the first path creates.
		Make.Comp<CanvasRenderer>(Make.Text(t, "Mention/Name", "").gameObject);
		Make.Comp<CanvasRenderer>(Img(t, "Mention/Image").gameObject);
		Make.Comp<CanvasRenderer>(Make.Text(t, "Mention/Text", "").gameObject);

		EndPanel(c, gc);
		// Created active, so its Loading... label is on screen at start.
		gc.Loading = Make.Text(c, "Loading", "Loading...").gameObject;
		Ui.Popups(c.gameObject, c);
	}

	// The level end panel: its script stays active, the Panel child is what it shows and hides.
	static void EndPanel(Transform c, GameControl gc)
	{
		// The end panel object is created active, while the Panel image beneath it is what its
		// script shows and hides.
		gc.endPanel = Make.Obj("EndPanel", c);
		EndGamePanelScript ep = gc.endPanel.AddComponent<EndGamePanelScript>();
		Transform p = Img(gc.endPanel.transform, "Panel").transform;
		ep.endGamePanel = p.gameObject;
		ep.title = Make.Text(p, "Title", "");
		ep.topPanel = Img(p, "Top").gameObject;
		ep.board = Img(p, "Board").gameObject;
		// Two parallel arrays of equal length. Each field name must match a public field of
		// EndGamePanelScript, both as written and with a Title suffix.
		string[] fields = { "levelXP", "totalXP", "coins", "totalCoins", "gems", "totalGems", "enemiesKilled", "height", "points" };
		string[] labels = { "Level XP", "Total XP", "Coins", "Total coins", "Gems", "Total gems", "Enemies killed", "Height", "Points" };
		for (int i = 0; i < fields.Length; i++)
		{
			// For i = 0, "levelXPTitle" receives a Text named Label0 that reads "Level XP". A name
			// with no matching field makes GetField return null, and the call then throws.
			typeof(EndGamePanelScript).GetField(fields[i] + "Title").SetValue(ep, Make.Text(ep.board.transform, "Label" + i, labels[i]));
			// The object name is the field name with its first letter raised, so "levelXP" gets a
			// blank Text named LevelXP.
			typeof(EndGamePanelScript).GetField(fields[i]).SetValue(ep, Make.Text(ep.board.transform, char.ToUpper(fields[i][0]) + fields[i].Substring(1), ""));
		}
		ep.totalXPLevelUP = Make.Text(ep.board.transform, "RankUp", "");
		ep.resumeButton = Make.Button(p, "MenuButton", "Menu", ep.GotoMenu).gameObject;
		ep.restartButton = Make.Button(p, "RestartButton", "Restart", ep.Restart).gameObject;
		Make.Button(p, "CloseButton", "Close", ep.CloseEndPanel);
	}

	/// <summary>
	/// Creates the child inactive, so a screen built here stays hidden until code activates it.
	/// </summary>
	static Transform Hidden(Transform c, string name)
	{
		return Make.Obj(name, c, false).transform;
	}

	/// <summary>
	/// Finds or creates the object at the path and reuses any Image already on it.
	/// </summary>
	static Image Img(Transform parent, string path)
	{
		return Make.Comp<Image>(Make.Path(parent, path));
	}

	static ArrowAnimator.ElementDescriptor Arrow(GameObject arrows, string name, int direction)
	{
		ArrowAnimator.ElementDescriptor e = new ArrowAnimator.ElementDescriptor();
		e.animObject = Img(arrows.transform, name).gameObject;
		e.distance = 20;
		e.speed = 40;
		e.direction = direction;
		return e;
	}
}
