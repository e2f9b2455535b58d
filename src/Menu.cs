/*
 * Runs the main menu. It builds swipeable carousels of heroes, weapons and levels from the
 * descriptors in gameTemplates, redraws them every frame along a curved path, and handles buying,
 * equipping, sound toggles, rewarded ads, high scores and starting the gameplay scene. Awake
 * builds the item lists, configures each SwipeControl and picks the first screen from saved
 * CarrotPrefs state. Update then calls all three draw methods, and each one draws only when
 * menuState matches its screen. Button handlers switch menuState and panel visibility, while the
 * draw methods leave currentIndex and the selected*Available flags behind for buyButton and the ad
 * reward listener.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// MonoBehaviour for the menu scene. Awake dereferences many of the public references below without
/// checks, so they must all be assigned in the scene.
/// </summary>
public class Menu : MonoBehaviour
{
    public SwipeControl skinSwipeCtrl;
    public SwipeControl weaponSwipeCtrl;
    public SwipeControl levelSwipeCtrl;
    public GameTemplates gameTemplates;
    public MenuGameRequest requestObject;
    public GameObject obrecz;
    public GameObject Sfx;
    public GameObject Music;
    public GameObject skinTemplate;
    public GameObject levelTemplate;
    public GameObject weaponTemplate;
    public GameObject MainMenu;
    public GameObject HeroWeaponMenu;
    public GameObject ShopMenu;
    public GameObject OptionsMenu;
    public GameObject HeroPanel;
    public GameObject WeaponPanel;
    public GameObject LevelPanel;
    public GameObject ModePanel;
    public GameObject HighScoresPanel;
    public GameObject Settings;
    public Text levelInfo;
    public CarrotClickableItemsFiller ListaHighScoresFiller;
    /// <summary>
    /// Shortcut to the scroll list inside the high score filler. It is used to jump to the first
    /// entry when the panel opens and to scroll to a newly entered score.
    /// </summary>
    private ListScrollRect ListaHighScores
    {
        get
        {
            return ListaHighScoresFiller.listScrollRect;
        }
    }
    /// <summary>
    /// Which screen is showing. The draw methods, goBack, the swipe handlers, buyButton,
    /// equipButtonAction and the ad reward listener all branch on it, so every navigation method
    /// must set it along with the panel visibility.
    /// </summary>
    private MenuState menuState;
    /// <summary>
    /// skins, levels and weapons are filled in Awake from gameTemplates. Their order matches the
    /// panel lists item by item, and saved CarrotPrefs indices are used directly as indexes into
    /// them.
    /// </summary>
    private List<SkinDescriptor> skins;
    private List<LevelDescriptor> levels;
    private List<WeaponDescriptor> weapons;
    private List<MissionDescriptor> missions;
    /// <summary>
    /// Instantiated carousel panels with one per descriptor at the same index, so SkinList[i] shows
    /// skins[i]. The draw methods hide, show and position them every frame.
    /// </summary>
    private List<GameObject> SkinList;
    private List<GameObject> LevelList;
    private List<GameObject> WeaponList;
    /// <summary>
    /// Set every frame by the draw methods for the item in the middle of the carousel. buyButton
    /// attempts a purchase only when the flag for the current state is false, and the video reward
    /// listener checks it before unlocking.
    /// </summary>
    private bool selectedSkinAvailable;
    private bool selectedWeaponAvailable;
    private bool selectedLevelAvailable;
    private string selectedSkinName;
    private string selectedWeaponName;
    private string selectedLevelName;
    //Matrix Experiment
    public bool centerMatrixOnScreen = true;
    /// <summary>
    /// When centerMatrixOnScreen is set, Awake adds half the screen size, rounded, to this offset.
    /// On a 1280 by 720 screen it grows by (640, 360).
    /// </summary>
    public Vector3 matrixPosition = Vector3.zero;
    private Vector3 prevMatrixPosition;
    private Quaternion quat = Quaternion.identity;
    private Matrix4x4 matrix = Matrix4x4.identity;
    public float matrixAngle;
    private float previousAngle;
    /// <summary>
    /// Local x of barRoF, captured in Start. MoveBar uses it as the zero point for all three stat
    /// bars.
    /// </summary>
    private float ppozycjaPaskaStatystyk;
    //Info panel
    public Text pointsText;
    public Text coinsText;
    public Text gemsText;
    public Text nameText;
    /// <summary>
    /// Used with the "n" format to put a space between thousand groups and show no decimals, so
    /// 1234567 is shown as 1 234 567.
    /// </summary>
    private NumberFormatInfo nfi = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalDigits = 0 };
    //Weapon X
    public GameObject WeaponPanelCen;
    public GameObject WeaponGetText;
    public Text WeaponCoin;
    public Text weaponGem;
    //Buttons
    public GameObject ButtonBuy;
    public GameObject ButtonEquip;
    public GameObject ButtonSelect;
    public GameObject ButtonPlay;
    //Statistics panels
    public GameObject barDamage;
    public GameObject barRoF;
    public GameObject barDisperison;
    //Info panel
    public GameObject InfoPanel;
    public Text InfoText;
    //Skin X
    public Text SkinHP;
    public Material GreyShaderMaterial;
    public Text playerInfoText;
    public GameObject skinPanelCen;
    public GameObject skinGetText;
    public Text skinCoin;
    public Text skinGem;
    public GameObject Loading;
    public GameObject rateUS;
    public Text PlayerExp; //debug
    /* ustawianie ograniczenia dla szarej kurtyny w ramach dodatkowej optymalizacji */
    private bool isInitializeWeapon;
    private bool isInitializeSkin;
    private bool isInitializeLevel;
    public GameObject toggleCheckpoint;
    /// <summary>
    /// One entry per level, in the same order as levels, telling whether a checkpoint is saved for
    /// it. It is rebuilt at the end of Awake and read by DrawLevels to enable or disable the
    /// checkpoint toggle.
    /// </summary>
    public List<bool> levelsWithCheckpoints;
    /// <summary>
    /// Set in Awake when the last score beats the lowest stored high score, so that Start opens the
    /// name entry popup. OKSendHighScoreButton clears it.
    /// </summary>
    private bool isEnteringHighScores;

    /// <summary>
    /// Mirrors the checkpoint toggle. It is read from the toggle in Awake and updated by
    /// startFromCheckpoint, and infinityMode refuses to start while it is true.
    /// </summary>
    private bool toggleStatus;
    public GameObject shopAdButton;
    public GameObject shopAdTimer;
    public GameObject ButtonGet;

    /// <summary>
    /// Index of the middle item for whichever draw method ran in the current state. The video
    /// reward listener uses it to choose the item to unlock.
    /// </summary>
    private int currentIndex;

    public static bool LevelJustFinished;

    /// <summary>
    /// Order matters here. The item lists are built first because the swipe controls take maxValue
    /// from the list counts. The saved skin, weapon and level indices must be valid positions in
    /// the descriptor lists, since they are used without bounds checks.
    /// </summary>
    void Awake()
    {
        //toggle
        toggleStatus = toggleCheckpoint.GetComponent<Toggle>().isOn;
        SkinList = new List<GameObject>();
        WeaponList = new List<GameObject>();
        LevelList = new List<GameObject>();

        generateSkinList();
        generateLevelList();
        generateWeaponList();



        // Hides the descriptor holder after all descriptors have been read, so the generate calls
        // above must run before this line.
        gameTemplates.gameObject.SetActive(false);

        foreach (GameObject skinItem in this.SkinList)
        {
            skinItem.transform.localPosition = this.skinTemplate.transform.localPosition;
        }

        foreach (GameObject weaponItem in this.WeaponList)
        {
            weaponItem.transform.localPosition = this.weaponTemplate.transform.localPosition;
        }

        foreach (GameObject levelItem in this.LevelList)
        {
            levelItem.transform.localPosition = this.levelTemplate.transform.localPosition;
        }

        // SkinSwipeControl setup
        skinSwipeCtrl.partWidth = skinTemplate.GetComponent<RectTransform>().rect.width;
        // maxValue is the last valid index, so for 8 skins it is 7.
        skinSwipeCtrl.maxValue = SkinList.Count - 1;

        //WeaponSwipeControl setup
        weaponSwipeCtrl.partWidth = weaponTemplate.GetComponent<RectTransform>().rect.width;
        weaponSwipeCtrl.maxValue = WeaponList.Count - 1;

        //LevelSwipeControl setup
        levelSwipeCtrl.partWidth = levelTemplate.GetComponent<RectTransform>().rect.width;
        levelSwipeCtrl.maxValue = this.LevelList.Count - 1;

        // Both values start at the saved selection, so the carousel opens on the equipped item and
        // not on the first one.
        weaponSwipeCtrl.currentValue = CarrotPrefs.WeaponIndex;
        weaponSwipeCtrl.startValue = CarrotPrefs.WeaponIndex;

        skinSwipeCtrl.currentValue = CarrotPrefs.SkinIndex;
        skinSwipeCtrl.startValue = CarrotPrefs.SkinIndex;


        // Each swipe area is a full-width strip centred vertically on its control. On a 1080 high
        // screen, with the control at local y 100 and 300 high, the rect starts at 540 - 100 - 150
        // = 290 and is 300 high.
        skinSwipeCtrl.SetMouseRect(new Rect(0, Screen.height / 2 - this.HeroPanel.transform.FindChild("SkinSwipeControl").transform.localPosition.y - this.HeroPanel.transform.FindChild("SkinSwipeControl").GetComponent<RectTransform>().rect.height / 2f, Screen.width, this.HeroPanel.transform.FindChild("SkinSwipeControl").GetComponent<RectTransform>().rect.height));
        weaponSwipeCtrl.SetMouseRect(new Rect(0, Screen.height / 2 - this.WeaponPanel.transform.FindChild("WeaponSwipeControl").transform.localPosition.y - this.WeaponPanel.transform.FindChild("WeaponSwipeControl").GetComponent<RectTransform>().rect.height / 2f, Screen.width, this.WeaponPanel.transform.FindChild("WeaponSwipeControl").GetComponent<RectTransform>().rect.height));
        levelSwipeCtrl.SetMouseRect(new Rect(0, Screen.height / 2 - this.LevelPanel.transform.FindChild("LevelSwipeControl").transform.localPosition.y - this.LevelPanel.transform.FindChild("LevelSwipeControl").GetComponent<RectTransform>().rect.height / 2f, Screen.width, this.LevelPanel.transform.FindChild("LevelSwipeControl").GetComponent<RectTransform>().rect.height));

        // The edge rectangles are derived from the mouse rect set above, so SetMouseRect must come
        // first, and Setup runs once both are known.
        skinSwipeCtrl.CalculateEdgeRectsFromMouseRect(this.skinTemplate.GetComponent<RectTransform>().rect);
        skinSwipeCtrl.Setup();

        weaponSwipeCtrl.CalculateEdgeRectsFromMouseRect(weaponTemplate.GetComponent<RectTransform>().rect);
        weaponSwipeCtrl.Setup();

        //RateUs
        rateUS.GetComponent<RateUS>().rateUS();

        levelSwipeCtrl.CalculateEdgeRectsFromMouseRect(levelTemplate.GetComponent<RectTransform>().rect);
        levelSwipeCtrl.Setup();


        if (centerMatrixOnScreen)
        {
            matrixPosition.x += Mathf.Round(Screen.width * .5f);
            matrixPosition.y += Mathf.Round(Screen.height * .5f);
        }

        this.selectedSkinName = this.skins[CarrotPrefs.SkinIndex].skinCodename;
        this.selectedWeaponName = this.weapons[CarrotPrefs.WeaponIndex].weaponCodename;

        // All three flags start true. The draw methods overwrite them each frame for the item in
        // view.
        this.selectedSkinAvailable = true;
        this.selectedWeaponAvailable = true;
        this.selectedLevelAvailable = true;



        // After a game over or a finished level the menu opens straight on level select and may
        // start the high score flow. Otherwise it opens on the main screen.
        if (GameControl.isGameOver || CarrotPrefs.LevelJustFinished)
        {
            // Moves the saved selection to the next level when a new one was unlocked, unless a
            // restart is pending or the last level is already selected. With 5 levels, index 3
            // becomes 4, while index 4 stays 4.
            if (CarrotPrefs.newLevelUnlocked && !CarrotPrefs.ShouldRestart && CarrotPrefs.LevelIndex < LevelList.Count - 1)
            {
                CarrotPrefs.LevelIndex++;
            }

            // Read after the possible increment, so the name matches the level the carousel opens
            // on.
            this.selectedLevelName = this.levels[CarrotPrefs.LevelIndex].codename;

            levelSwipeCtrl.currentValue = CarrotPrefs.LevelIndex;
            levelSwipeCtrl.startValue = CarrotPrefs.LevelIndex;

            goToLevelSelect();

            // A pending high score takes precedence. CheckShouldRestart is then deferred until the
            // player submits a name in OKSendHighScoreButton.
            isEnteringHighScores = this.CheckHighScore();
            if (!this.isEnteringHighScores)
            {
                CheckShouldRestart();
            }

        }
        else
        {
            this.selectedLevelName = this.levels[CarrotPrefs.LevelIndex].codename;

            levelSwipeCtrl.currentValue = CarrotPrefs.LevelIndex;
            levelSwipeCtrl.startValue = CarrotPrefs.LevelIndex;

            this.menuState = MenuState.MAIN;
            this.MainMenu.SetActive(true);
            this.HeroWeaponMenu.SetActive(false);
            this.HeroPanel.SetActive(false);
            this.LevelPanel.SetActive(false);
            this.ShopMenu.SetActive(false);
            this.OptionsMenu.SetActive(false);
            this.WeaponPanel.SetActive(false);
            this.ModePanel.SetActive(false);
            this.HighScoresPanel.SetActive(false);
        }

        // Clears per-run state left by gameplay, whichever branch ran above.
        GameControl.isLevelComplete = false;
        XPController.setTmpXP(0);

        EndGamePanelScript.resetKillsAndGems();

        //toggle setup
        levelsWithCheckpoints.Clear();
        // The indexes match levels, and DrawLevels and Unlock rely on that.
        for (int q = 0; q < levels.Count; q++)
        {
            levelsWithCheckpoints.Add(CarrotPrefs.GetCheckpoint(levels[q].levelName));
        }
    }

    /// <summary>
    /// Handles the two outcomes a finished run can leave. If a new level was unlocked and no
    /// restart is pending, it shows the unlock overlay and clears newLevelUnlocked. If
    /// ShouldRestart is set, it clears the flag and reloads gameplay at once with the saved
    /// selection.
    /// </summary>
    private void CheckShouldRestart()
    {
        if (CarrotPrefs.newLevelUnlocked && !CarrotPrefs.ShouldRestart)
        {
            this.HeroWeaponMenu.transform.FindChild("showUnlock").gameObject.SetActive(true);
            CarrotPrefs.newLevelUnlocked = false;
        }
        if (CarrotPrefs.ShouldRestart)
        {
            CarrotPrefs.ShouldRestart = false;
            restartGame();
        }
    }

    /// <summary>
    /// Runs after Awake, so isEnteringHighScores is already known here. It sets up ads, applies the
    /// saved sound and control settings, aligns the carousels with the saved indices and schedules
    /// the delayed prompts.
    /// </summary>
    void Start()
    {
        if (isEnteringHighScores)
        {
            PopupHighScores();
        }

        // Shows the build version as "v." followed by Application.version.
        this.transform.FindChild("MainMenu/BundleVersionText").GetComponent<Text>().text = GetAppVersionText();

        //HEYZAP ADS
        Heyzap.HeyzapAds.Start(CarrotConfig.HeyZapPubId, 1);
        // Registers the ad event handlers, then preloads the shop-reward and videoReward
        // placements. rewardForAd is fetched later, just before its popup appears.
        heyzapListener();
        Heyzap.HZIncentivizedAd.Fetch("shop-reward");

        Heyzap.HZIncentivizedAd.Fetch("videoReward");

        XPController.initializeList();

        this.Sfx.SetActive(CarrotSoundManager.Instance.IsSFX);
        CarrotSoundManager.Instance.UpdateSfxListMute();
        CarrotSoundManager.Instance.stopSFX(NazwySFX.MUSIC_SUBMARINE);


        this.Music.SetActive(CarrotSoundManager.Instance.IsMusic);
        this.Loading.SetActive(false);
        // Captured before any MoveBar call; MoveBar first runs from DrawWeapons during the first
        // Update.
        this.ppozycjaPaskaStatystyk = this.barRoF.transform.localPosition.x;

        CarrotSoundManager.Instance.StopTrack();
        if (CarrotSoundManager.Instance.IsMusic)
            CarrotSoundManager.Instance.CurrentTrack.Play();

        // smoothValue drives drawing, so setting it to the saved index draws each carousel at the
        // saved item from the first frame.
        levelSwipeCtrl.smoothValue = CarrotPrefs.LevelIndex;
        weaponSwipeCtrl.smoothValue = CarrotPrefs.WeaponIndex;
        skinSwipeCtrl.smoothValue = CarrotPrefs.SkinIndex;

        // A level of 0 is treated as unset and raised to 1.
        if (CarrotPrefs.xp_level_boy == 0)
        {
            CarrotPrefs.xp_level_boy = 1;
        }
        // Both prompts check their own cooldowns and conditions after a delay. The reward offer
        // runs only when a level was just finished.
        StartCoroutine(showRateUs());
        StartCoroutine(showLikeUs());
        if (CarrotPrefs.LevelJustFinished)
        {
            StartCoroutine(showAdForReward());
        }
        // Restores the saved controls choice. After this, SwitchControls keeps the field, the
        // toggle and CarrotPrefs in step.
        ControlsGotSwitched = CarrotPrefs.ControlsSwitched;
        controlsToggle.GetComponent<Toggle>().isOn = ControlsGotSwitched;

        // The menu tutorial opens only while the saved flag is set, and the flag is cleared as
        // soon as it opens, so it appears once.
        if(CarrotPrefs.ShowMenuTutorial)
        {
            this.menuTutorial.SetActive(true);
            CarrotPrefs.ShowMenuTutorial = false;
        }
    }

    /// <summary>
    /// Computes the cooldown when started, then waits 15 seconds before checking the other
    /// conditions. "Now minus six hours is later than lastRateUSTime" means more than six hours
    /// have passed since that time was stored. A time stored seven hours ago passes; one stored
    /// five hours ago does not.
    /// </summary>
    IEnumerator showRateUs()
    {
        bool rateUSTimeIsOK = false;
        DateTime now = DateTime.Now;
        now = now.AddHours(-6);
        if (now.Ticks > CarrotPrefs.lastRateUSTime)
        {
            rateUSTimeIsOK = true;
        }

        yield return new WaitForSeconds(15f);
        // Prompts only when the named level is finished and the player has not rated yet.
        if (CarrotPrefs.GetIsFinished("level_2_underground2") && !CarrotPrefs.RateUS && rateUSTimeIsOK)
        {
            rateUS.GetComponent<RateUS>().rateUS();
        }
    }

    /// <summary>
    /// Clears LevelJustFinished first, so the offer is made once per finished level even if the
    /// popup is declined. The six hour check works as in showRateUs, against the last ad reward
    /// time that the ad listener stamps when a video completes.
    /// </summary>
    IEnumerator showAdForReward()
    {
        bool adForRewardOK = false;

        CarrotPrefs.LevelJustFinished = false;

        DateTime now = DateTime.Now;
        now = now.AddHours(-6);
        if (now.Ticks > CarrotPrefs.lastRewardForAd)
        {
            adForRewardOK = true;
        }

        yield return new WaitForSeconds(5f);
        if (adForRewardOK)
        {
            Heyzap.HZIncentivizedAd.Fetch("rewardForAd");
            // OK calls rewardForAd; No passes a null callback.
            GetComponent<SmallPopups>().showPopup("Want 1000 coins and 100 gems? Watch video and get your reward!", ButtonSet.OK_NO, rewardForAd, null, null);
        }
    }

    /// <summary>
    /// Shows the rewardForAd placement if it is loaded; otherwise it starts a fetch and shows
    /// nothing. The coins and gems are granted by the listener in heyzapListener when the video
    /// completes.
    /// </summary>
    void rewardForAd()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable("rewardForAd"))
        {
            Heyzap.HZIncentivizedAd.ShowWithOptions(new Heyzap.HZIncentivizedShowOptions { Tag = "rewardForAd" });
        }
        else
        {
            Heyzap.HZIncentivizedAd.Fetch("rewardForAd");
        }
    }

    /// <summary>
    /// Same pattern as showRateUs, with a four hour cooldown, a 20 second delay and a different
    /// finished level as the condition.
    /// </summary>
    IEnumerator showLikeUs()
    {
        bool likeUSTimeIsOK = false;
        DateTime now = DateTime.Now;
        now = now.AddHours(-4);
        if (now.Ticks > CarrotPrefs.lastLikeUSTime)
        {
            likeUSTimeIsOK = true;
        }
        yield return new WaitForSeconds(20f);
        if (CarrotPrefs.GetIsFinished("level_3_city") && likeUSTimeIsOK && !CarrotPrefs.LikeUS)
        {
            // Arms the one-time gem reward that goToFbFanpage pays out if the player accepts.
            this.rewardForLike = true;
            GetComponent<SmallPopups>().showPopup("Like us on Facebook to get free gems!", ButtonSet.OK_NO_LATER, goToFbFanpage, null, likeUSLater);
        }
    }

    /// <summary>
    /// Later restarts the four hour cooldown. No leaves the timestamp unchanged, so the prompt can
    /// come back on a later menu visit.
    /// </summary>
    void likeUSLater()
    {
        CarrotPrefs.lastLikeUSTime = DateTime.Now.Ticks;
    }


    /*
     * Generuje wszystkie klocki z listy poziomów
     */
    private void generateLevelList()
    {
        // Creates one panel per level descriptor under LevelPanel in descriptor order, so
        // LevelList[i] shows levels[i]. It then hides the template so only the copies are drawn.
        // nameText holds the last level's name until a draw method overwrites it.
        this.levels = this.gameTemplates.getAllLevelDescriptors();

        foreach (LevelDescriptor level in levels)
        {
            GameObject levelPanel = Instantiate(this.levelTemplate, Vector3.zero, Quaternion.identity);
            levelPanel.transform.SetParent(this.LevelPanel.transform, false);

            Image levelPanelImage = levelPanel.transform.Find("Image").GetComponent<Image>();
            levelPanelImage.overrideSprite = level.defaultBackground;

            Text levelText = levelPanel.transform.Find("Description").gameObject.GetComponent<Text>();
            levelText.text = level.levelName;

            this.nameText.text = level.levelName;

            this.LevelList.Add(levelPanel);
        }

        this.levelTemplate.SetActive(false);
    }

    /*
     * Generuje wszystkie klocki z listy skinów (Hero)
     */
    private void generateSkinList()
    {
        // Same as generateLevelList, but for skins: the panels go under HeroPanel and show each
        // skin's right-facing sprite.
        skins = gameTemplates.getAllSkinDescriptors();


        foreach (SkinDescriptor skin in skins)
        {
            GameObject skinPanel = Instantiate(this.skinTemplate, skinTemplate.transform.position, Quaternion.identity);
            skinPanel.transform.SetParent(this.HeroPanel.transform, false);

            Image skinPanelImage = skinPanel.transform.Find("Image").GetComponent<Image>();
            skinPanelImage.overrideSprite = skin.spriteRight;

            Text skinText = skinPanel.transform.Find("Name").gameObject.GetComponent<Text>();
            skinText.text = skin.skinName;

            this.nameText.text = skin.skinName;
            this.SkinList.Add(skinPanel);
        }
        this.skinTemplate.SetActive(false);
    }

    /*
     * Generuje wszystkie klocki z listy broni
     */
    private void generateWeaponList()
    {
        // Same for weapons under WeaponPanel, except that nameText is not touched.
        weapons = gameTemplates.getAllWeaponDescriptors();
        foreach (WeaponDescriptor weapon in weapons)
        {
            GameObject weaponPanel = Instantiate(this.weaponTemplate, weaponTemplate.transform.position, Quaternion.identity);
            weaponPanel.transform.SetParent(WeaponPanel.transform, false);

            Image weaponPanelImage = weaponPanel.transform.Find("Image").GetComponent<Image>();
            weaponPanelImage.overrideSprite = weapon.spriteRight;

            Text weaponText = weaponPanel.transform.Find("Name").gameObject.GetComponent<Text>();
            weaponText.text = weapon.weaponName;
            this.WeaponList.Add(weaponPanel);
        }
        this.weaponTemplate.SetActive(false);
    }

    /*
     * Wyliczanie wspolrzednej Y dla kurtyny
     */
    private float calculateY(float x)
    {
        // Places carousel items on an upward parabola: at x = 0 the result is lowestY, and it
        // grows with the square of the distance. Continuing the example below, a coefficient of
        // 0.00125 times the flattening of 0.8 gives 0.001, so x = 100 yields 0.001 * 10000 + 50 =
        // 60. The path rect comes from the panel for the current state, and any state other than
        // HERO or WEAPON uses the level panel.
        float flattening = 0.8f;
        float halfWidth;
        float lowestY = 50f;
        float y;
        float currentHeight;
        if (menuState == MenuState.HERO)
        {
            halfWidth = HeroPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.width / 2;
            y = HeroPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.y + HeroPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.height / 2;
            currentHeight = HeroPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.y;
        }
        else if (menuState == MenuState.WEAPON)
        {
            halfWidth = WeaponPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.width / 2;
            y = WeaponPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.y + WeaponPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.height / 2;
            currentHeight = WeaponPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.y;
        }
        else
        {
            halfWidth = LevelPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.width / 2;
            y = LevelPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.y + LevelPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.height / 2;
            currentHeight = LevelPanel.transform.FindChild("Panel").GetComponent<SwipePathController>().patchControll.y;
        }

        // In every branch y equals currentHeight plus half the height, so this reduces to height /
        // (2 * halfWidth * halfWidth) and is never negative. For example, a 400 wide, 100 tall path
        // gives halfWidth = 200 and a coefficient of 50 / 40000 = 0.00125.
        float coefficient = (currentHeight - y) / (-halfWidth * halfWidth);

        if (coefficient < 0)
            coefficient = -coefficient;

        return coefficient * flattening * x * x + lowestY;
    }
    /* szary wyglad nie posiadanych itemow dla wszystkich broni*/
    private void setGreyIfNotAvailableWeapon()
    {
        // After this first pass, only the middle item gets its tint and padlock updated, and
        // DrawWeapons does that part.
        if (!this.isInitializeWeapon)
        {
            for (int i = 0; i < this.WeaponList.Count; i++)
            {
                if (!this.weapons[i].isAvailable())
                {
                    this.WeaponList[i].transform.FindChild("Image").GetComponent<Image>().color = Color.black;
                    this.WeaponList[i].transform.FindChild("Padlock").gameObject.SetActive(true);
                }
                else
                {
                    this.WeaponList[i].transform.FindChild("Padlock").gameObject.SetActive(false);
                    this.WeaponList[i].transform.FindChild("Image").GetComponent<Image>().color = Color.white;
                }
            }
            this.isInitializeWeapon = true;
        }
    }

    /* szary wyglad nie odblokowanych poziomow*/
    private void setGreyIfNotAvailableLevel()
    {
        // setAvailableLevel must run before the loop, so that levels following finished ones are
        // already marked unlocked when the padlocks are painted. Locked levels are tinted gray,
        // while locked skins and weapons are black.
        if (!this.isInitializeLevel)
        {
            setAvailableLevel();
            for (int i = 0; i < this.LevelList.Count; i++)
            {
                if (!this.levels[i].isUnLocked)
                {
                    this.LevelList[i].transform.FindChild("Image").GetComponent<Image>().color = Color.gray;
                    this.LevelList[i].transform.FindChild("Padlock").gameObject.SetActive(true);
                }
                else
                {
                    this.LevelList[i].transform.FindChild("Padlock").gameObject.SetActive(false);
                    this.LevelList[i].transform.FindChild("Image").GetComponent<Image>().color = Color.white;
                }
            }
            this.isInitializeLevel = true;
        }
    }

    /* szary wyglad nie posiadanych itemow dla wszystkich skinow*/
    private void setGreyIfNotAvailableSkin()
    {
        // Same once-only pass as the weapon version, using skin availability.
        if (!this.isInitializeSkin)
        {
            for (int i = 0; i < this.SkinList.Count; i++)
            {
                if (!this.skins[i].isAvailable())
                {
                    this.SkinList[i].transform.FindChild("Image").GetComponent<Image>().color = Color.black;
                    this.SkinList[i].transform.FindChild("Padlock").gameObject.SetActive(true);
                }
                else
                {
                    this.SkinList[i].transform.FindChild("Padlock").gameObject.SetActive(false);
                    this.SkinList[i].transform.FindChild("Image").GetComponent<Image>().color = Color.white;
                }
            }
            this.isInitializeSkin = true;
        }
    }

    /// <summary>
    /// Unlocks the level that follows each finished one. The last level has no successor, which is
    /// why the index is bounded. Nothing is locked here, so levels unlocked elsewhere stay
    /// unlocked.
    /// </summary>
    private void setAvailableLevel()
    {
        for (int i = 0; i < this.LevelList.Count; i++)
        {
            if (CarrotPrefs.GetIsFinished(this.levels[i].codename) && i < this.LevelList.Count - 1)
            {
                this.levels[i + 1].isUnLocked = true;
            }
        }
    }

    /*
     * Ustalenie rysowania wszystkich klockow z listy skinow
     */
    public void DrawSkins()
    {
        // Called every frame from Update. It hides every skin panel, then in HERO state shows up
        // to five around the current one. The fractional part of smoothValue shifts the whole row:
        // with smoothValue 2.3, the middle item is index 2 and the row moves left by 0.3 of an
        // item width.
        float skinControllerOffset = skinSwipeCtrl.smoothValue - Mathf.Round(skinSwipeCtrl.smoothValue);
        float swipeOffset = this.HeroPanel.transform.localPosition.x - skinControllerOffset * skinTemplate.GetComponent<RectTransform>().rect.width;


        // Hiding everything first leaves no skin visible on other screens, and it clears items
        // that have left the five-item window.
        foreach (GameObject skinItem in this.SkinList)
        {
            skinItem.SetActive(false);
        }
        this.setGreyIfNotAvailableSkin();

        if (menuState == MenuState.HERO)
        {
            // Wraps the scroll value. Rounding below 0 jumps to just past the last item, and
            // rounding to Count or more jumps to just before the first. With 5 skins, -0.6 rounds
            // to -1 and becomes 4.2, and 4.6 rounds to 5 and becomes -0.2, which rounds to 0.
            if (Mathf.Round(skinSwipeCtrl.smoothValue) < 0)
            {
                skinSwipeCtrl.smoothValue = (SkinList.Count - 1 + 0.2f);
            }
            if (Mathf.Round(skinSwipeCtrl.smoothValue) >= SkinList.Count)
            {
                skinSwipeCtrl.smoothValue = -0.2f;
            }
            // With no skins, nothing past this point is drawn.
            if (this.SkinList.Count > 0)
            {                // rysuj klocka z tyłu o indexie + 2 z margin 50
                // Writing currentValue back keeps the swipe control in step with the wrapped
                // position; buyButton and equipButtonAction read it.
                currentIndex = (int)(Mathf.Round(skinSwipeCtrl.smoothValue));
                //Skinsy
                skinSwipeCtrl.currentValue = currentIndex;

                this.SkinList[currentIndex].SetActive(true);
                this.SkinList[currentIndex].transform.localPosition = new Vector3(swipeOffset, this.calculateY(swipeOffset), 0);

                // rysuj pozostale 4 elementy
                if (this.SkinList.Count > 1)
                {
                    // The C# remainder keeps the sign, so a middle index of 0 with 5 items gives
                    // -1 % 5 = -1, which the check below turns into 4.
                    int previousIndex = ((int)Mathf.Round(skinSwipeCtrl.smoothValue) - 1) % this.SkinList.Count;

                    if (previousIndex < 0)
                    {
                        previousIndex = this.SkinList.Count + previousIndex;
                    }
                    this.SkinList[previousIndex].SetActive(true);
                    // The neighbouring items sit one and two item widths away, drawn 25 and 50
                    // units closer to the centre. calculateY receives the distance from the centre so
                    // the neighbours follow the curve.
                    this.SkinList[previousIndex].transform.localPosition = new Vector3(swipeOffset - skinTemplate.GetComponent<RectTransform>().rect.width + 25, this.calculateY(-swipeOffset + 1 * skinTemplate.GetComponent<RectTransform>().rect.width), 0);
                }
                // Needs at least three items so the second neighbour is never the middle item.
                if (this.SkinList.Count > 2)
                {
                    int secondPreviousIndex = ((int)Mathf.Round(skinSwipeCtrl.smoothValue) - 2) % this.SkinList.Count;

                    if (secondPreviousIndex < 0)
                    {
                        secondPreviousIndex = this.SkinList.Count + secondPreviousIndex;
                    }
                    this.SkinList[secondPreviousIndex].SetActive(true);
                    this.SkinList[secondPreviousIndex].transform.localPosition = new Vector3(swipeOffset - 2 * skinTemplate.GetComponent<RectTransform>().rect.width + 50, this.calculateY(-swipeOffset + 2 * skinTemplate.GetComponent<RectTransform>().rect.width), 0);
                }
                int nextIndex;
                if (this.SkinList.Count > 1)
                {
                    // Wraps to 0 past the end: with 5 items, a middle index of 4 gives a next
                    // index of 0.
                    nextIndex = (int)Mathf.Round(skinSwipeCtrl.smoothValue) + 1;
                    if (nextIndex > this.SkinList.Count - 1)
                    {
                        nextIndex = 0;
                    }
                    this.SkinList[nextIndex].SetActive(true);
                    this.SkinList[nextIndex].transform.localPosition = new Vector3(swipeOffset + skinTemplate.GetComponent<RectTransform>().rect.width + 25, this.calculateY(swipeOffset + 1 * skinTemplate.GetComponent<RectTransform>().rect.width), 0);
                }
                if (this.SkinList.Count > 2)
                {
                    // Subtracting Count wraps once around the list: a middle index of 4 out of 5
                    // gives 6 - 5 = 1, and 3 gives 0.
                    int secondNextIndex = (int)Mathf.Round(skinSwipeCtrl.smoothValue) + 2;
                    if (secondNextIndex > this.SkinList.Count - 1)
                    {
                        secondNextIndex -= this.SkinList.Count;
                    }
                    this.SkinList[secondNextIndex].SetActive(true);
                    this.SkinList[secondNextIndex].transform.localPosition = new Vector3(swipeOffset + 2 * skinTemplate.GetComponent<RectTransform>().rect.width + 50, this.calculateY(swipeOffset + 2 * skinTemplate.GetComponent<RectTransform>().rect.width), 0);
                }


                // aktualizuj statystyki i opis

                this.nameText.text = this.skins[currentIndex].skinName;
                // The description is read from a Text component on the descriptor's own object.
                this.SkinHP.text = this.skins[currentIndex].HP.ToString();
                this.playerInfoText.text = this.skins[currentIndex].GetComponent<Text>().text;

                // For skins, any item other than the saved one shows Select, while DrawWeapons
                // shows Equip in the same case. The saved item shows neither button.
                if (CarrotPrefs.SkinIndex != currentIndex)
                {
                    this.ButtonEquip.SetActive(false);
                    this.ButtonSelect.SetActive(true);
                }
                else
                {
                    this.ButtonSelect.SetActive(false);
                    this.ButtonEquip.SetActive(false);
                }

                // wyszarz itemy nie zakupione

                if (this.skins[currentIndex].isAvailable())
                {
                    // An owned skin clears its tint and padlock, allows Play and hides the
                    // purchase buttons.
                    this.skinPanelCen.SetActive(false);
                    this.skinGetText.SetActive(false);
                    this.SkinList[currentIndex].transform.FindChild("Image").GetComponent<Image>().color = Color.white;
                    this.SkinList[currentIndex].transform.FindChild("Padlock").gameObject.SetActive(false);
                    this.selectedSkinAvailable = true;

                    //HERO/WEAPON
                    this.ButtonBuy.SetActive(false);
                    this.ButtonGet.SetActive(false);
                    this.ButtonPlay.SetActive(true);
                }
                else
                {
                    this.skinPanelCen.SetActive(true);
                    this.skinGetText.SetActive(false);
                    this.skinGem.text = this.skins[currentIndex].gemsToUnlock.ToString();
                    this.skinCoin.text = this.skins[currentIndex].coinsToUnlock.ToString();

                    this.selectedSkinAvailable = false;
                    this.HeroWeaponMenu.transform.FindChild("BuyButton").GetComponent<Button>().interactable = true;

                    // The skin named Man is offered through a video reward and not bought with
                    // coins, so Get replaces Buy and the get text replaces the price panel.
                    if (this.skins[currentIndex].skinName == "Man")
                    {
                        this.ButtonGet.SetActive(true);
                        this.ButtonBuy.SetActive(false);
                        this.skinPanelCen.SetActive(false);
                        this.skinGetText.SetActive(true);
                    }
                    else
                    {
                        this.ButtonBuy.SetActive(true);
                        this.ButtonGet.SetActive(false);
                        this.skinGetText.SetActive(false);
                    }
                }
            }
        }


    }
    /*
     * Ustalenie rysowania wszystkich klockow z listy broni
     */
    public void DrawWeapons()
    {
        // Same window and wrapping logic as DrawSkins, drawn only in WEAPON state, with the three
        // stat bars and the weapon purchase options added.
        float weaponControllerOffset = weaponSwipeCtrl.smoothValue - Mathf.Round(weaponSwipeCtrl.smoothValue);
        float swipeOffset = WeaponPanel.transform.localPosition.x - weaponControllerOffset * weaponTemplate.GetComponent<RectTransform>().rect.width;

        foreach (GameObject weaponItem in this.WeaponList)
        {
            weaponItem.SetActive(false);
        }
        this.setGreyIfNotAvailableWeapon();

        if (menuState == MenuState.WEAPON)
        {
            if (Mathf.Round(weaponSwipeCtrl.smoothValue) < 0)
            {
                weaponSwipeCtrl.smoothValue = (WeaponList.Count - 1 + 0.2f);
            }
            if (Mathf.Round(weaponSwipeCtrl.smoothValue) >= WeaponList.Count)
            {
                weaponSwipeCtrl.smoothValue = -0.2f;
            }
            if (this.WeaponList.Count > 0)
            {                // rysuj klocka z tyłu o indexie + 2 z margin 50
                 currentIndex = (int)(Mathf.Round(weaponSwipeCtrl.smoothValue));
                weaponSwipeCtrl.currentValue = currentIndex;
                this.WeaponList[currentIndex].SetActive(true);
                this.WeaponList[currentIndex].transform.localPosition = new Vector3(swipeOffset, this.calculateY(swipeOffset), 0);

                // rysuj pozostale 4 elementy
                if (this.WeaponList.Count > 1)
                {
                    int previousIndex = ((int)Mathf.Round(weaponSwipeCtrl.smoothValue) - 1) % this.WeaponList.Count;
                    if (previousIndex < 0)
                    {
                        previousIndex = this.WeaponList.Count + previousIndex;
                    }
                    this.WeaponList[previousIndex].SetActive(true);
                    this.WeaponList[previousIndex].transform.localPosition = new Vector3(swipeOffset - weaponTemplate.GetComponent<RectTransform>().rect.width + 25, this.calculateY(-swipeOffset + 1 * weaponTemplate.GetComponent<RectTransform>().rect.width), 0);

                }
                if (this.WeaponList.Count > 2)
                {
                    int secondPreviousIndex = ((int)Mathf.Round(weaponSwipeCtrl.smoothValue) - 2) % this.WeaponList.Count;
                    if (secondPreviousIndex < 0)
                    {
                        secondPreviousIndex = this.WeaponList.Count + secondPreviousIndex;
                    }
                    this.WeaponList[secondPreviousIndex].SetActive(true);
                    this.WeaponList[secondPreviousIndex].transform.localPosition = new Vector3(swipeOffset - 2 * weaponTemplate.GetComponent<RectTransform>().rect.width + 50, this.calculateY(-swipeOffset + 2 * weaponTemplate.GetComponent<RectTransform>().rect.width), 0);
                }
                int nextIndex;
                if (this.WeaponList.Count > 1)
                {
                    nextIndex = (int)Mathf.Round(weaponSwipeCtrl.smoothValue) + 1;
                    if (nextIndex > this.WeaponList.Count - 1)
                    {
                        nextIndex = 0;
                    }
                    this.WeaponList[nextIndex].SetActive(true);
                    this.WeaponList[nextIndex].transform.localPosition = new Vector3(swipeOffset + weaponTemplate.GetComponent<RectTransform>().rect.width + 25, this.calculateY(swipeOffset + 1 * weaponTemplate.GetComponent<RectTransform>().rect.width), 0);

                }
                if (this.WeaponList.Count > 2)
                {
                    int secondNextIndex = (int)Mathf.Round(weaponSwipeCtrl.smoothValue) + 2;
                    if (secondNextIndex > this.WeaponList.Count - 1)
                    {
                        secondNextIndex -= this.WeaponList.Count;
                    }
                    this.WeaponList[secondNextIndex].SetActive(true);
                    this.WeaponList[secondNextIndex].transform.localPosition = new Vector3(swipeOffset + 2 * weaponTemplate.GetComponent<RectTransform>().rect.width + 50, this.calculateY(swipeOffset + 2 * weaponTemplate.GetComponent<RectTransform>().rect.width), 0);

                }

                // aktualizuj statystyki i opis
                this.nameText.text = weapons[currentIndex].weaponName;

                // Equip appears for any weapon other than the saved one; equipButtonAction then
                // stores weaponSwipeCtrl.currentValue.
                if (CarrotPrefs.WeaponIndex != currentIndex)
                {
                    this.ButtonEquip.SetActive(true);
                    this.ButtonSelect.SetActive(false);
                }
                else
                {
                    this.ButtonEquip.SetActive(false);
                    this.ButtonSelect.SetActive(false);
                }

                // Each bar moves right by 60 units per stat point from the base x saved in Start.
                this.MoveBar(barDamage, weapons[currentIndex].infoDMG);
                this.MoveBar(barRoF, weapons[currentIndex].infoRoF);
                this.MoveBar(barDisperison, weapons[currentIndex].infoDispersion);

                // wyszarz itemy nie zakupione
                if (weapons[currentIndex].isAvailable())
                {
                    // Both branches hide the price panel and the get text for an owned weapon.
                    if (weapons[currentIndex].coinsToUnlock > 0)
                    {
                        WeaponPanelCen.SetActive(false);
                        WeaponGetText.SetActive(false);
                    }
                    else
                    {
                        WeaponPanelCen.SetActive(false);
                        WeaponGetText.SetActive(false);
                    }

                    this.WeaponList[currentIndex].transform.FindChild("Image").GetComponent<Image>().color = Color.white;
                    this.WeaponList[currentIndex].transform.FindChild("Padlock").gameObject.SetActive(false);
                    this.selectedWeaponAvailable = true;

                    //HERO/WEAPON
                    this.ButtonBuy.SetActive(false);
                    this.ButtonGet.SetActive(false);
                    this.ButtonPlay.SetActive(true);
                }
                else
                {
                    WeaponPanelCen.SetActive(true);
                    WeaponGetText.SetActive(false);
                    this.WeaponCoin.text = this.weapons[currentIndex].coinsToUnlock.ToString();
                    this.weaponGem.text = this.weapons[currentIndex].gemsToUnlock.ToString();

                    this.selectedWeaponAvailable = false;
                    this.HeroWeaponMenu.transform.FindChild("BuyButton").GetComponent<Button>().interactable = true;

                    // These two codenames are unlocked through a video reward instead of coins;
                    // getForVideo and the videoReward listener handle that path.
                    if (weapons[currentIndex].weaponCodename == "Predator" || weapons[currentIndex].weaponCodename == "ShurikenGun")
                    {
                        this.ButtonGet.SetActive(true);
                        this.ButtonBuy.SetActive(false);
                        this.WeaponPanelCen.SetActive(false);
                        WeaponGetText.SetActive(true);
                    }
                    else
                    {
                        this.ButtonGet.SetActive(false);
                        this.ButtonBuy.SetActive(true);
                        WeaponGetText.SetActive(false);
                    }
                }
            }
        }
    }


    /*
     * Ustalenie rysowania wszystkich klockow z listy poziomow
     */
    public void DrawLevels()
    {
        // Same carousel logic for levels in LEVEL_SELECT state. It uses a smaller wrap margin of
        // 0.12, adds no extra spacing between neighbours and has no purchase path.
        float levelControllerOffset = levelSwipeCtrl.smoothValue - Mathf.Round(levelSwipeCtrl.smoothValue);
        float swipeOffset = this.LevelPanel.transform.localPosition.x - levelControllerOffset * this.levelTemplate.GetComponent<RectTransform>().rect.width;

        foreach (GameObject levelItem in this.LevelList)
        {
            levelItem.SetActive(false);
        }

        this.setGreyIfNotAvailableLevel();

        if (menuState == MenuState.LEVEL_SELECT)
        {
            if (Mathf.Round(levelSwipeCtrl.smoothValue) < 0)
            {
                levelSwipeCtrl.smoothValue = (LevelList.Count - 1 + 0.12f);
            }
            if (Mathf.Round(levelSwipeCtrl.smoothValue) >= LevelList.Count)
            {
                levelSwipeCtrl.smoothValue = -0.12f;
            }
            // rysuj klocka z tyłu o indexie + 2 z margin 50
            currentIndex = (int)(Mathf.Round(levelSwipeCtrl.smoothValue) );
            levelSwipeCtrl.currentValue = currentIndex;
            this.LevelList[currentIndex].SetActive(true);
            this.LevelList[currentIndex].transform.localPosition = new Vector3(swipeOffset, this.calculateY(swipeOffset), 0);

            // The checkpoint toggle can be used only for levels with a saved checkpoint, so
            // levelsWithCheckpoints needs at least as many entries as LevelList.
            toggleCheckpoint.GetComponent<Toggle>().interactable = levelsWithCheckpoints[currentIndex];

            // rysuj pozostale 4 elementy
            if (this.LevelList.Count > 1)
            {
                int previousIndex = ((int)Mathf.Round(levelSwipeCtrl.smoothValue) - 1) % this.LevelList.Count;
                if (previousIndex < 0)
                {
                    previousIndex = this.LevelList.Count + previousIndex;
                }
                this.LevelList[previousIndex].SetActive(true);
                this.LevelList[previousIndex].transform.localPosition = new Vector3(swipeOffset - this.levelTemplate.GetComponent<RectTransform>().rect.width, this.calculateY(-swipeOffset + 1 * this.levelTemplate.GetComponent<RectTransform>().rect.width), 0);
            }
            if (this.LevelList.Count > 2)
            {
                int secondPreviousIndex = ((int)Mathf.Round(levelSwipeCtrl.smoothValue) - 2) % this.LevelList.Count;
                if (secondPreviousIndex < 0)
                {
                    secondPreviousIndex = this.LevelList.Count + secondPreviousIndex;
                }
                this.LevelList[secondPreviousIndex].SetActive(true);
                this.LevelList[secondPreviousIndex].transform.localPosition = new Vector3(swipeOffset - 2 * this.levelTemplate.GetComponent<RectTransform>().rect.width, this.calculateY(-swipeOffset + 2 * this.levelTemplate.GetComponent<RectTransform>().rect.width), 0);
            }
            int nextIndex;
            if (this.LevelList.Count > 1)
            {
                nextIndex = (int)Mathf.Round(levelSwipeCtrl.smoothValue) + 1;
                if (nextIndex > this.LevelList.Count - 1)
                {
                    nextIndex = 0;
                }
                this.LevelList[nextIndex].SetActive(true);
                this.LevelList[nextIndex].transform.localPosition = new Vector3(swipeOffset + this.levelTemplate.GetComponent<RectTransform>().rect.width, this.calculateY(swipeOffset + 1 * this.levelTemplate.GetComponent<RectTransform>().rect.width), 0);
            }
            if (this.LevelList.Count > 2)
            {
                int secondNextIndex = (int)Mathf.Round(levelSwipeCtrl.smoothValue) + 2;
                if (secondNextIndex > this.LevelList.Count - 1)
                {
                    secondNextIndex -= this.LevelList.Count;
                }
                this.LevelList[secondNextIndex].SetActive(true);
                this.LevelList[secondNextIndex].transform.localPosition = new Vector3(swipeOffset + 2 * this.levelTemplate.GetComponent<RectTransform>().rect.width, this.calculateY(swipeOffset + 2 * levelTemplate.GetComponent<RectTransform>().rect.width), 0);
            }

            this.nameText.text = this.levels[currentIndex].levelName;

            if (CarrotPrefs.LevelIndex != currentIndex)
            {
                this.ButtonEquip.SetActive(false);
                this.ButtonSelect.SetActive(true);
            }
            else {
                this.ButtonEquip.SetActive(false);
                this.ButtonSelect.SetActive(false);
            }

            // wyszarz itemy nie zakupione

            if (this.levels[currentIndex].isUnLocked)
            {
                // An unlocked level clears its tint and padlock and allows Play. Both branches set
                // the price text to a single space.
                this.LevelList[currentIndex].transform.FindChild("Image").GetComponent<Image>().color = Color.white;
                this.LevelList[currentIndex].transform.FindChild("Padlock").gameObject.SetActive(false);
                this.selectedLevelAvailable = true;

                //SetLevel
                this.LevelPanel.transform.FindChild("PriceText").GetComponent<Text>().text = " ";
                //HERO/WEAPON
                this.ButtonBuy.SetActive(false);
                this.ButtonGet.SetActive(false);
                this.ButtonPlay.SetActive(true);
            }
            else
            {
                //SetLevel
                this.ButtonPlay.SetActive(false);
                // Every action button is hidden, so a locked level cannot be started from here. It
                // opens when the previous level is finished, through setAvailableLevel.
                this.ButtonBuy.SetActive(false);
                this.ButtonGet.SetActive(false);
                this.ButtonSelect.SetActive(false);
                this.ButtonEquip.SetActive(false);
                this.selectedLevelAvailable = false;
                this.HeroWeaponMenu.transform.FindChild("BuyButton").GetComponent<Button>().interactable = true;
                this.LevelPanel.transform.FindChild("PriceText").GetComponent<Text>().text = " ";
            }
        }
    }

    // przesuwa pasek statystyki o odpowiednia wartosc
    private void MoveBar(GameObject bar, int moc)
    {
        // A value of 3 places the bar 180 units right of the base, and negative values move it
        // left. The y and z positions are reset to 0.
        float przesuniecie = moc * 60;
        bar.transform.localPosition = new Vector3(this.ppozycjaPaskaStatystyk + przesuniecie, 0, 0);
    }

    /// <summary>
    /// Refreshes the three currency counters and runs all three draw methods, each of which draws
    /// only on its own screen. The Escape key, which also receives the Android back button, goes to
    /// goBack.
    /// </summary>
    void Update()
    {
        //Info panel
        this.pointsText.text = "Points " + CarrotPrefs.PointsAmount.ToString("n", nfi);
        this.coinsText.text = CarrotPrefs.CoinsAmount.ToString("n", nfi);
        this.gemsText.text = CarrotPrefs.GemsAmout.ToString("n", nfi);

        //Hero skin
        this.DrawSkins();

        //Weapon
        this.DrawWeapons();

        //Level
        this.DrawLevels();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            goBack();
        }
    }

    /// <summary>
    /// Hides the unlock overlay that CheckShouldRestart shows and stops its particle effect.
    /// </summary>
    public void turnOffShowUnlock()
    {
        GameObject showUnlock = HeroWeaponMenu.transform.FindChild("showUnlock").gameObject;
        showUnlock.SetActive(false);
        showUnlock.transform.Find("Fireworks").GetComponent<ParticleSystem>().Stop();
    }

    /// <summary>
    /// Besides toggling music, this builds a digit code together with SfxOn. Each MusicOn call
    /// appends the number of SfxOn presses made since the previous MusicOn call and resets that
    /// count, so three SfxOn presses followed by MusicOn append "3".
    /// </summary>
    public void MusicOn()
    {
        // Once four or more digits are stored, the next MusicOn compares them instead of
        // appending. A match turns SFX on, plays applause and calls Unlock. In both cases the code
        // and the counter are reset, so the presses counted before this call are dropped.
        if (secret.Length >= 4)
        {
            Debug.Log(secret);
            if (secret == "3156")
            {
                CarrotSoundManager.Instance.IsSFX = true;
                CarrotSoundManager.Instance.playSFX(NazwySFX.APPLAUSE);
                this.Unlock();
                Debug.Log("Cheats on!");
            }
            this.code = 0;
            this.secret = string.Empty;
        }
        else
        {
            this.secret = this.secret + this.code.ToString();
            Debug.Log(secret);
            this.code = 0;
        }

        // The music toggle runs on every call, including the call that checks the code.
        if (CarrotSoundManager.Instance.IsMusic)
        {
            CarrotSoundManager.Instance.IsMusic = false;
            this.Music.SetActive(false);

        }
        else
        {
            CarrotSoundManager.Instance.IsMusic = true;
            this.Music.SetActive(true);
        }
    }
    // string do aktywacji kodu z rozwinietej strony
    private string secret = string.Empty;
    /// <summary>
    /// Counts SfxOn presses since the last MusicOn call; MusicOn turns the count into a digit of
    /// secret.
    /// </summary>
    private int code = 0;
    public void SfxOn()
    {
        // Counted before the toggle, so every press counts whether SFX ends up on or off.
        this.code++;

        if (CarrotSoundManager.Instance.IsSFX)
        {
            CarrotSoundManager.Instance.IsSFX = false;
            CarrotSoundManager.Instance.UpdateSfxListMute();
            this.Sfx.SetActive(false);
        }
        else
        {
            CarrotSoundManager.Instance.IsSFX = true;
            CarrotSoundManager.Instance.UpdateSfxListMute();
            this.Sfx.SetActive(true);
        }
    }

    /// <summary>
    /// Marks every level as unlocked and finished with a checkpoint, unlocks every skin and weapon,
    /// and sets coins and gems to 100000, replacing the current amounts. LevelNumber is used as a
    /// 1-based index into levelsWithCheckpoints, so level numbers must run from 1 without gaps, in
    /// list order.
    /// </summary>
    public void Unlock()
    {
        foreach (LevelDescriptor level in this.levels)
        {
            level.isUnLocked = true;
            levelsWithCheckpoints[level.LevelNumber - 1] = true;
            CarrotPrefs.SetIsFinished(level.codename, true);
            CarrotPrefs.SetCheckpoint(level.levelName, true);
        }
        foreach (SkinDescriptor skin in this.skins)
        {
            CarrotPrefs.SetSkinLock(skin.skinCodename, true);
        }
        foreach (WeaponDescriptor weapon in this.weapons)
        {
            CarrotPrefs.SetWeaponLock(weapon.weaponCodename, true);
        }
        CarrotPrefs.CoinsAmount = 100000;
        CarrotPrefs.GemsAmout = 100000;
    }


    /// <summary>
    /// Resets saved progress through CarrotPrefs.resetAll. It then relocks each skin and weapon
    /// that has a coin price by writing 0 under its lock key, locks all levels except
    /// level_1_underground, clears the checkpoint flags, and clears the once-only paint flags so
    /// the next frame repaints every padlock.
    /// </summary>
    public void Lock()
    {
        CarrotPrefs.resetAll();
        for (int i = 0; i < this.skins.Count; i++)
        {
            if (this.skins[i].coinsToUnlock > 0)
            {
                PlayerPrefs.SetInt("skinlock_" + skins[i].skinCodename, 0);
            }
        }

        for (int i = 0; i < this.weapons.Count; i++)
        {
            if (this.weapons[i].coinsToUnlock > 0)
            {
                PlayerPrefs.SetInt("weaponlock_" + weapons[i].weaponCodename, 0);
            }
        }

        for (int i = 0; i < this.levels.Count; i++)
        {
            this.levels[i].isUnLocked = false;

            if (this.levels[i].codename == "level_1_underground")
            {
                this.levels[i].isUnLocked = true;
            }
            levelsWithCheckpoints[levels[i].LevelNumber - 1] = false;
        }

        this.isInitializeWeapon = false;
        this.isInitializeLevel = false;
        this.isInitializeSkin = false;
    }

    /// <summary>
    /// Explains the offer in a popup; OK leads to okWatchADVButton.
    /// </summary>
    public void watchADV()
    {
        GetComponent<Popups>().showPopup("Hello!\nIf you like Universe Jump please just install a free game from this video. It helps us to make new games for you! After installation you can turn on Universe Jump again and get your gems! \nTap to see the video\nand get gems.\nThank you so much!", ButtonSet.OK, okWatchADVButton);
    }
    private void okWatchADVButton()
    {
        // Uses the default incentivized placement with no tag. The 10 gems are added right after
        // Show is called, not by the completion listener.
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            Heyzap.HZIncentivizedAd.Show();
            CarrotPrefs.GemsAmout += 10;
        }
    }

    /// <summary>
    /// Shows the shop-reward placement when it is loaded and fetches the next one either way, so a
    /// later press can succeed. The reward itself comes from the listener.
    /// </summary>
    public void watchShopADV()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable("shop-reward"))
        {
            Heyzap.HZIncentivizedAd.ShowWithOptions(new Heyzap.HZIncentivizedShowOptions { Tag = "shop-reward" });
            Heyzap.HZIncentivizedAd.Fetch("shop-reward");
        }
        else
        {
            GetComponent<SmallPopups>().showPopup("Ad could not be loaded. Check your internet connection and try again!", ButtonSet.OK);
            Heyzap.HZIncentivizedAd.Fetch("shop-reward");
        }

    }
    /*
     Metody buttonów
     */
    public void goToMain()
    {
        // Returns to the main screen and hides every other panel; goBack calls this for every
        // listed state except MAIN.
        this.menuState = MenuState.MAIN;
        this.MainMenu.SetActive(true);
        this.HeroWeaponMenu.SetActive(false);
        this.LevelPanel.SetActive(false);
        this.ShopMenu.SetActive(false);
        this.OptionsMenu.SetActive(false);
        this.HeroPanel.SetActive(false);
        this.WeaponPanel.SetActive(false);
        this.ModePanel.SetActive(false);
        this.HighScoresPanel.SetActive(false);

    }

    /// <summary>
    /// Opens level select inside HeroWeaponMenu with the hero and weapon carousels hidden. Awake
    /// also calls this when coming back from a game.
    /// </summary>
    public void goToLevelSelect()
    {
        this.menuState = MenuState.LEVEL_SELECT;
        // Moves obrecz to the position used for this screen; heroButton and weaponButton use their
        // own positions.
        this.obrecz.transform.localPosition = new Vector3(-312f, 179f, 0f);
        this.MainMenu.SetActive(false);
        this.HeroWeaponMenu.SetActive(true);
        this.LevelPanel.SetActive(true);
        this.HeroPanel.SetActive(false);
        this.WeaponPanel.SetActive(false);
        this.ShopMenu.SetActive(false);
        this.OptionsMenu.SetActive(false);
        this.ModePanel.SetActive(false);
        this.HighScoresPanel.SetActive(false);
    }

    /// <summary>
    /// Opens the high score panel scrolled to the first entry. Both the button and PopupHighScores
    /// use it.
    /// </summary>
    public void HighScoresButton()
    {
        HighScoresPanel.SetActive(true);
        this.ListaHighScores.GoToListItem(0);
    }
    /// <summary>
    /// Opens the mode choice over the current screen without changing menuState.
    /// </summary>
    public void playButton()
    {
        ModePanel.SetActive(true);
    }

    /// <summary>
    /// Infinity mode cannot start from a checkpoint. With the toggle on, it shows a notice, turns
    /// the toggle off and clears the saved flag without starting, so a second press is needed to
    /// start the run.
    /// </summary>
    public void infinityMode()
    {
        if (toggleStatus)
        {
            GetComponent<SmallPopups>().showPopup("You cannot use checkpoints in infinity mode!\nCheckpoint turned off.", ButtonSet.OK);
            toggleCheckpoint.GetComponent<Toggle>().isOn = false;
            startFromCheckpoint(false);
        }
        else
        {
            Loading.SetActive(true);
            GameControl.isInfinite = true;
            playInfinity();
        }
    }

    /// <summary>
    /// Stores the toggle state as the checkpoint choice, shows the loading overlay and starts a
    /// campaign run.
    /// </summary>
    public void campaignMode()
    {
        CarrotPrefs.StartCheckpoint = toggleCheckpoint.GetComponent<Toggle>().isOn;
        Loading.SetActive(true);
        GameControl.isInfinite = false;
        playCampaign();
    }

    /// <summary>
    /// Restores normal time, which OKSendHighScoreButton set to 0. While a restart is pending the
    /// panel stays open, because CheckShouldRestart will reload the game.
    /// </summary>
    public void backHighScoresPanel()
    {
        Time.timeScale = 1;
        if (!CarrotPrefs.ShouldRestart)
            HighScoresPanel.SetActive(false);
    }

    public void backModePanel()
    {
        ModePanel.SetActive(false);
    }

    /// <summary>
    /// Sets menuState back to MAIN and hides the shop.
    /// </summary>
    public void backShopPanel()
    {
        this.menuState = MenuState.MAIN;
        StopCoroutine(shopTimer());
        ShopMenu.SetActive(false);
    }

    public void backInfoPanel()
    {
        InfoPanel.SetActive(false);
    }

    /// <summary>
    /// Shows the given message in the info panel; backInfoPanel hides it again.
    /// </summary>
    public void infoPanel(string infoText)
    {
        InfoPanel.SetActive(true);
        this.InfoText.text = infoText;
    }

    /// <summary>
    /// Writes the saved skin, level and weapon codenames into requestObject, and the skin and
    /// weapon also into PlayerPrefs, before loading the gameplay scene. The mode itself is carried
    /// by GameControl.isInfinite, set by the caller.
    /// </summary>
    public void playInfinity()
    {
        this.skinListPressCallback(this.skins[CarrotPrefs.SkinIndex].skinCodename);
        this.levelListPressCallback(this.levels[CarrotPrefs.LevelIndex].codename);
        this.weaponListPressCallback(this.weapons[CarrotPrefs.WeaponIndex].weaponCodename);

        SceneManager.LoadScene("MainGameplayScene");
    }

    /// <summary>
    /// Same launch sequence as playInfinity; campaignMode has already set GameControl.isInfinite to
    /// false.
    /// </summary>
    public void playCampaign()
    {
        this.skinListPressCallback(this.skins[CarrotPrefs.SkinIndex].skinCodename);
        this.levelListPressCallback(this.levels[CarrotPrefs.LevelIndex].codename);
        this.weaponListPressCallback(this.weapons[CarrotPrefs.WeaponIndex].weaponCodename);


        SceneManager.LoadScene("MainGameplayScene");
    }

    /// <summary>
    /// Same launch sequence, used by CheckShouldRestart to go straight back into play with the
    /// saved selection.
    /// </summary>
    public void restartGame()
    {
        this.skinListPressCallback(skins[CarrotPrefs.SkinIndex].skinCodename);
        this.levelListPressCallback(levels[CarrotPrefs.LevelIndex].codename);
        this.weaponListPressCallback(weapons[CarrotPrefs.WeaponIndex].weaponCodename);

        SceneManager.LoadScene("MainGameplayScene");
    }

    /// <summary>
    /// Hides the mode panel and sets menuState back to LEVEL_SELECT.
    /// </summary>
    public void closeModePanel()
    {
        ModePanel.SetActive(false);
        this.menuState = MenuState.LEVEL_SELECT;
    }

    /// <summary>
    /// While a restart is pending the panel stays open; otherwise it closes and menuState becomes
    /// MODE.
    /// </summary>
    public void CloseHighScoresPanel()
    {
        if (!CarrotPrefs.ShouldRestart)
        {
            this.HighScoresPanel.SetActive(false);
            this.menuState = MenuState.MODE;
        }
    }

    /// <summary>
    /// Switches the carousel area to weapons and moves obrecz to the weapon position.
    /// </summary>
    public void weaponButton()
    {
        this.menuState = MenuState.WEAPON;

        this.obrecz.transform.localPosition = new Vector3(102.9f, 179f, 0f);
        this.HeroWeaponMenu.SetActive(true);
        this.LevelPanel.SetActive(false);
        this.HeroPanel.SetActive(false);
        this.WeaponPanel.SetActive(true);
    }

    public void heroButton()
    {
        // Fills the experience and rank texts before showing the hero carousel. The rank is
        // XPController.xpNumber of the stored experience, and the shown maximum is the limit for
        // that rank.
        PlayerExp.text = "Exp - " + CarrotPrefs.Exp_boy.ToString() + "/" + XPController.getMaxXPForLevel(XPController.xpNumber(CarrotPrefs.Exp_boy));
        levelInfo.text = "Rank " + XPController.xpNumber(CarrotPrefs.Exp_boy).ToString();
        this.menuState = MenuState.HERO;
        this.obrecz.transform.localPosition = new Vector3(-104f, 179f, 0f);
        this.HeroWeaponMenu.SetActive(true);
        this.LevelPanel.SetActive(false);
        this.HeroPanel.SetActive(true);
        this.WeaponPanel.SetActive(false);
    }

    /// <summary>
    /// Asks for confirmation; OK calls buyButton.
    /// </summary>
    public void preBuyButton()
    {
        GetComponent<SmallPopups>().showPopup("Are you sure you want to buy this item?", ButtonSet.OK_NO, buyButton);
    }
    /// <summary>
    /// Buys the middle item of the current screen, using the swipe control's currentValue rounded
    /// to an index. Nothing happens if the last draw reported the item as available. When the
    /// CoinShop call returns false, the info panel shows Insufficient Funds.
    /// </summary>
    public void buyButton()
    {
        if (this.menuState == MenuState.HERO)
        {
            if (!selectedSkinAvailable)
            {
                if (!CoinShop.unlockSkinWithCoins(this.skins[(int)Mathf.Round(skinSwipeCtrl.currentValue)]))
                {
                    InfoPanel.SetActive(true);
                    InfoText.text = "Insufficient Funds";
                }
            }
        }
        else if (this.menuState == MenuState.WEAPON)
        {
            if (!selectedWeaponAvailable)
            {
                if (!CoinShop.unlockWeaponWithCoins(this.weapons[(int)Mathf.Round(weaponSwipeCtrl.currentValue)]))
                {
                    InfoPanel.SetActive(true);
                    InfoText.text = "Insufficient Funds";
                }
            }
        }
        else if (this.menuState == MenuState.LEVEL_SELECT)
        {
            if (!selectedLevelAvailable)
            {
                Debug.Log(this.selectedLevelName + " " + this.selectedLevelAvailable);
                if (!CoinShop.unlockLevelWithCoins(this.levels[(int)Mathf.Round(levelSwipeCtrl.currentValue)]))
                {
                    InfoPanel.SetActive(true);
                    InfoText.text = "Insufficient Funds";
                }
            }
        }
    }
    /// <summary>
    /// Saves the middle item as the selection for the current screen; in any other state nothing is
    /// saved.
    /// </summary>
    public void equipButtonAction()
    {
        if (menuState == MenuState.HERO)
        {
            CarrotPrefs.SkinIndex = skinSwipeCtrl.currentValue;
        }
        else if (menuState == MenuState.WEAPON)
        {
            CarrotPrefs.WeaponIndex = weaponSwipeCtrl.currentValue;
        }
        else if (menuState == MenuState.LEVEL_SELECT)
        {
            CarrotPrefs.LevelIndex = levelSwipeCtrl.currentValue;
        }
    }
    /// <summary>
    /// Opens the shop and starts the countdown that keeps the ad button disabled during its six
    /// hour cooldown.
    /// </summary>
    public void shopButton()
    {
        this.menuState = MenuState.SHOP;
        StartCoroutine(shopTimer());
        ShopMenu.SetActive(true);
    }

    /// <summary>
    /// Shows the options panel; HeroPanel is also left active here.
    /// </summary>
    public void optionsButton()
    {
        this.menuState = MenuState.OPTIONS;
        this.MainMenu.SetActive(false);
        this.HeroWeaponMenu.SetActive(false);
        this.LevelPanel.SetActive(false);
        this.ShopMenu.SetActive(false);
        this.OptionsMenu.SetActive(true);
        this.HeroPanel.SetActive(true);
        this.WeaponPanel.SetActive(false);
        this.ModePanel.SetActive(false);
        this.HighScoresPanel.SetActive(false);
    }

    /*
     * Logika przycisku do wyjścia
     */
    private void goBack()
    {
        // Escape on the main screen quits the application; on any other listed screen it returns
        // to the main screen.
        switch (this.menuState)
        {
            case MenuState.MAIN:
                //exit
                Application.Quit();
                break;
            case MenuState.HERO:
            case MenuState.WEAPON:
            case MenuState.LEVEL_SELECT:
            case MenuState.SHOP:
            case MenuState.OPTIONS:
            case MenuState.MODE:
                this.goToMain();
                break;
        }
    }

    /// <summary>
    /// Sets the left click flag on the carousel control of the current screen; outside the three
    /// carousel screens it does nothing.
    /// </summary>
    public void swipeLeft()
    {
        switch (this.menuState)
        {
            case MenuState.HERO:
                skinSwipeCtrl.clickedLeft = true;
                break;
            case MenuState.WEAPON:
                weaponSwipeCtrl.clickedLeft = true;
                break;
            case MenuState.LEVEL_SELECT:
                levelSwipeCtrl.clickedLeft = true;
                break;
        }
    }

    /// <summary>
    /// Mirror of swipeLeft: sets the right click flag for the current carousel screen.
    /// </summary>
    public void swipeRight()
    {
        switch (this.menuState)
        {
            case MenuState.HERO:
                skinSwipeCtrl.clickedRight = true;
                break;
            case MenuState.WEAPON:
                weaponSwipeCtrl.clickedRight = true;
                break;
            case MenuState.LEVEL_SELECT:
                levelSwipeCtrl.clickedRight = true;
                break;
        }
    }
    /*
     * Logika kliknięcia na item wybranego poziomu
     * @param codename nazwa wybranego itemu
     */
    public void levelListPressCallback(string codename)
    {
        // Only writes the codename into requestObject; unlike the skin and weapon versions,
        // nothing is saved to PlayerPrefs.
        this.requestObject.requestLevelCodename = codename;
    }

    /// <summary>
    /// Writes the codename into requestObject and saves it under the chosesnSkin PlayerPrefs key.
    /// </summary>
    public void skinListPressCallback(string codename)
    {
        this.requestObject.requestSkinCodename = codename;
        PlayerPrefs.SetString("chosesnSkin", codename);
    }

    /// <summary>
    /// Writes the codename into requestObject and saves it under the chosesnWeapon PlayerPrefs key.
    /// </summary>
    public void weaponListPressCallback(string codename)
    {
        this.requestObject.requestWeaponCodename = codename;
        PlayerPrefs.SetString("chosesnWeapon", codename);
    }

    /// <summary>
    /// Keeps the saved start-from-checkpoint flag and toggleStatus in step with the toggle.
    /// </summary>
    public void startFromCheckpoint(bool value)
    {
        CarrotPrefs.StartCheckpoint = value;
        toggleStatus = value;
    }

    /// <summary>
    /// Offers the video unlock for the current hero or weapon. OK calls videoReward, and the
    /// listener unlocks the item only if the video completes.
    /// </summary>
    public void getForVideo()
    {
        if (menuState == MenuState.HERO)
        {
            GetComponent<SmallPopups>().showPopup("You must install FREE APP from Store to receive Hero. Watch AD, install and get your reward!", ButtonSet.OK_NO, videoReward);
        }
        if (menuState == MenuState.WEAPON)
        {
            GetComponent<SmallPopups>().showPopup("You must install FREE APP from Store to receive Weapon. Watch AD, install and get your reward!", ButtonSet.OK_NO, videoReward);
        }
    }
    /// <summary>
    /// If the placement is not loaded, starts a fetch and tells the player to try again.
    /// </summary>
    private void videoReward()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable("videoReward"))
        {
            Heyzap.HZIncentivizedAd.ShowWithOptions(new Heyzap.HZIncentivizedShowOptions { Tag = "videoReward" });
        }
        else
        {
            Heyzap.HZIncentivizedAd.Fetch("videoReward");
            GetComponent<SmallPopups>().showPopup("Ad could not be loaded. Check your internet connection and try again!", ButtonSet.OK);
        }
    }

    /// <summary>
    /// Armed by showLikeUs, so the gem reward is paid at most once for each time the prompt is
    /// armed.
    /// </summary>
    bool rewardForLike;
    /// <summary>
    /// When armed, pays 100 gems and records LikeUS; the page is opened in either case.
    /// </summary>
    public void goToFbFanpage()
    {
        if (rewardForLike)
        {
            rewardForLike = false;
            CarrotPrefs.LikeUS = true;
            CarrotPrefs.GemsAmout += 100;
        }
        Application.OpenURL("https://www.facebook.com/example-fanpage/");
    }

    public GameObject controlsToggle;
    /// <summary>
    /// Current controls choice, loaded from CarrotPrefs in Start.
    /// </summary>
    bool ControlsGotSwitched;
    /// <summary>
    /// Flips the choice and writes it to both the toggle and CarrotPrefs.
    /// </summary>
    public void SwitchControls()
    {
        if (ControlsGotSwitched)
        {
            ControlsGotSwitched = false;
        }
        else
        {
            ControlsGotSwitched = true;
        }
        controlsToggle.GetComponent<Toggle>().isOn = ControlsGotSwitched;
        CarrotPrefs.ControlsSwitched = ControlsGotSwitched;
    }

    public GameObject menuTutorial;

    #region HEYZAP_CODE
    static Heyzap.HeyzapAds.NetworkCallbackListener networkCallbackListener = null;
    static Heyzap.HZInterstitialAd.AdDisplayListener interstitialDisplayListener = null;

    /// <summary>
    /// Registers three ad callbacks. The network and interstitial listeners only log. The
    /// incentivized listener grants rewards by placement tag when a video completes and shows a
    /// notice when it does not.
    /// </summary>
    public void heyzapListener()
    {
        Heyzap.HeyzapAds.NetworkCallbackListener networkListener = delegate (string network, string callback)
        {
            if (callback.Equals("show"))
            {
                Debug.Log("The network: " + network + " showed an ad");
            }
        };
        Heyzap.HeyzapAds.SetNetworkCallbackListener(networkListener);

        Heyzap.HZInterstitialAd.AdDisplayListener interstitialListener = delegate (string adState, string adTag)
        {
            if (adState.Equals("show"))
            {

                Debug.Log("Ad showed!");
            }
            if (adState.Equals("hide"))
            {
                Debug.Log("Ad hided!");
            }
            if (adState.Equals("click"))
            {
                Debug.Log("User clicked on ad");
            }
            if (adState.Equals("failed"))
            {
                Debug.Log("Ad failed!");
            }
            if (adState.Equals("available"))
            {
                Debug.Log("Ad available!");
            }
            if (adState.Equals("fetch_failed"))
            {

                Debug.Log("Ad fetch fail!");
            }
        };
        Heyzap.HZInterstitialAd.SetDisplayListener(interstitialListener);

        Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            // The reward depends on the tag passed to ShowWithOptions: shop-reward, videoReward or
            // rewardForAd.
            if (adState.Equals("incentivized_result_complete"))
            {
                if (adTag.Equals("shop-reward"))
                {
                    // Grants 100 gems, disables the shop ad button and starts the six hour
                    // countdown from now.
                    Debug.Log("User watched entire video!");
                    GetComponent<SmallPopups>().showPopup("Thanks for watching!\nYou've been rewarded!\nYou can watch again in 6h.", ButtonSet.OK);
                    CarrotPrefs.GemsAmout += 100;
                    shopAdButton.GetComponent<Button>().interactable = false;
                    CarrotPrefs.lastTimeRewardWatched = DateTime.Now.Ticks;
                    StartCoroutine(shopTimer());
                }
                if (adTag.Equals("videoReward"))
                {
                    Debug.Log("video reward added");
                    // Unlocks the middle item using currentIndex and the availability flag set by
                    // the last draw. If the player has left the hero or weapon screen, nothing is
                    // unlocked.
                    if (this.menuState == MenuState.HERO)
                    {
                        if (!selectedSkinAvailable)
                        {
                            CoinShop.unlockSkin(skins[currentIndex].skinCodename);
                        }
                    }
                    if (this.menuState == MenuState.WEAPON)
                    {
                        if (!selectedWeaponAvailable)
                        {
                            CoinShop.unlockWeapon(weapons[currentIndex].weaponCodename);
                        }
                    }
                }
                if (adTag.Equals("rewardForAd"))
                {
                    Debug.Log("rewardForAd");
                    // Stamping the time starts the six hour cooldown that showAdForReward checks.
                    CarrotPrefs.lastRewardForAd = DateTime.Now.Ticks;
                    CarrotPrefs.CoinsAmount += 1000;
                    CarrotPrefs.GemsAmout += 100;
                }
            }
            // An incomplete video earns nothing, and a popup tells the player why.
            if (adState.Equals("incentivized_result_incomplete"))
            {
                Debug.Log("User is a cheater!");
                GetComponent<SmallPopups>().showPopup("You must watch whole video to be rewarded!", ButtonSet.OK);
            }
        };
        Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
    }

    /// <summary>
    /// Updates the countdown once per second until six hours have passed since
    /// lastTimeRewardWatched, then enables the ad button and ends.
    /// </summary>
    IEnumerator shopTimer()
    {
        while (true)
        {
            DateTime now = DateTime.Now;
            now = now.AddHours(-6);
            if (now.Ticks > CarrotPrefs.lastTimeRewardWatched)
            {
                this.shopAdButton.GetComponent<Button>().interactable = true;
                this.shopAdTimer.SetActive(false);
                break;
            }
            else
            {
                this.shopAdTimer.SetActive(true);
                // Ticks are 100 nanosecond units, so dividing by 10000000 gives whole seconds.
                // Since now is already six hours back, the difference is the time left: a reward
                // watched two hours ago leaves four hours and shows 04:00:00.
                TimeSpan timeSpan = TimeSpan.FromSeconds((CarrotPrefs.lastTimeRewardWatched - now.Ticks) / 10000000);
                string timeText = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                this.shopAdTimer.GetComponent<Text>().text = timeText;
                yield return new WaitForSeconds(1f);
            }
        }
    }
    #endregion /*HEYZAP_CODE*/

    #region DlugieMetody
    /// <summary>
    /// Builds the version label shown on the main screen.
    /// </summary>
    private string GetAppVersionText()
    {
        return "v." + Application.version;
    }

    /// <summary>
    /// Refreshes the stored list, then reports whether the last score beats its lowest entry; a
    /// score equal to the lowest does not qualify.
    /// </summary>
    private bool CheckHighScore()
    {
        CarrotPrefs.UpdateHighScores();

        var minScore = CarrotPrefs.HighScores.Min().score;

        return minScore < CarrotPrefs.LastScore;
    }

    /// <summary>
    /// Opens the high score panel under a name entry popup; OK calls OKSendHighScoreButton.
    /// </summary>
    private void PopupHighScores()
    {
        HighScoresButton();

        GetComponent<SmallPopups>().showPopup("You achieved a high score!\r\nEnter your name", ButtonSet.INPUT_OK, OKSendHighScoreButton);
    }

    #endregion DlugieMetody

    /// <summary>
    /// Stores the typed name with the last score, saves the list, then highlights and scrolls to
    /// the new entry. Time is paused here and resumed by backHighScoresPanel. Afterwards the
    /// restart check that Awake deferred runs: through WaitAndRestart if a restart is pending,
    /// otherwise at once.
    /// </summary>
    private void OKSendHighScoreButton()
    {
        Time.timeScale = 0;
        var inputHseName = GetComponent<SmallPopups>().input.text;
        if (inputHseName == null) inputHseName = string.Empty;
        // Names are cut to their first 10 characters.
        if (inputHseName.Length > 10) inputHseName = inputHseName.Substring(0, 10);
        var insertedHse = new CarrotPrefs.HighScoreItem { name = inputHseName, score = CarrotPrefs.LastScore };
        CarrotPrefs.HighScores.Add(insertedHse);
        CarrotPrefs.UpdateHighScores();
        CarrotPrefs.SaveHighScores();
        // Looked up after UpdateHighScores, so the highlight and the scroll use the entry's
        // position in the updated list.
        int idx = CarrotPrefs.HighScores.IndexOf(insertedHse);
        ListaHighScoresFiller.External_OnListItemClicked(idx);
        this.ListaHighScores.ScrollToListItem(idx, ListScrollRect.ListAnchor.Beginning, 0, 10000);
        this.isEnteringHighScores = false;
        if (CarrotPrefs.ShouldRestart)
            StartCoroutine(WaitAndRestart());
        else
            CheckShouldRestart();
    }
    /// <summary>
    /// Delays the restart so the new entry stays on screen before CheckShouldRestart reloads
    /// gameplay.
    /// </summary>
    IEnumerator WaitAndRestart()
    {
        yield return new WaitForSeconds(3f);
        CheckShouldRestart();
    }
}
