/*
 * Shows an end-of-level summary panel that fades in and counts its numbers up from zero. Static
 * counters collect kills, gems and the level name during play from other scripts;
 * resetKillsAndGems clears them. ShowEndPanel calls setData to snapshot those counters and the
 * values held by GameControl, XPController and CarrotPrefs into instance fields. It then sets the
 * title, fades the panel in with ChangeElementsAlpha and starts AnimNumbers, which runs one
 * counting coroutine per text plus the rank-up banner. The buttons call GotoMenu or Restart, which
 * differ only in the CarrotPrefs.ShouldRestart flag they set before exiting to the menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class EndGamePanelScript : MonoBehaviour {
    /// <summary>
    /// Length in seconds of the fades and count-ups, and the delay before the rank-up banner
    /// appears.
    /// </summary>
    private const float ANIM_TIME = 1;

    public GameObject endGamePanel;

    public GameObject resumeButton;
    public GameObject restartButton;
    public GameObject board;
    public GameObject topPanel;


    public Text title;

    public Text levelXP;
    public Text totalXP;
    public Text totalXPLevelUP;
    public Text coins;
    public Text totalCoins;
    public Text gems;
    public Text totalGems;
    public Text enemiesKilled;
    public Text height;
    public Text points;

    public Text levelXPTitle;
    public Text totalXPTitle;
    public Text coinsTitle;
    public Text totalCoinsTitle;
    public Text gemsTitle;
    public Text totalGemsTitle;
    public Text enemiesKilledTitle;
    public Text heightTitle;
    public Text pointsTitle;

    /// <summary>
    /// These statics are shared by every instance and outlive scene loads, so they stay at their
    /// last values until resetKillsAndGems is called.
    /// </summary>
    [HideInInspector]
    private static int enemyKilled;
    [HideInInspector]
    private static int gemsAmount;

    /// <summary>
    /// Built up by setLevelName and shown as the first line of the title.
    /// </summary>
    private static string levelName = string.Empty;

    /// <summary>
    /// Snapshot filled by setData and read by AnimNumbers, so setData must run first.
    /// </summary>
    private int levelXPNumber;
    private int totalXPNumber;
    private int coinsNumber;
    private int totalCoinsNumber;
    private int gemsNumber;
    private int totalGemsNumber;
    private int enemiesKilledNumber;
    private int heightNumber;
    private int pointsNumber;
    private int nextLevelGemsAmount;
    private string totalXPLevelUPText;

    /// <summary>
    /// Resets time scale, makes every element transparent so the later fade starts from zero, and
    /// hides the panel until ShowEndPanel runs.
    /// </summary>
    void Awake() {
        DOTween.Init();
        Time.timeScale = 1;
        SetStartAlpha();
        endGamePanel.SetActive(false);
    }

    /// <summary>
    /// Runs as a coroutine. The 1.5 second wait uses scaled time, so the delay is measured in game
    /// time. The fades and count-ups that follow are started with time scale back at 1.
    /// </summary>
    public IEnumerator ShowEndPanel(bool isCompleted) {
        // Each call adds the level XP to the stored total again, so this should run only once per
        // level.
        setData();
        yield return new WaitForSeconds(1.5f);
        Time.timeScale = 0;
        if (isCompleted) {
            title.text = string.Format("{0}\nCompleted",levelName);
        }
        else {
            title.text = string.Format("{0}\nFailed", levelName);
        }
        endGamePanel.SetActive(true);
        ChangeElementsAlpha(1);
        Time.timeScale = 1;
        GameControl.Instance.playerInstance.GetComponent<PlayerAnimator>().PlayBlend("Wave");
        StartCoroutine(AnimNumbers());
    }



    public void CloseEndPanel() {
        Time.timeScale = 1;
        endGamePanel.SetActive(false);
    }


    public void GotoMenu() {
        CarrotPrefs.ShouldRestart = false;
        GameControl.Instance.msg_exitToMenu();
    }

    public void Restart() {
        CarrotPrefs.ShouldRestart = true;
        GameControl.Instance.msg_exitToMenu();
    }


    /// <summary>
    /// Gems collected in the level; setData adds the rank-up bonus on top when building the shown
    /// gem count.
    /// </summary>
    public static void addGems(int number) {
        gemsAmount += number;
    }

    public static void addKilledEnemy(int number) {
        enemyKilled += number;
    }

    public static void resetKillsAndGems() {
        gemsAmount = 0;
        enemyKilled = 0;
        levelName = string.Empty;
    }

    public static int getKilledEnemy() {
        return enemyKilled;
    }

    /// <summary>
    /// Appends rather than replaces, so the shown name is just the passed string only if
    /// resetKillsAndGems ran before.
    /// </summary>
    public static void setLevelName(string name) {
        levelName+= name;
    }

    private void setData() {
        nextLevelGemsAmount = XPController.getNextLevelGems();
        totalXPLevelUPText = string.Format("Rank UP + {0} gems", nextLevelGemsAmount);


        // The shown gem count includes the rank-up reward: 3 gems picked up plus a 10-gem rank
        // bonus shows 13.
        gemsNumber = (gemsAmount + nextLevelGemsAmount);

        levelXPNumber = XPController.getTmpXP();
        // Total XP is read back after the add, so totalXPNumber already includes this level's XP.
        CarrotPrefs.Exp_boy += levelXPNumber;
        totalXPNumber = CarrotPrefs.Exp_boy;
        coinsNumber = GameControl.Instance.getCoins();
        totalCoinsNumber = CarrotPrefs.CoinsAmount;
        totalGemsNumber = CarrotPrefs.GemsAmout;
        enemiesKilledNumber = enemyKilled;
        heightNumber = GameControl.Instance.getHeight();
        pointsNumber = GameControl.Instance.getPoints();
    }

    /// <summary>
    /// Shows the banner only when XPController reports gems for the next rank. After ANIM_TIME it
    /// scales the text to 1.2 and lifts it 70 units over 3 seconds, then fades it out in 0.3
    /// seconds. SetUpdate(true) keeps these tweens running regardless of time scale.
    /// </summary>
    private IEnumerator LevelUPAnimation(float value) {
        if (nextLevelGemsAmount > 0) {
            yield return new WaitForSeconds(ANIM_TIME);
            totalXPLevelUP.text = totalXPLevelUPText;
            totalXPLevelUP.transform.DOScale(1.2f, 3.0f).SetUpdate(true);
            totalXPLevelUP.transform.DOLocalMoveY((totalXPLevelUP.transform.localPosition.y + 70), 3.0f, false).SetUpdate(true);
            yield return new WaitForSeconds(3);
            totalXPLevelUP.DOColor(new Color(1, 1, 1, 0), 0.3f).SetUpdate(true);
        }

        yield return null;
    }

    /// <summary>
    /// Counts the text from 0 to number over time seconds in fixed steps. With number 250 and time
    /// 1, after 0.4 seconds frac is 0.4 and the text reads 100 plus the suffix.
    /// </summary>
    private IEnumerator NumberAnimation(Text target, string suffix, int number, float time) {
        float accumulator = 0.0f;
        while (true) {
            yield return new WaitForFixedUpdate();

            accumulator += Time.fixedDeltaTime;
            // Clamping makes the last step land exactly on frac 1, so the final text is always the
            // full number before the loop exits.
            accumulator = Mathf.Clamp(accumulator, 0.0f, time);
            float frac = accumulator / time;
            target.text = Mathf.RoundToInt(frac * number)+suffix;

            if (accumulator >= time)
                break;
        }
    }


    /// <summary>
    /// Starts every count-up at once so they finish together after ANIM_TIME.
    /// </summary>
    private IEnumerator AnimNumbers() {
        StartCoroutine(NumberAnimation(levelXP, string.Empty, levelXPNumber, ANIM_TIME));
        // The suffix shows the XP needed for the level matching the updated total, giving text
        // like 340/500.
        StartCoroutine(NumberAnimation(totalXP, "/"+XPController.getMaxXPForLevel(XPController.xpNumber(CarrotPrefs.Exp_boy)), totalXPNumber, ANIM_TIME));
        StartCoroutine(NumberAnimation(coins, string.Empty, coinsNumber, ANIM_TIME));
        StartCoroutine(NumberAnimation(totalCoins, string.Empty, totalCoinsNumber, ANIM_TIME));
        StartCoroutine(NumberAnimation(gems, string.Empty, gemsNumber, ANIM_TIME));
        StartCoroutine(NumberAnimation(totalGems, string.Empty, totalGemsNumber, ANIM_TIME));
        StartCoroutine(NumberAnimation(enemiesKilled, string.Empty, enemiesKilledNumber, ANIM_TIME));
        StartCoroutine(NumberAnimation(height, "%", heightNumber, ANIM_TIME));
        StartCoroutine(NumberAnimation(points, string.Empty, pointsNumber, ANIM_TIME));
        StartCoroutine(LevelUPAnimation(ANIM_TIME));
        yield return null;
    }


    /// <summary>
    /// Fades all elements toward the given value. Buttons get value for both colour and alpha, so 1
    /// gives opaque white. Board and top panel keep 0.69 alpha. Texts keep their blue tint and only
    /// change alpha.
    /// </summary>
    private void ChangeElementsAlpha(float value) {
        resumeButton.GetComponent<Image>().DOColor(new Color(value, value, value, value), ANIM_TIME).SetUpdate(true);
        restartButton.GetComponent<Image>().DOColor(new Color(value, value, value, value), ANIM_TIME).SetUpdate(true);
        board.GetComponent<Image>().DOColor(new Color(value, value, value, 0.69f), ANIM_TIME).SetUpdate(true);
        topPanel.GetComponent<Image>().DOColor(new Color(value, value, value, 0.69f), ANIM_TIME).SetUpdate(true);

        title.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);

        levelXP.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        levelXPTitle.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        totalXP.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        totalXPLevelUP.DOColor(new Color(1, 1, 1, value), ANIM_TIME).SetUpdate(true);
        totalXPTitle.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);

        coins.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        coinsTitle.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        totalCoins.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        totalCoinsTitle.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);

        gems.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        gemsTitle.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        totalGems.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        totalGemsTitle.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);

        enemiesKilled.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        enemiesKilledTitle.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        height.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        heightTitle.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);

        points.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
        pointsTitle.DOColor(new Color(0.24f, 0.71f, 1, value), ANIM_TIME).SetUpdate(true);
    }

    /// <summary>
    /// Sets the starting colours that ChangeElementsAlpha fades from. Images start fully
    /// transparent black, and texts start transparent in their final tint.
    /// </summary>
    private void SetStartAlpha() {
        endGamePanel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        resumeButton.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        restartButton.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        board.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        topPanel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        title.color = new Color(0.24f, 0.71f, 1, 0);

        levelXP.color = new Color(0.24f, 0.71f, 1, 0);
        levelXPTitle.color = new Color(0.24f, 0.71f, 1, 0);

        totalXP.color = new Color(0.24f, 0.71f, 1, 0);
        totalXPLevelUP.color = new Color(1, 1, 1, 0);
        totalXPTitle.color = new Color(0.24f, 0.71f, 1, 0);

        coins.color = new Color(0.24f, 0.71f, 1, 0);
        coinsTitle.color = new Color(0.24f, 0.71f, 1, 0);
        totalCoins.color = new Color(0.24f, 0.71f, 1, 0);
        totalCoinsTitle.color = new Color(0.24f, 0.71f, 1, 0);

        gems.color = new Color(0.24f, 0.71f, 1, 0);
        gemsTitle.color = new Color(0.24f, 0.71f, 1, 0);
        totalGems.color = new Color(0.24f, 0.71f, 1, 0);
        totalGemsTitle.color = new Color(0.24f, 0.71f, 1, 0);

        enemiesKilled.color = new Color(0.24f, 0.71f, 1, 0);
        enemiesKilledTitle.color = new Color(0.24f, 0.71f, 1, 0);

        height.color = new Color(0.24f, 0.71f, 1, 0);
        heightTitle.color = new Color(0.24f, 0.71f, 1, 0);
        points.color = new Color(0.24f, 0.71f, 1, 0);
        pointsTitle.color = new Color(0.24f, 0.71f, 1, 0);
    }

}
