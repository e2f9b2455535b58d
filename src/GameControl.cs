/*
 * Runs one play session of a level in a Unity scene. Start reads the menu's request object, spawns
 * and equips the player, prepares world generation, backgrounds, input, music and missions, then
 * starts the level's intro controller, and OnIntroFinished hands over camera, cleanup bar and
 * trail. Each LateUpdate tracks progress and height points, feeds the world generator ahead of the
 * player, extends infinite levels, places checkpoints and starts the boss fight or ends the level.
 * Public external_ and msg_ methods handle death, revive (free, rewarded ad or gems), game over,
 * pause and exit, sharing static flags and CarrotPrefs, while static helpers reach the scene's
 * component through Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Heyzap;
public class GameControl:MonoBehaviour
{
	/// <summary>
	/// LateUpdate starts generating once the player's y plus this value reaches the generator's
	/// currentY. Example: player at 40 and currentY 47 gives 48 ≥ 47, so generation runs.
	/// </summary>
	private const float WORLD_GENERATION_HEADSUP = 8f;
	/// <summary>
	/// When generation runs, it goes up to the player's y plus this value, capped at the level
	/// height; the player at 40 generates up to 52.
	/// </summary>
	private const float WORLD_HEADSUP_GENERATION_SIZE = 12f;
	public MyPlayer myPlayer{ get; set; }
	public int coinsAmount{ get; set; }
	/// <summary>
	/// One row of the end screen: a title and optional image, a number shown between prefix and
	/// suffix, and an important flag tested by mention_hasImportantMentions.
	/// </summary>
	public class EndgameMentions{
		public string title;
		public Sprite image;
		public string stringPrefix;
		public int number;
		public string stringSuffix;
		public bool animateNumber;
		public bool important;
	}
	
	public Sprite mentionCoinIcon;
	public List<EndgameMentions> mentions=new List<EndgameMentions>();
	
	/// <summary>
	/// These flags are static, so they outlive a scene reload; Start resets isGamePaused,
	/// isGameOver and isLevelComplete, and sets isCutScene until OnIntroFinished clears it.
	/// </summary>
	public static bool isGameOver;
	public static bool isLevelComplete;
	public static bool isCutScene;
	public static bool isGamePaused = false;
	public GameTemplates gameTemplates;
	
	public Camera camera;
	public MissionControl missions;
	
	public LevelDescriptor currentLevelDescriptor;
	public WeaponDescriptor currentWeaponDescriptor;

	/// <summary>
	/// Defaults used only when Start finds no GameRequest object to read from.
	/// </summary>
	public string requestLevelName = "proto1";
	public string requestSkinName = "Chlopiec";
	public string requestWeaponName = "Canon";
	
	public GameObject ReviveScreen;
	public GameObject controlScreen;
	[HideInInspector] public GameObject playerInstance;
	[HideInInspector] public GameObject startBar;
	[HideInInspector] public GameObject endgameBar;
	
	/// <summary>
	/// Fraction 0..1 of the level height reached; it only grows because of Mathf.Max, and it drives
	/// the 0.4 and 0.5 checkpoints and the end-of-level test.
	/// </summary>
	[HideInInspector] public float progressPercent;
	
	/// <summary>
	/// Latches the end-of-level handling in LateUpdate so the boss or finish branch runs once.
	/// </summary>
	private bool isJumpingComplete=false;
	private bool bossfightStarted=false;
	
	/// <summary>
	/// False until the first LateUpdate snapshots points and coins; getCoins, getPoints and the
	/// mention_ methods report amounts relative to that snapshot.
	/// </summary>
	private bool atStartLevel = false;
	private int startingPoints;
	private int startingCoins;
	
	public Text currentPointsy;
	public Text currentKillsy;
	public Text currentExpy;
	public Text currentHeight;
	public Text currentLevel;
	public Text currentLevelName;
    public Image currentLevelImage;
	public GameObject jumpButton;
	
	public Text currentPoints;
	
	public GameObject Loading;
	
	public bool wasUsed=false;
	
	public GameObject UICanvas;

	// true if level is randomized
	public static bool isInfinite = false;

	public GameObject pauseButton;
	public GameObject endPanel;

	private int punktyZaWysokosc;
	private float wysokosc;
	/// <summary>
	/// Set by checkpointTaxi; ten times this value is taken off the height points when they are
	/// banked, so height skipped by a checkpoint start earns nothing.
	/// </summary>
	private int wysokoscStartu;
	/// <summary>
	/// Allows one rewarded-ad revive per game; skin free revives and gem revives don't touch it.
	/// </summary>
	private bool isWatchedADS=false;
	/// <summary>
	/// After the first infinite extension, enemiesWaves turns on and heightCounter holds the next
	/// height, 500 above the last mark, at which enemies increase.
	/// </summary>
	private bool enemiesWaves = false;
	private float heightCounter = 0;

	public static bool startFromCheckpoint=false;
	public GameObject checkpointBar;
	/// <summary>
	/// Make the checkpoint bar spawn and the checkpoint save happen only once per run.
	/// </summary>
	private bool lock40checkPoint=false;
	private bool lock50checkPoint=false;

	public List<GameObject> livesList= new List<GameObject>();
	
	private WorldGenerator worldGenerator;

	public Text bossHP;

	private bool showCheckpointTip;

    private GameObject smugaPlayera;

	public Text levelProgress;
	
	/// <summary>
	/// Doubles after every gem revive: 100, then 200, then 400.
	/// </summary>
	public int reviveCost=100;

    /// <summary>
    /// Guards ShowEndPanel so the end panel coroutine starts once.
    /// </summary>
    private bool isEndAnimStart = false;

	public GameObject settingsScreen;
	public GameObject controlsOverlay;

	private static GameControl _instance;
	// Platforms game world layer game object.
	private GameObject gameWorld_Platforms;
	// Projectiles game world layer game object.
	private GameObject gameWorld_Projectiles;
	// Game world game object.
	private GameObject gameWorld;
	
	/// <summary>
	/// Finds the object tagged GAMELOGIC on first use; Unity's bool test on a destroyed object is
	/// false, so a stale cache after a scene reload is looked up again.
	/// </summary>
	public static GameControl Instance
	{
		get {
			if(!_instance)
				_instance = GameObject.FindGameObjectWithTag("GAMELOGIC").GetComponent<GameControl>();
			return _instance;
		}
	}
	
	/// <summary>
	/// Adds to the stored points rather than replacing them, scaled by the current skin's
	/// multiplier: value 300 with multiplier 2 adds 600. Needs a spawned player.
	/// </summary>
	public static void setPointsAmount(int value)
	{
		CarrotPrefs.PointsAmount = CarrotPrefs.PointsAmount + value*Instance.myPlayer.currentSkin.scoreMultiplier;
	}

	public static void resetPoints()
	{
		CarrotPrefs.PointsAmount = 0;
	}

	/// <summary>
	/// Pooled objects go back to their pool without getting OnGC; anything else has OnGC broadcast
	/// to it and its children, then is destroyed.
	/// </summary>
	public static void clean(GameObject obj)
	{
		ObjectGCMarker marker = obj.GetComponent<ObjectGCMarker>();
		if (marker && marker.parentPool!=null)
		{
			marker.parentPool.retireObject(obj);
			return;
		}
		obj.BroadcastMessage("OnGC",SendMessageOptions.DontRequireReceiver);
		Destroy(obj);
	}
	public GameObject getPlayerInstance()
	{
		return playerInstance;
	}
	
	public GameObject getEndgameBarInstance()
	{
		return endgameBar;
	}
	public void purgePlayerPowerups()
	{
		playerInstance.SendMessage("PurgePowerups",myPlayer,SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Skin and weapon are applied before the object is activated and before OnPlayerSpawn, so
	/// spawn handlers see the equipment. The parent is set without keeping world position, so
	/// (0,1,-1) is local to GameWorld.
	/// </summary>
	private void gameplaySpawnPlayer()
	{
		playerInstance = Instantiate(gameTemplates.getPlayerTemplate(),Vector3.zero,Quaternion.identity);

		myPlayer = playerInstance.GetComponent<MyPlayer>();
		myPlayer.reachedEnd=false;
		applySkinToPlayer(playerInstance,requestSkinName);
		applyWeaponToPlayer(playerInstance,requestWeaponName);
		
		playerInstance.SetActive(true);
		playerInstance.transform.SetParent(GameObject.Find("GameWorld").transform,false);
		playerInstance.transform.localPosition = new Vector3(0,1,-1);

		// BroadcastMessage reaches the player and all children with the weapon descriptor;
		// SendMessage for the postprocess step reaches only components on the root object.
		playerInstance.BroadcastMessage("OnPlayerSpawn",currentWeaponDescriptor,SendMessageOptions.DontRequireReceiver);
		playerInstance.SendMessage("OnPlayerSpawnPostprocess",SendMessageOptions.DontRequireReceiver);

		// Lives icons start at the skin's full HP, copied in applySkinToPlayer.
		updateLives(myPlayer._HP);
	}

	/// <summary>
	/// Loads the sprite from Resources "skins/&lt;name&gt;" into the skin descriptor itself, copies
	/// HP and material to the player, then clones each child of the descriptor's object under the
	/// player with the Player tag and layer.
	/// </summary>
	private void applySkinToPlayer(GameObject ply,string SkinName)
	{
		SkinDescriptor skindesc = gameTemplates.getSkinDescriptor(SkinName);
		skindesc.spriteRight=Resources.Load<Sprite>("skins/"+SkinName);
		ply.GetComponent<MyPlayer>().currentSkin = skindesc;
		ply.GetComponent<MyPlayer>()._HP = skindesc.HP;
		ply.GetComponent<MyPlayer>().mySkinMaterial=skindesc.skinMaterial;
		
		foreach(Transform child in skindesc.gameObject.transform)
		{
			GameObject skinPart = Instantiate(child.gameObject,child.localPosition,child.rotation);
			skinPart.transform.SetParent(ply.transform,false);
			skinPart.SetActive(true);
			skinPart.tag="Player";
			skinPart.layer=LayerMask.NameToLayer("Player");	//for the sake of armor
		}
	}

    /// <summary>
    /// Takes a trail from the trail pool, puts it under GameWorld/Smugi and lets it follow the
    /// player; the other trail methods do nothing until this has run in OnIntroFinished.
    /// </summary>
    public void ApplyTrailToPlayer()
    {
		smugaPlayera = gameTemplates.getTrailPoolTemplate().GetComponent<ObjectPoolContainer>().pool.requestObject();
        smugaPlayera.transform.SetParent(GameObject.Find("GameWorld/Smugi").transform);
        SmugaPlayera trail = smugaPlayera.GetComponent<SmugaPlayera>();
        trail.Player = getPlayerInstance();
        trail.IsFollowing = true;
        smugaPlayera.SetActive(true);
	}

    /// <summary>
    /// Stops following and places the trail at the given offset immediately; StartPlayerTrail
    /// resets the offset to zero and resumes following.
    /// </summary>
    public void DrawPlayerTrail(Vector3 offset)
    {
        if (smugaPlayera != null)
        {
            SmugaPlayera trail = smugaPlayera.GetComponent<SmugaPlayera>();
            trail.IsFollowing = false;
            trail.Offset = offset;
            trail.UpdatePosition(true);
        }
    }

    public void StopPlayerTrail()
    {
        if (smugaPlayera != null)
        {
            SmugaPlayera trail = smugaPlayera.GetComponent<SmugaPlayera>();
            trail.IsFollowing = false;
        }
    }

    public void StartPlayerTrail()
    {
        if (smugaPlayera != null)
        {
            SmugaPlayera trail = smugaPlayera.GetComponent<SmugaPlayera>();
            trail.IsFollowing = true;
            trail.Offset = Vector3.zero;
        }
    }

    private void applyWeaponToPlayer(GameObject ply,string WeaponName)
	{
		WeaponDescriptor weapdesc = gameTemplates.getWeaponDescriptor(WeaponName);
		ply.GetComponent<MyPlayer>().currentWeapon = weapdesc;
		ply.GetComponent<MyPlayer>().myWeaponMaterial=weapdesc.weaponMat;
	}

	/// <summary>
	/// The cleanup bar is spawned 90 units below GameWorld's origin on the GarbageCollector layer
	/// and follows the camera; CleanBelowEndGameBar uses its y as the line for retiring platforms.
	/// </summary>
	private void gampelaySpawnCleanupBar()
	{
		GameObject cleanupBar = Instantiate(gameTemplates.getEndgameBarTemplate(),new Vector3(0f,-90,0f),Quaternion.identity);
		cleanupBar.layer=LayerMask.NameToLayer("GarbageCollector");
		cleanupBar.transform.SetParent(GameObject.Find("/GameWorld").transform,false);

		cleanupBar.GetComponent<EndgameBarMovement>().followedObject=camera.gameObject;
		cleanupBar.SetActive(true);
	}
	
	private void gameplaySetupCamera()
	{
		camera.GetComponent<GameCamera>().target=playerInstance.transform;
		camera.GetComponent<GameCamera>().resetDampTime();
	}
	
	/// <summary>
	/// Collects the children into a list first, then destroys each one.
	/// </summary>
	private void gameplayCleanBackgrounds()
	{
		List<GameObject> children = new List<GameObject>();
		foreach(Transform child in transform){
			children.Add(child.gameObject);
		}
		children.ForEach(child=>Destroy(child));
	}
	
	/// <summary>
	/// Plain parallax layers go under the camera at level percent 0. Patterned layers get their
	/// sprite from Resources "backgrounds/&lt;n&gt;/&lt;template name&gt;", where n is the level
	/// number rounded down to an odd number.
	/// </summary>
	private void gameplaySetupBackgrounds()
	{
		gameplayCleanBackgrounds();
		
		List<ParallaxBackground> backgrounds = gameTemplates.getLevelBackgrounds(requestLevelName);

		Transform parent = camera.gameObject.transform;
		
		foreach(ParallaxBackground bgp in backgrounds)
		{
			GameObject bgs = Instantiate(bgp.gameObject,Vector3.zero,Quaternion.identity);
			bgs.transform.SetParent(parent,false);
			bgs.SetActive(true);
			bgs.GetComponent<ParallaxBackground>().initializeForLevelPercent(0);
		}	
		
		List<ParallaxBackgroundPatterned> backgroundsPatterns = gameTemplates.getLevelBackgroundPatterns(requestLevelName);
		
		foreach(ParallaxBackgroundPatterned bgp in backgroundsPatterns)
		{
			GameObject pbg = Instantiate(bgp.gameObject);
            pbg.transform.SetParent(parent, false);
			int levelPatternNumber=currentLevelDescriptor.LevelNumber;
			
			// Example: levels 3 and 4 both load from folder 3, and level 5 from folder 5.
			if(levelPatternNumber%2==0)
				levelPatternNumber-=1;
			Sprite loadedSprite=Resources.Load<Sprite>("backgrounds/"+levelPatternNumber.ToString()+"/"+bgp.gameObject.name);
			pbg.GetComponent<SpriteRenderer>().sprite=loadedSprite;
			pbg.SetActive(true);
			pbg.SendMessage("initialize");
		}
	}

	private void gameplaySetupInput()
	{
		GetComponent<PlayerInputHandler>().toggleInterpretInput(true);
	}

	private void gameplaySetupWeapon()
	{
		currentWeaponDescriptor.gameObject.transform.SetParent(transform.Find("/GameWorld/Hidden"),false);
	}

	/// <summary>
	/// Toggles constant jumping: the first tap switches it on, with an extra 1.1 jump when the
	/// player wasn't moving yet, and the next tap switches it off while isMoving stays true.
	/// </summary>
	public void playerJumpOnTap()
	{
        if (!myPlayer.constantJumping){
			if (!myPlayer.isMoving)
			{
				myPlayer.jump(1.1f, false);
			}
            
			myPlayer.constantJumping = true;
            myPlayer.isMoving = true;
        }
        else if (myPlayer.constantJumping)
        {
            myPlayer.constantJumping = false;
		}
	}

    public void buttonJump()
    {
        myPlayer.jump(1.1f, false);
        myPlayer.isMoving = true;
    }

	/// <summary>
	/// Steps run in order: ads, fresh flags and missions, the menu request, level data and music,
	/// player spawn, world and backgrounds, then the intro, which leaves isCutScene set until
	/// OnIntroFinished.
	/// </summary>
	void Start()
	{
		showCheckpointTip= CarrotPrefs.ShowCheckpointTip;
		startFromCheckpoint= CarrotPrefs.StartCheckpoint;	

        // Automatic fetching is off, so the ads are fetched here and fetched again after each
        // rewarded ad.
        HeyzapAds.Start(CarrotConfig.HeyZapPubId, HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
        HeyZapListener();
        HZIncentivizedAd.Fetch("revive-ad");
        HZInterstitialAd.Fetch("post-level");
		
		worldGenerator=GetComponent<WorldGenerator>();

		levelProgress.gameObject.SetActive(true);

		// bossFightSignal is static and would otherwise keep the value from the last run.
		MyPlayer.bossFightSignal=false;
		
		ReviveScreen.SetActive(false);
		controlScreen.SetActive(true);
		pauseButton.SetActive(false);
		Loading.SetActive(false);
		
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		isGamePaused=false;
		isGameOver=false;
		isLevelComplete=false;
		bossfightStarted=false;
		missions=GetComponent<MissionControl>();
		missions.RestartMissionControl();
		
		// The menu leaves a GameRequest object with level, skin and weapon codenames; it is
		// destroyed once read. currentWeaponDescriptor is only replaced in this branch.
		GameObject gameRequest=GameObject.Find("GameRequest");
		
		if(gameRequest)
		{
			requestLevelName=gameRequest.GetComponent<MenuGameRequest>().requestLevelCodename;
			requestSkinName=gameRequest.GetComponent<MenuGameRequest>().requestSkinCodename;
			currentWeaponDescriptor=gameTemplates.getWeaponDescriptor(gameRequest.GetComponent<MenuGameRequest>().requestWeaponCodename);
			requestWeaponName=gameRequest.GetComponent<MenuGameRequest>().requestWeaponCodename;
			Destroy(gameRequest);
		
		}
		
		currentLevelDescriptor=gameTemplates.getLevelDescriptor(requestLevelName);
		currentLevelName.text=currentLevelDescriptor.levelName;
		EndGamePanelScript.setLevelName (currentLevelName.text);
        currentLevelImage.sprite = currentLevelDescriptor.defaultBackground;
		// The divisor is one less than the track count. Example: with four tracks, level 5 plays
		// track (5-1)%3 = 1.
		int trackToPlay=(currentLevelDescriptor.LevelNumber-1)%(CarrotSoundManager.Instance.GameplayTracks.Length-1);

		CarrotSoundManager.Instance.StopTrack();
		if(CarrotSoundManager.Instance.IsMusic)
			CarrotSoundManager.Instance.PlayGameplayTrack(trackToPlay);

		gameplaySpawnPlayer();
		myPlayer.IgnoreCollision(false);
		// The player can't shoot during the intro; OnIntroFinished turns shooting on.
		myPlayer.isCanShoot = false;
		missions.CreateMissionObjectsForAll(requestLevelName,gameTemplates.getAllLevelMissions(requestLevelName));

		worldGenerator.setLevelDescriptor(currentLevelDescriptor);
		worldGenerator.Initialize(3);
		gameplaySetupBackgrounds();
		gameplaySetupInput();

		gameTemplates.gameObject.SetActive(false);

		gameplaySetupWeapon();

		coinsAmount = CarrotPrefs.CoinsAmount;
		
		// Pause requests are refused while this is true.
		isCutScene = true;
		
		// Levels without their own intro controller get a DefaultIntroOutro on this object; a
		// provided one is moved under GameWorld/Hidden.
		if(currentLevelDescriptor.introControler==null)
		{
			currentLevelDescriptor.introControler=gameObject.AddComponent<DefaultIntroOutro>();
		}
		else 
			currentLevelDescriptor.introControler.transform.SetParent(GameObject.Find("/GameWorld/Hidden").transform);

		if(isInfinite)
		{
			currentLevelDescriptor.checkEnemies();
		}

		currentLevelDescriptor.introControler.OnBeginIntro();
	}

	/// <summary>
	/// After half a second, puts the generator at half the level height minus 15 and the player at
	/// half minus 5. With levelHeight 200 that is 85 and 95, and wysokoscStartu becomes 95. After
	/// three more seconds, pooled platforms below the cleanup bar are retired.
	/// </summary>
	IEnumerator checkpointTaxi()
	{
		yield return new WaitForSeconds(0.5f);
		
		worldGenerator.currentY=currentLevelDescriptor.levelHeight/2-15;
		playerInstance.transform.localPosition= new Vector3(playerInstance.transform.localPosition.x, currentLevelDescriptor.levelHeight/2-5, -1);
		wysokoscStartu=(int)(currentLevelDescriptor.levelHeight/2-5);

		yield return new WaitForSeconds(3f);

		CleanBelowEndGameBar();
	}

	/// <summary>
	/// Finds the bar by tag if none is cached, then retires pooled objects under Platforms whose
	/// world y is below the bar; objects without a pool are left alone.
	/// </summary>
	private void CleanBelowEndGameBar()
	{
		if(endgameBar==null)
		{
			endgameBar=GameObject.FindGameObjectWithTag("ENDGAMEBAR");
		}

		float endbary=endgameBar.transform.position.y;

		var listaObiektow = GameWorld_Platforms.transform.GetComponentsInChildren<ObjectGCMarker>();

		foreach(ObjectGCMarker gcobj in listaObiektow)
		{
			if(gcobj.parentPool!=null)
				if(gcobj.transform.position.y<endbary)
				{
					gcobj.parentPool.retireObject(gcobj.gameObject);
				}
		}
	}
	
	/// <summary>
	/// Gameplay starts here: camera follow, cleanup bar, level gravity, constant jumping, shooting
	/// and the trail, then an optional checkpoint jump.
	/// </summary>
	void OnIntroFinished()
	{
		gameplaySetupCamera();
		gampelaySpawnCleanupBar();

		myPlayer.setGravityScale(currentLevelDescriptor.gravityScale);
		myPlayer.constantJumping=true;
		myPlayer.isCanShoot=true;
		isCutScene=false;
		ApplyTrailToPlayer();
		pauseButton.SetActive(true);

		if(startFromCheckpoint)
		{
			StartCoroutine(checkpointTaxi());
		}
		// Shows the overlay when the tip for the active control mode is still on: the tilt tip
		// without switched controls, the buttons tip with them. The overlay also pauses the game.
		if((CarrotPrefs.ShowControlOverlayTilt && !CarrotPrefs.ControlsSwitched) ||  (CarrotPrefs.ShowControlOverlayButtons && CarrotPrefs.ControlsSwitched))
		{
			controlsOverlayON();		
		}


	}

	void LateUpdate()
	{
		// ONE TIME CODE
		if(!atStartLevel)
		{
			atStartLevel=true;

			startingPoints=CarrotPrefs.PointsAmount;
			startingCoins=CarrotPrefs.CoinsAmount;
		}
		
		// Finite levels show the best percent reached; infinite levels show the current y in
		// metres. The "#" format prints no digits for values that round to zero.
		if(playerInstance)
		{
			if(!isInfinite)
        	{
				progressPercent = Mathf.Max(progressPercent, Mathf.Clamp(playerInstance.transform.localPosition.y / currentLevelDescriptor.levelHeight, 0, 1));
				levelProgress.text=""+ Mathf.Round(progressPercent*100)+" %";
			}
			else
			{
				levelProgress.text=""+(playerInstance.transform.localPosition.y.ToString("#"))+"m";
			}
		}
		
        if(wysokosc<playerInstance.transform.localPosition.y && !isLevelComplete)
        {
            wysokosc = playerInstance.transform.localPosition.y;
            // Height points equal the best height times ten, rounded up. Height 12.34 gives 124.
            // They only change when a new best height is reached, and not after the level is complete.
            punktyZaWysokosc = Mathf.CeilToInt(playerInstance.transform.localPosition.y*10);
        }
        // Points show only above 50; "#,##" groups thousands, so 1234 shows as 1,234 in a culture
        // using commas.
        if(punktyZaWysokosc > 50){
            currentPoints.text = punktyZaWysokosc.ToString("#,##");
        } else
        {
             currentPoints.text = "0";
        }

		// End of procedure settings
		if(!isJumpingComplete && progressPercent>=1 && myPlayer.reachedEnd && !isInfinite)
		{
			isJumpingComplete=true;
			myPlayer.constantJumping=false;
			StopPlayerTrail();
			jumpButton.SetActive(false);
			if(!bossfightStarted)
			{
				if(gameTemplates.levelHasBossfight(requestLevelName))
				{
					bossfightStarted=true;
					MyPlayer.bossFightSignal=true;
					
					CarrotSoundManager.Instance.StopTrack();
					
					if(CarrotSoundManager.Instance.IsMusic)
						CarrotSoundManager.Instance.PlayGameplayTrack(3);
					myPlayer.isMoving = true;


					BossController bossControler=gameTemplates.getBossfightController(requestLevelName);
					
					GameObject bossInstance=Instantiate(bossControler.gameObject,Vector3.zero,Quaternion.identity);
					bossControler=bossInstance.GetComponent<BossController>();
					bossInstance.transform.SetParent(transform.Find("/GameWorld/Hidden"),true);
					bossInstance.SetActive(true);
					bossHP.gameObject.SetActive(true);
					bossControler.StartBossfight();

                    playerInstance.GetComponent<PlayerAnimator>().StopBlend("GravTrail");
                    playerInstance.GetComponent<PlayerAnimator>().StopBlend("GravTrailJump");
				}
				else
				{
					external_signalLevelFinished();
					pauseButton.SetActive(false);
				}
			}
		}
		else
		{
			//TUTAJ WYLICZAJ KIEDY UZUPEŁNIAĆ POZIOM


			if(isInfinite)
			{
				// Once the player is within 100 of the top, the level grows by trueLevelHeight.
				// iHeight is read before the increase, so background windows are shifted from the
				// old top. Example: with levelHeight 1000 at that point, iHeight is 900 and a
				// pattern with trueStart 50 starts at 950.
				if(playerInstance.transform.localPosition.y>= (currentLevelDescriptor.levelHeight-100))
				{
				
					enemiesWaves=true;
					heightCounter=playerInstance.transform.localPosition.y;
					heightCounter+=500;

					currentLevelDescriptor.infinityInitialize();

					float iHeight=currentLevelDescriptor.levelHeight-100;

					GameObject[] backgrounds=GameObject.FindGameObjectsWithTag("Backgroundy");

					foreach(GameObject backgr in backgrounds)
					{
						ParallaxBackgroundPatterned pbk=backgr.GetComponent<ParallaxBackgroundPatterned>();
						// Patterns with their own infinity start use setHeightInfinity instead of
						// trueStart; both cases take their end from trueEnd.
						if (pbk.isSetHeightInInfinity)
						{
							pbk.heightStart=pbk.setHeightInfinity+iHeight;
						}
						else
						{
							pbk.heightStart=pbk.trueStart+iHeight;
						}
						pbk.heightEnd=iHeight+pbk.trueEnd;
					}

					currentLevelDescriptor.levelHeight+= currentLevelDescriptor.trueLevelHeight;
					
				}
			}

			// Each time the player passes heightCounter, the mark moves to the current y plus 500
			// and enemies increase, so roughly every 500 units climbed.
			if(enemiesWaves)
			{
				if(playerInstance.transform.localPosition.y >heightCounter )
				{
					heightCounter=playerInstance.transform.localPosition.y;
					heightCounter+=500;
					
					currentLevelDescriptor.increaseEnemies();
				}
			}
			
			float checkedPosition=playerInstance.transform.localPosition.y+ WORLD_GENERATION_HEADSUP;

			// The generator keeps generating ahead while its currentY is below the level height.
			if(checkedPosition>=worldGenerator.currentY && worldGenerator.currentY<currentLevelDescriptor.levelHeight)
			{
				float normalGenerationEnd=playerInstance.transform.localPosition.y+WORLD_HEADSUP_GENERATION_SIZE;
				if(normalGenerationEnd>currentLevelDescriptor.levelHeight)
				{
					normalGenerationEnd=currentLevelDescriptor.levelHeight;
				}
				worldGenerator.generateUntilY(normalGenerationEnd);
			}
			else if(checkedPosition>=currentLevelDescriptor.levelHeight && worldGenerator.currentY!= float.MaxValue && worldGenerator.currentY>=currentLevelDescriptor.levelHeight)
			{
				//if we are somewhere above level design, but generator not switched off yet
				//TAKE THAT SON OF A BITCH GENERATOR - WE DONT NEED OTHER PLATFORMS!
				levelProgress.gameObject.SetActive(false);
				currentLevelDescriptor.introControler.OnEndLevel(worldGenerator);
				currentLevelDescriptor.levelHeight=worldGenerator.currentY;
				worldGenerator.currentY=float.MaxValue;
				
			} 

		}

		// At 40% a checkpoint bar is placed in Platforms' local space at x -7 and half the level
		// height.
		if(progressPercent>=0.4f && !lock40checkPoint)
		{
			lock40checkPoint=true;
			checkpointBar = Instantiate(gameTemplates.getCheckpointBar(),Vector3.zero,Quaternion.identity);
			checkpointBar.transform.SetParent(GameWorld_Platforms.transform,true);
			checkpointBar.transform.localPosition=new Vector3(-7,currentLevelDescriptor.levelHeight/2,0);

		}

		// At 50% the checkpoint for this level name is saved, unless the run itself started from
		// it; the tip popup appears once, since the prefs flag is set before it is shown.
		if(progressPercent>=0.5f && !startFromCheckpoint && !lock50checkPoint)
		{
			lock50checkPoint=true;
			CarrotPrefs.SetCheckpoint(currentLevelDescriptor.levelName,true);
			if(!showCheckpointTip)
			{
				CarrotPrefs.ShowCheckpointTip=true;
				UICanvas.GetComponent<SmallPopups>().showPopup("Congratulations!\nCheckpoint unlocked!\nUse it to start from here.",ButtonSet.OK, null, null, null);
			}
		}

	}

    public void ShowEndPanel()
    {
        if (!isEndAnimStart)
        {
            StartCoroutine(endPanel.GetComponent<EndGamePanelScript>().ShowEndPanel(true));
            isEndAnimStart = true;
        }
    }

    /// <summary>
    /// Shows the post-level interstitial only if one has been fetched; otherwise nothing happens.
    /// </summary>
    public void watchFinishedAd()
	{
		if(HZInterstitialAd.IsAvailable("post-level"))
		{
			HZInterstitialAd.ShowWithOptions(new HZShowOptions{Tag = "post-level"});
		}
	}

	/// <summary>
	/// Replaces the revive screen with a popup whose three callbacks are gems, video and game over.
	/// </summary>
	public void watchADV(){
		ReviveScreen.SetActive(false);
		UICanvas.GetComponent<Popups>().showPopup("Hello!\nIf you like Universe Jump please just install a free game from this video.It helps us to make new games for you! After installation you can turn on Universe Jump again, revive and start from this place.\nTap VIDEO to see the video and revive or buy revive for\n " + reviveCost + " GEMS.",ButtonSet.GEM_VIDEO, OKGemsButton, OKVideoButton, OKGameOver);
	}
	
	/// <summary>
	/// Skin free revives are used first, and each one lowers the count on the skin descriptor. Then
	/// one rewarded ad per game is allowed, after which the popup's OK revives. Otherwise the
	/// player goes back to the revive screen through OKRewatch.
	/// </summary>
	private void OKVideoButton(){
		if(myPlayer.currentSkin.freeRevive>0)
		{
			myPlayer.currentSkin.freeRevive--;
			revive();
		}
		else if(!isWatchedADS)
		{
			if(HZIncentivizedAd.IsAvailable("revive-ad"))
			{
				HZIncentivizedAd.ShowWithOptions(new HZIncentivizedShowOptions{Tag ="revive-ad"});
				HZIncentivizedAd.Fetch("revive-ad");
				isWatchedADS=true;
				UICanvas.GetComponent<SmallPopups>().showPopup("Thanks for watching!\nPress OK to continue.",ButtonSet.OK, revive,null, null);
				
			}
			else
			{
				HZIncentivizedAd.Fetch("revive-ad");
				UICanvas.GetComponent<SmallPopups>().showPopup("Ad could not be loaded. Check your internet connection and try again!",ButtonSet.OK, OKRewatch,null, null);
			}
		}
		else
		{
			UICanvas.GetComponent<SmallPopups>().showPopup("You have already watched video for revive. You can watch only one per game!",ButtonSet.OK, OKRewatch,null, null);
		}
	}

	/// <summary>
	/// Runs the death handling again, which brings back the revive screen.
	/// </summary>
	private void OKRewatch(){
		external_signalRevive();
	}

	private void OKGameOver(){
		external_signalGameOver();
	}

	/// <summary>
	/// Example: 250 gems with cost 100 leaves 150, saves it, doubles the cost to 200 and revives.
	/// With too few gems it goes back to the revive screen.
	/// </summary>
	private void OKGemsButton(){

		int gems = CarrotPrefs.GemsAmout;
		if(gems >= reviveCost)
		{
			gems -= reviveCost;

			UICanvas.GetComponent<SmallPopups>().showPopup(string.Format("Gems used for revive! \nYou currently have {0} GEMS.",gems),ButtonSet.OK,null, null, null);
			reviveCost = reviveCost * 2;
			CarrotPrefs.GemsAmout = gems;
			revive();
		}
		else
		{
			UICanvas.GetComponent<SmallPopups>().showPopup(string.Format("You don't have enough GEMS to revive! You have {0} GEMS.",gems),ButtonSet.OK, OKRewatch, null, null);
		}
	}

	/// <summary>
	/// Restores full skin HP. Outside a boss fight this gives 2.5 s of immortality and a 1.5 jump;
	/// in a boss fight it gives 1 s and no jump. The player is lifted by 1 and recentred to x 0, z
	/// -1.
	/// </summary>
	public void revive(){
		playerInstance.SetActive(true);
		myPlayer.IgnoreCollision(false);
		myPlayer._HP = myPlayer.currentSkin.HP;
		if (!MyPlayer.bossFightSignal)
		{
			StartCoroutine (myPlayer.ImmortalTime (2.5f));
			myPlayer.jump(1.5f, false);
		}
		else
		{
			StartCoroutine (myPlayer.ImmortalTime (1f));
		}
		playerInstance.transform.localPosition += new Vector3(0,1,0);
		playerInstance.transform.localPosition = new Vector3 (0, playerInstance.transform.localPosition.y, -1);
		myPlayer.isCanShoot=true;
		myPlayer.isMoving = true;
		controlScreen.SetActive (true);
		updateLives(myPlayer._HP);
	}
	
	public void external_signalRevive()
	{
		// UWAGA ;) to jest signal ze zmarlismy ;/ muzna sie udac na rewive czy cos
		GetComponent<PlayerInputHandler>().tapsUp();
		CarrotPrefs.CoinsAmount = coinsAmount;
		playerInstance.SetActive(false);
		myPlayer.isCanShoot=false;
		myPlayer.isMoving = false;

		if(playerInstance.GetComponent<ShieldPowerup>()!=null)
			playerInstance.GetComponent<ShieldPowerup>().PurgePowerups(myPlayer);
		if(playerInstance.GetComponent<Magnet>()!=null)
			playerInstance.GetComponent<Magnet>().PurgePowerups(myPlayer);
		if(playerInstance.GetComponent<DoubleCoins>()!=null)
			playerInstance.GetComponent<DoubleCoins>().PurgePowerups(myPlayer);
		
		
		ReviveScreen.SetActive(true);
		controlScreen.SetActive(false);
	}
	
	/// <summary>
	/// Coins are saved and the screens hidden every time, but the losing end panel starts only
	/// once, and not while paused.
	/// </summary>
	public void external_signalGameOver()
	{
		CarrotPrefs.CoinsAmount = coinsAmount;
		ReviveScreen.SetActive(false);
		controlScreen.SetActive(false);
        playerInstance.SetActive(false);

        if (!isGameOver && !isGamePaused)
		{
			isGameOver=true;
			StartCoroutine(endPanel.GetComponent<EndGamePanelScript>().ShowEndPanel(false));
		}
	}
	
	public void external_signalLevelFinished(bool pause = false)
	{
		// Coins and LevelJustFinished are saved even when the guard below skips the rest.
		CarrotPrefs.CoinsAmount = coinsAmount;
		CarrotPrefs.LevelJustFinished = true;
		
		if(!isGameOver && !isGamePaused)
		{
			pauseButton.SetActive(false);
			
			myPlayer.isCanShoot=false;
                //Zapisanie punktow z wysokosci/
                setPointsAmount(punktyZaWysokosc - wysokoscStartu * 10);
            
			purgePlayerPowerups();
            
			camera.GetComponent<GameCamera>().snapToHeight(currentLevelDescriptor.levelHeight);

			if(pause){
				isGamePaused=true;
			}
			isGameOver=true;
			isLevelComplete=true;
			
			missions.EndAllMissions();
			
			// Zeroed once banked; msg_exitToMenu skips banking again because isLevelComplete is
			// set.
			punktyZaWysokosc = 0;

            ShowEndPanel();

			// OnFinishGame is broadcast to every object in the GameWorld hierarchy.
			GameObject.Find("GameWorld").BroadcastMessage("OnFinishGame");
		}
	}

	/// <summary>
	/// Only acts after the game is over; it clears the pause so a later scene starts unpaused, then
	/// exits.
	/// </summary>
	public void msg_gameOverContinue()
	{
		
		if(isGameOver)
		{
			isGamePaused=false;
			msg_exitToMenu();
		}
	}

	public void msg_exitToMenu()
	{
		
		// The level is marked finished, with a new level unlocked, only the first time it is
		// completed.
		if(!CarrotPrefs.GetIsFinished(requestLevelName) && CarrotPrefs.LevelJustFinished)
		{
			CarrotPrefs.SetIsFinished(requestLevelName,true);
			CarrotPrefs.newLevelUnlocked=true;
		}
		Loading.SetActive(true);
		// Height points are banked here, unless the completed level has banked them already.
		if(!isLevelComplete)
			setPointsAmount(punktyZaWysokosc-wysokoscStartu*10);
        //Zapis wysokosci przyrostowo mnozone przez numerek poziomu. odnosnie glupiego algorytmu nizej
        CarrotPrefs.LastScore=(int) (wysokosc * (1+0.3*(currentLevelDescriptor.LevelNumber-1)));
		
		// Everything above must be saved before this, since loading Menu ends the session.
		SceneManager.LoadScene("Menu");
	}
	
	/// <summary>
	/// Does nothing when no weapon descriptor is set.
	/// </summary>
	public void external_fireRequest()
	{
		if(currentWeaponDescriptor)
			currentWeaponDescriptor.external_fireWeapon(myPlayer);
	}
	
	/// <summary>
	/// Coins build up in memory and are written to prefs on death, game over or level finish.
	/// </summary>
	public void external_coinPickup(int ammount)
	{
		coinsAmount = coinsAmount + ammount;
	}

	/// <summary>
	/// The control screen comes back even when the game stays paused or over; OnResumeGame is only
	/// broadcast if it was paused and not over.
	/// </summary>
	public void msg_GameResume()
	{
		controlScreen.SetActive(true);
		if(isGamePaused && !isGameOver)
		{
			isGamePaused=false;
			GameObject.Find("GameWorld").BroadcastMessage("OnResumeGame");
		}
	}
	
	/// <summary>
	/// Hides the controls even when the pause itself is refused by the guard below.
	/// </summary>
	public void msg_GamePause()
	{
		msg_GamePause(true);
		controlScreen.SetActive(false);
	}
	
	/// <summary>
	/// Refused during game over, a cutscene or an existing pause. With showScreen it fills the
	/// stats texts, asks this object to show the pause screen, then tells GameWorld to pause.
	/// </summary>
	public void msg_GamePause(bool showScreen)
	{
		if(!isGamePaused && !isGameOver && !isCutScene)
		{
			isGamePaused=true;
			if(showScreen)
			{
				if(playerInstance)
				{
					if(isInfinite)
						currentHeight.text="Height - "+(playerInstance.transform.localPosition.y.ToString("#"))+"m";
					else
					{
						progressPercent = Mathf.Max(progressPercent, Mathf.Clamp(playerInstance.transform.localPosition.y / currentLevelDescriptor.levelHeight, 0, 1));
          				currentHeight.text="Progress - "+ Mathf.Round(progressPercent*100)+" %";
					}
				}
				currentPointsy.text = "Points - "+punktyZaWysokosc.ToString("#,##");
				currentExpy.text = "Exp - "+XPController.getTmpXP().ToString();
			    currentKillsy.text = "Kills - "+ EndGamePanelScript.getKilledEnemy().ToString();
				currentLevel.text = "Rank - "+XPController.xpNumber(CarrotPrefs.Exp_boy);
				gameObject.SendMessage("msg_showPauseScreen");
			}

			GameObject.Find("GameWorld").BroadcastMessage("OnPauseGame");
		}
	}
	
	public bool mention_hasImportantMentions()
	{
		foreach(EndgameMentions em in mentions)
		{
			if(em.important)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Only projectiles parented directly to an object named "Projectiles" are removed: pooled ones
	/// are retired, others destroyed.
	/// </summary>
	public void removeAllEnemyProjectiles()
	{
		GameObject[] enemiesProjectiles=GameObject.FindGameObjectsWithTag("ENEMY_PROJECTILE");
		foreach(GameObject ep in enemiesProjectiles)
		{
			if(ep.transform.parent.name=="Projectiles")
			{
				if(ep.GetComponent<ObjectGCMarker>())
				{
					if(ep.GetComponent<ObjectGCMarker>().parentPool!=null)
					{
						ep.GetComponent<ObjectGCMarker>().parentPool.retireObject(ep);
					}
					else
						Destroy(ep);
				}
				else Destroy(ep);
			}
		}
	}
	
	/// <summary>
	/// getCoins, getHeight and getPoints report session amounts relative to the first-frame
	/// snapshot; getPoints also adds the unbanked height points.
	/// </summary>
	public int getCoins(){
		return (CarrotPrefs.CoinsAmount-startingCoins);
	}
	
	public int getHeight(){
		return Mathf.RoundToInt(progressPercent*100);
	}
	
	public int getPoints(){
		return (CarrotPrefs.PointsAmount- startingPoints + punktyZaWysokosc);	
	}
	
	/// <summary>
	/// The number shown comes from the stored coins minus the snapshot, not from the argument.
	/// </summary>
	private void mention_coinsCollected(int coins)
	{
		EndgameMentions mention = new EndgameMentions();
		mention.number = CarrotPrefs.CoinsAmount-startingCoins;
		mention.animateNumber=true;
		mention.stringPrefix="+ ";
		mention.title="Coins collected";
		mention.image=mentionCoinIcon;
		mentions.Add(mention);
	}

	private void mention_height()
	{
		EndgameMentions mention = new EndgameMentions();
		mention.number = Mathf.RoundToInt(progressPercent*100);
		mention.animateNumber=true;
		mention.stringSuffix="%";
		mention.title="Achieved height";
		mentions.Add(mention);
	}

	private void mention_points()
	{
		EndgameMentions mention = new EndgameMentions();
		mention.number=CarrotPrefs.PointsAmount-startingPoints;
		mention.animateNumber=true;
		mention.stringSuffix="";
		mention.title="Points";
		mentions.Add(mention);
	}
	
	private void mention_deadAtBoss()
	{
		EndgameMentions mention = new EndgameMentions();
		
		mention.stringPrefix="WARRIOR";
		mention.title="Death while fighting a boss";

		mentions.Add(mention);
	}

	/// <summary>
	/// Defeating a boss adds 500 to the temporary XP before the XP mention reads it.
	/// </summary>
	private void mention_defeatedBoss()
	{
		EndgameMentions mention = new EndgameMentions();
		
		mention.stringPrefix="SLAYER";
		mention.title="Defeated a boss";

		XPController.setTmpXP(XPController.getTmpXP()+500);

		mentions.Add(mention);
	}

	private void mention_devVersion()
	{
		EndgameMentions mention = new EndgameMentions();

		mention.title="Playing a developer version";
		mention.stringPrefix="DEV!";
		mention.important=true;

		mentions.Add(mention);
	}
	
	public void mention_missionComplete(MissionDescriptor desc)
	{
		EndgameMentions mention = new EndgameMentions();
		
		mention.title=desc.name;
		mention.stringPrefix="Complete!";
		mention.important=true;
		
		mentions.Add(mention);
	}

	/// <summary>
	/// Writes saved progress: each call adds the next-level gems and the temporary XP to prefs,
	/// then shows the total XP as "&lt;total&gt;/&lt;max for its rank&gt;".
	/// </summary>
	private void mention_playerXP()
	{
		EndgameMentions mention = new EndgameMentions();
		
		mention.title="Player XP";
		
		CarrotPrefs.GemsAmout+=XPController.getNextLevelGems();
		CarrotPrefs.Exp_boy+=XPController.getTmpXP();
		
		mention.number=CarrotPrefs.Exp_boy;
		mention.animateNumber=true;
		mention.stringSuffix="";
		mention.stringSuffix+="/";
		int maxXP=XPController.getMaxXPForLevel(XPController.xpNumber(mention.number));
		mention.stringSuffix+=maxXP.ToString();
		mentions.Add(mention);
		
	}
	
	/// <summary>
	/// Hides every life icon, then shows the first newHP of them. Example: HP 2 with three icons
	/// leaves the first two visible.
	/// </summary>
	public static void updateLives(int newHP)
	{
		int livesCount = Instance.livesList.Count;
		
		for(int i=0;i<livesCount;i++)
		{
			Instance.livesList[i].SetActive(false);
		}

		for(int i=0;i<newHP;i++)
		{
			Instance.livesList[i].SetActive(true);
		}
	}
	
	/// <summary>
	/// Integer percent of the original HP, truncated: 13 of 40 gives 1300/40 = 32%. At zero or
	/// below the text is hidden but still updated.
	/// </summary>
	public static void updateBossHP(int orgHp, int newHp)
	{
		if(newHp <= 0)
		{
			Instance.bossHP.gameObject.SetActive(false);
		}
		
		newHp = (newHp*100)/(orgHp);

		Instance.bossHP.text = "Boss - "+newHp.ToString()+"%";
	}

	public void settingsMenuON()
	{
		settingsScreen.SetActive(true);
	}
	
	public void settingsMenuOFF()
	{
		settingsScreen.SetActive(false);
		// Closing settings refreshes the controls overlay image, which can change with the control
		// mode.
		controlsOverlay.GetComponent<ControlModeOverlay>().SetInfografika();
	}

	/// <summary>
	/// Pauses through the flag and a broadcast rather than msg_GamePause, so it works during the
	/// cutscene guard too; controlsOverlayOFF undoes both.
	/// </summary>
	private void controlsOverlayON()
	{		
		isGamePaused=true;
		GameObject.Find("GameWorld").BroadcastMessage("OnPauseGame");
		controlsOverlay.SetActive(true);
	}

	public void controlsOverlayOFF()
	{
		isGamePaused=false;
		GameObject.Find("GameWorld").BroadcastMessage("OnResumeGame");
		controlsOverlay.SetActive(false);
	}

	public void pausePreExitButton()
	{
		
		UICanvas.GetComponent<SmallPopups>().showPopup("Are you sure you want to quit?",ButtonSet.OK_NO, pauseExitButton, null, null);
	}
	
	/// <summary>
	/// Setting isGameOver first blocks further pause, resume and game-over handling before the exit
	/// runs.
	/// </summary>
	private void pauseExitButton()
	{
		isGameOver=true;
		gameObject.SendMessage("msg_exitToMenu");
	}
	
	/// <summary>
	/// Only logs ad state changes; no revive or reward logic depends on this listener.
	/// </summary>
	private void HeyZapListener()
	{
		HZVideoAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show"))
			{
				
				Debug.Log("ad showed");
			}
			if (adState.Equals("hide"))
			{ 
				Debug.Log("ad hided");
			}
			if (adState.Equals("click"))
			{
			}
			if(adState.Equals("failed"))
			{
				Debug.Log("show failed");
			}
			if(adState.Equals("available"))
			{
				Debug.Log("ad available");
			}
			if(adState.Equals("fetch_failed"))
			{
				Debug.Log("fetch failed");
			}
		};
		HZVideoAd.SetDisplayListener(listener);
	}

	/// <summary>
	/// These getters cache the scene lookups; Unity's == null is also true for destroyed objects,
	/// so a stale cache is looked up again.
	/// </summary>
	public GameObject GameWorld_Platforms
	{
		get {
			if(gameWorld_Platforms==null) {
				gameWorld_Platforms = GameObject.Find ("GameWorld/Platforms");
			}
			return gameWorld_Platforms;
		}
	}
	public GameObject GameWorld_Projectiles
	{
		get {
			if(gameWorld_Projectiles==null) {
				gameWorld_Projectiles = GameObject.Find ("GameWorld/Projectiles");
			}
			return gameWorld_Projectiles;
		}
	}
	public GameObject GameWorld
	{
		get
		{
			if (gameWorld == null)
			{
				gameWorld = GameObject.Find("GameWorld");
			}
			return gameWorld;
		}
	}
}
