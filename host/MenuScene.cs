/*
 * Builds the menu scene in code. A sound manager and a GameRequest object are created only when no
 * active one exists, and fresh templates and a camera are made each time. A Canvas then receives
 * an inactive Menu object, and its panels, texts, buttons and toggles are created under it and
 * assigned onto the Menu component, with each button wired to a Menu method. The canvas and then
 * the Menu object are activated last, so the Menu component wakes with every field already set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The "Menu" scene file, in code: sound, game request, templates, and the Menu object with its panels and buttons.
static class MenuScene
{
	public static void Build()
	{
		// GameObject.Find sees only active objects, so an active SoundManager already present,
		// such as one made by the gameplay scene, is reused rather than duplicated.
		if (GameObject.Find("SoundManager") == null)
			Sound().SetActive(true);
		// The request object is built and activated only when none is found, so a request from an
		// earlier visit is handed to this Menu.
		GameObject request = GameObject.Find("GameRequest");
		if (request == null)
		{
			request = Make.Obj("GameRequest");
			request.AddComponent<MenuGameRequest>();
			request.SetActive(true);
		}
		// The templates are rebuilt on every menu build and activated at once.
		GameObject templates = Templates.Build();
		templates.SetActive(true);
		GameObject cam = Make.Obj("Main Camera");
		cam.tag = "MainCamera";
		// A camera added this way keeps Unity's default perspective projection at the origin,
		// unlike the gameplay scene's orthographic one.
		cam.AddComponent<Camera>();
		cam.SetActive(true);

		GameObject canvas = Make.Obj("Canvas");
		canvas.AddComponent<Canvas>();
		// Created inactive, so Menu does not wake until the end of Build, after all its fields are
		// assigned.
		GameObject go = Make.Obj("Menu", canvas.transform, false);
		Menu m = go.AddComponent<Menu>();
		m.gameTemplates = templates.GetComponent<GameTemplates>();
		m.requestObject = request.GetComponent<MenuGameRequest>();
		m.levelsWithCheckpoints = new List<bool>();
		Transform t = go.transform;

		// The first path creates TopBar, and Coins and Gems reuse it.
		m.pointsText = Make.Text(t, "TopBar/Points", "");
		m.coinsText = Make.Text(t, "TopBar/Coins", "");
		m.gemsText = Make.Text(t, "TopBar/Gems", "");

		// Panels made with Make.Path start active; which of them is showing is left to Menu.
		m.MainMenu = Make.Path(t, "MainMenu");
		Transform p = m.MainMenu.transform;
		Make.Text(p, "BundleVersionText", "");
		Make.Button(p, "PlayButton", "Play", m.goToLevelSelect);
		Make.Button(p, "HeroButton", "Hero", m.heroButton);
		Make.Button(p, "WeaponButton", "Weapon", m.weaponButton);
		Make.Button(p, "ShopButton", "Shop", m.shopButton);
		Make.Button(p, "OptionsButton", "Options", m.optionsButton);
		Make.Button(p, "HighScoresButton", "High scores", m.HighScoresButton);
		Make.Button(p, "FreeGemsButton", "Free gems", m.watchADV);
		Make.Button(p, "LikeButton", "Like us", m.goToFbFanpage);
		// A button can take any call through an anonymous delegate, and this one passes the help
		// text to infoPanel.
		Make.Button(p, "HelpButton", "Help", delegate { m.infoPanel("Jump from platform to platform, tilt to steer, shoot the enemies, reach the top."); });

		m.HeroWeaponMenu = Make.Path(t, "HeroWeaponMenu");
		p = m.HeroWeaponMenu.transform;
		m.obrecz = Make.Path(p, "Ring");
		Make.Button(p, "LevelsTab", "Levels", m.goToLevelSelect);
		Make.Button(p, "HeroTab", "Hero", m.heroButton);
		Make.Button(p, "WeaponTab", "Weapon", m.weaponButton);
		m.nameText = Make.Text(p, "NameText", "");
		// The swipe buttons sit 300 units either side of the panel's centre.
		Make.Button(p, "LeftButton", "<", m.swipeLeft).transform.localPosition = new Vector3(-300, 0, 0);
		Make.Button(p, "RightButton", ">", m.swipeRight).transform.localPosition = new Vector3(300, 0, 0);
		m.ButtonBuy = Make.Button(p, "BuyButton", "Buy", m.preBuyButton).gameObject;
		m.ButtonGet = Make.Button(p, "GetButton", "Get for video", m.getForVideo).gameObject;
		// Select and Equip run the same Menu method.
		m.ButtonSelect = Make.Button(p, "SelectButton", "Select", m.equipButtonAction).gameObject;
		m.ButtonEquip = Make.Button(p, "EquipButton", "Equip", m.equipButtonAction).gameObject;
		m.ButtonPlay = Make.Button(p, "GoButton", "Play", m.playButton).gameObject;
		Make.Button(p, "BackButton", "Back", m.goToMain);
		GameObject unlock = Make.Obj("showUnlock", p, false);
		Make.Comp<ParticleSystem>(Make.Path(unlock.transform, "Fireworks"));
		Make.Text(unlock.transform, "Text", "New level unlocked!");
		Make.Button(unlock.transform, "UnlockOkButton", "OK", m.turnOffShowUnlock);

		// The swipe control goes straight into the Menu field through the out parameter.
		m.HeroPanel = Carousel(t, "HeroPanel", "SkinSwipeControl", out m.skinSwipeCtrl);
		p = m.HeroPanel.transform;
		m.SkinHP = Make.Text(p, "Stats/HP", "");
		m.playerInfoText = Make.Text(p, "Stats/About", "");
		m.levelInfo = Make.Text(p, "Stats/Rank", "");
		m.PlayerExp = Make.Text(p, "Stats/Exp", "");
		m.skinPanelCen = Make.Obj("SkinPrice", p, false);
		m.skinCoin = Make.Text(m.skinPanelCen.transform, "PriceCoins", "");
		m.skinGem = Make.Text(m.skinPanelCen.transform, "PriceGems", "");
		m.skinGetText = Make.Text(p, "SkinVideo", "Watch a video to get this hero").gameObject;
		m.skinGetText.SetActive(false);
		m.skinTemplate = Item(p, "Skin", "Name");

		m.WeaponPanel = Carousel(t, "WeaponPanel", "WeaponSwipeControl", out m.weaponSwipeCtrl);
		p = m.WeaponPanel.transform;
		m.barDamage = Make.Path(p, "Stats/DamageBar");
		m.barRoF = Make.Path(p, "Stats/RateBar");
		m.barDisperison = Make.Path(p, "Stats/SpreadBar");
		m.WeaponPanelCen = Make.Obj("WeaponPrice", p, false);
		m.WeaponCoin = Make.Text(m.WeaponPanelCen.transform, "PriceCoins", "");
		m.weaponGem = Make.Text(m.WeaponPanelCen.transform, "PriceGems", "");
		m.WeaponGetText = Make.Text(p, "WeaponVideo", "Watch a video to get this weapon").gameObject;
		m.weaponTemplate = Item(p, "Weapon", "Name");

		m.LevelPanel = Carousel(t, "LevelPanel", "LevelSwipeControl", out m.levelSwipeCtrl);
		p = m.LevelPanel.transform;
		Make.Text(p, "PriceText", "");
		// The toggle is created first and its label is added afterwards, as a child named Text.
		m.toggleCheckpoint = Make.Toggle(p, "CheckpointToggle", m.startFromCheckpoint).gameObject;
		Make.Text(m.toggleCheckpoint.transform, "Text", "Start from checkpoint");
		m.levelTemplate = Item(p, "Level", "Description");

		m.ModePanel = Make.Path(t, "ModePanel");
		p = m.ModePanel.transform;
		Make.Text(p, "Text", "Choose a mode");
		Make.Button(p, "CampaignButton", "Campaign", m.campaignMode);
		Make.Button(p, "InfinityButton", "Infinity", m.infinityMode);
		Make.Button(p, "BackModeButton", "Back", m.backModePanel);
		Make.Button(p, "CloseModeButton", "Close", m.closeModePanel);

		m.HighScoresPanel = Make.Path(t, "HighScoresPanel");
		p = m.HighScoresPanel.transform;
		Make.Text(p, "Text", "High scores");
		CarrotClickableItemsFiller filler = p.gameObject.AddComponent<CarrotClickableItemsFiller>();
		ListScrollRect list = Make.Path(p, "List").AddComponent<ListScrollRect>();
		// Rows are 600 wide and 60 high. The content starts with a height of 0.
		list.content = Size(Make.Path(list.transform, "Content"), 600, 0);
		list.itemHeight = 60;
		filler.listScrollRect = list;
		// The row template is inactive and holds only a Text.
		filler.itemTemplate = Make.Obj("Row", p, false);
		Make.Comp<Text>(filler.itemTemplate);
		Size(filler.itemTemplate, 600, 60);
		m.ListaHighScoresFiller = filler;
		Make.Button(p, "BackScoresButton", "Back", m.backHighScoresPanel);
		Make.Button(p, "CloseScoresButton", "Close", m.CloseHighScoresPanel);

		m.ShopMenu = Make.Path(t, "ShopMenu");
		p = m.ShopMenu.transform;
		ShopScript shop = p.gameObject.AddComponent<ShopScript>();
		int[] packs = { 1000, 5000, 15000, 1000, 10000 };
		float[] prices = { 0.99f, 3.99f, 9.99f, 0.99f, 4.99f };
		for (int i = 0; i < packs.Length; i++)
		{
			// n, price and gems are declared inside the loop, so each delegate captures its own
			// values and not the last pass's.
			int n = packs[i];
			float price = prices[i];
			// Indices 0 to 2 are gem packs and 3 and 4 are coin packs. For i = 1 the button is
			// named Gems5000Button and its label reads 5000 gems at 3.99.
			bool gems = i < 3;
			Make.Button(p, (gems ? "Gems" : "Coins") + n + "Button", n + (gems ? " gems $" : " coins $") + price, delegate
			{
				// No store here: nothing pays, so setPrice (the payment's confirmation) is never called and a pack adds nothing.
				if (gems)
					shop.BuyGems(n);
				else
					shop.BuyCoins(n);
			});
		}
		m.shopAdButton = Make.Button(p, "AdButton", "Watch a video for 100 gems", m.watchShopADV).gameObject;
		m.shopAdTimer = Make.Text(p, "AdTimer", "").gameObject;
		m.shopAdTimer.SetActive(false);
		Make.Button(p, "CloseShopButton", "Close", m.backShopPanel);

		m.OptionsMenu = Make.Path(t, "OptionsMenu");
		p = m.OptionsMenu.transform;
		// Switch returns the on-mark object, which Menu shows and hides, rather than the toggle
		// itself.
		m.Music = Switch(p, "MusicToggle", "Music", CarrotPrefs.isMusic, delegate { m.MusicOn(); });
		m.Sfx = Switch(p, "SfxToggle", "Sfx", CarrotPrefs.isSfx, delegate { m.SfxOn(); });
		// The toggle gets no listener. Switching the control mode goes through the button below.
		m.controlsToggle = Make.Toggle(p, "ControlsToggle", null).gameObject;
		Make.Button(p, "ControlsButton", "Buttons instead of tilt", m.SwitchControls);
		GameObject mode = Make.Path(p, "ControlMode");
		// The same settings component and colours as the gameplay settings screen.
		ControlModeSettings cms = mode.AddComponent<ControlModeSettings>();
		cms.colorOn = Color.white;
		cms.colorOff = Color.gray;
		cms.tilt = Make.Button(mode.transform, "TiltButton", "Tilt", cms.SetTilt).GetComponent<Image>();
		cms.buttons = Make.Button(mode.transform, "ButtonsButton", "Buttons", cms.SetButtons).GetComponent<Image>();
		Make.Button(p, "ResetButton", "Reset progress", m.Lock);
		Make.Button(p, "CloseOptionsButton", "Close", m.goToMain);

		m.InfoPanel = Make.Obj("InfoPanel", t, false);
		m.InfoText = Make.Text(m.InfoPanel.transform, "InfoText", "");
		Make.Button(m.InfoPanel.transform, "CloseInfoButton", "OK", m.backInfoPanel);

		m.menuTutorial = Make.Obj("Tutorial", t, false);
		Make.Text(m.menuTutorial.transform, "Text", "Swipe to choose a hero, a weapon and a level, then press Play.");
		// The delegate hides the tutorial directly, without calling a Menu method.
		Make.Button(m.menuTutorial.transform, "CloseTutorialButton", "OK", delegate { m.menuTutorial.SetActive(false); });

		m.rateUS = Make.Obj("RateUs", t, false);
		RateUS rate = m.rateUS.AddComponent<RateUS>();
		Make.Text(m.rateUS.transform, "Text", "Do you like the game? Rate us!");
		Make.Button(m.rateUS.transform, "RateButton", "Rate", rate.external_rate);
		Make.Button(m.rateUS.transform, "LaterButton", "Later", rate.external_later);

		// Created active, so its Loading... text shows until Menu hides it.
		m.Loading = Make.Path(t, "Loading");
		Make.Text(m.Loading.transform, "Text", "Loading...");

		Ui.Popups(go, canvas.transform);
		// The canvas is activated before the Menu object, so the Menu wakes inside an active
		// canvas.
		canvas.SetActive(true);
		go.SetActive(true);
	}

	/// <summary>
	/// Returns the root inactive, and each caller activates it.
	/// </summary>
	public static GameObject Sound()
	{
		GameObject go = Make.Obj("SoundManager");
		CarrotSoundManager sm = go.AddComponent<CarrotSoundManager>();
		// These two tracks are created but kept in no field of the manager.
		Source(go.transform, "Menu/Track1", true);
		Source(go.transform, "Gameplay/Track2", true);
		sm.GameplayTracks = Sources(go.transform, "GameplayTracks", 4, true);
		// 4 looping gameplay sources and 30 one-shot effect sources. The music array is left
		// empty.
		sm.sfx = Sources(go.transform, "Sfx", 30, false);
		sm.music = new AudioSource[0];
		go.AddComponent<Reporter>();
		go.AddComponent<ReporterGUI>();
		return go;
	}

	static AudioSource[] Sources(Transform parent, string name, int count, bool loop)
	{
		// Source paths are name/0 up to name/(count-1), so the effects run from Sfx/0 to Sfx/29
		// under one Sfx parent.
		AudioSource[] a = new AudioSource[count];
		for (int i = 0; i < count; i++)
			a[i] = Source(parent, name + "/" + i, loop);
		return a;
	}

	// Missing sound is a blank placeholder: a silent one-second clip.
	static AudioSource Source(Transform parent, string path, bool loop)
	{
		AudioSource a = Make.Comp<AudioSource>(Make.Path(parent, path));
		// 44100 samples of one channel at 44100 Hz last one second.
		a.clip = AudioClip.Create(path, 44100, 1, 44100, false);
		a.loop = loop;
		return a;
	}

	// A carousel panel: its swipe strip (full width, 400 high, at the screen's middle) and the curtain path.
	static GameObject Carousel(Transform menu, string name, string strip, out SwipeControl swipe)
	{
		GameObject panel = Make.Path(menu, name);
		GameObject s = Make.Path(panel.transform, strip);
		// The strip is as wide as the screen at build time and 400 high.
		Size(s, Screen.width, 400);
		swipe = s.AddComponent<SwipeControl>();
		// The path controller sits on a separate Panel child, with a 600 by 100 rect at the
		// origin.
		Make.Path(panel.transform, "Panel").AddComponent<SwipePathController>().patchControll = new Rect(0, 0, 600, 100);
		return panel;
	}

	// A carousel item template, 300 wide: Image, a caption, Padlock.
	static GameObject Item(Transform panel, string name, string caption)
	{
		GameObject go = Make.Path(panel, name);
		// Adding a RectTransform to a plain object replaces its Transform, so the item can be
		// sized.
		Size(go, 300, 300);
		Make.Comp<Image>(Make.Path(go.transform, "Image"));
		Make.Text(go.transform, caption, "");
		Make.Text(go.transform, "Padlock", "locked");
		return go;
	}

	// A toggle whose on-mark child (named mark) the Menu shows and hides itself.
	static GameObject Switch(Transform parent, string name, string mark, bool on, UnityAction<bool> onChange)
	{
		Toggle tg = Make.Toggle(parent, name, null);
		// isOn is set before the listener is added, so applying the saved preference does not call
		// the Menu handler.
		tg.isOn = on;
		tg.onValueChanged.AddListener(onChange);
		Make.Text(tg.transform, "Text", mark);
		// The label child shows the mark's name, while a second child named after the mark reads
		// "on".
		return Make.Text(tg.transform, mark, "on").gameObject;
	}

	static RectTransform Size(GameObject go, float w, float h)
	{
		RectTransform r = Make.Comp<RectTransform>(go);
		r.sizeDelta = new Vector2(w, h);
		return r;
	}
}
