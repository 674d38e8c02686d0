/*
 * Runs the start menu, in-game HUD, replay menu and scores. LoadLevel hides the start menu and
 * starts play, and showReplayMenu ends a run, stores a new best score and may show an ad.
 * ReplayLevel and HomeClick set a flag and fade the screen out; FadingCamera then resets the
 * player, level and camera while the screen is opaque and reveals either the HUD or the start
 * menu. The best score and candy count persist in PlayerPrefs under "Score" and "Candy".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class GUIManager : MonoBehaviour
{
    public UILabel score;
    public UILabel candy;
    public UILabel currentHudScore;
    public UILabel bestHudScore;
    public int currentScore;
    int previousScore;
    public GameObject menu;
    public GameObject ScoreHud;
    public GameObject ReplayMenu;
    public CanvasGroup hudAlpha;
    public GameObject fadingCamera;
    public GameObject reSkinMenu;
    public UIPanel fadingCameraAlpha;
    public PlayerController playerController;
    UIPanel menuAlpha;
    UnityADS ads;
    /// <summary>
    /// Counts replay menu showings since the last ad.
    /// </summary>
    int nmShowReplay;
    SoundsManager setSound;
    Cam cameraMain;
    LevelGenerator levelGenerator;
    public Share share;
    bool fadingCameraAlphaNull;
    /// <summary>
    /// homeClick and replayClick tell FadingCamera which screen to reveal after the reset.
    /// </summary>
    bool homeClick;
    bool replayClick;

    public virtual void Start()
    {
        this.setSound = GameObject.Find("Sounds").GetComponent<SoundsManager>();
        this.ads = this.GetComponent<UnityADS>();
        this.share = this.GetComponent<Share>();
        this.levelGenerator = Camera.main.GetComponent<LevelGenerator>();
        this.menuAlpha = this.menu.GetComponent<UIPanel>();
        this.playerController = GameObject.Find("Player").GetComponent<PlayerController>();
        this.cameraMain = Camera.main.GetComponent<Cam>();
        this.candy.text = PlayerPrefs.GetInt("Candy").ToString("0");
        // Creates the best-score entry with 0 on first launch.
        if (!PlayerPrefs.HasKey("Score")) {
            PlayerPrefs.SetInt("Score", 0);
            PlayerPrefs.Save();
        }
    }

    public virtual void newScore()
    {
        this.currentScore++;
        this.score.text = this.currentScore.ToString("0");
    }

    public virtual void newCandyScore()
    {
        // The candy count is incremented in PlayerPrefs directly, so candies carry across runs,
        // unlike currentScore.
        PlayerPrefs.SetInt("Candy", PlayerPrefs.GetInt("Candy") + 1);
        this.candy.text = PlayerPrefs.GetInt("Candy").ToString("0");
    }

    public virtual void LoadLevel()
    {
        TweenAlpha.Begin(this.menu, 0.5f, 0f);
        this.setSound.ClickSound();
        this.StartCoroutine(this.alphaIsNull());
        this.ScoreHud.SetActive(true);
        this.playerController.inGame = true;
        // CheckOutOfBounds runs as a coroutine owned by this component, not by the level
        // generator.
        StartCoroutine(this.levelGenerator.CheckOutOfBounds());
    }

    public virtual IEnumerator alphaIsNull()
    {
        while (this.menuAlpha.alpha > 0) yield return null;
        // The menu is set back to opaque only after it has faded to 0 and been hidden, so it is
        // fully visible when next enabled.
        this.menuAlpha.alpha = 1.0f;
        this.menu.SetActive(false);
    }

    public virtual void showReplayMenu()
    {
        this.nmShowReplay++;
        if (this.currentScore > PlayerPrefs.GetInt("Score")) {
            PlayerPrefs.SetInt("Score", this.currentScore);
            PlayerPrefs.Save();
        }
        // Range(1, 11) yields 1 to 10, so from the fourth showing since the last ad, each showing
        // has a 1-in-10 chance of an ad.
        if (UnityEngine.Random.Range(1, 11) == 1 && this.nmShowReplay > 3)
        {
            this.ads.ShowAd();
            this.nmShowReplay = 0;
        }
        this.fadingCamera.SetActive(true);
        this.levelGenerator.inGame = false;
        this.ScoreHud.SetActive(false);
        this.ReplayMenu.SetActive(true);
        this.currentHudScore.text = this.currentScore.ToString("0");
        this.bestHudScore.text = PlayerPrefs.GetInt("Score").ToString("0");
    }

    public virtual void ReplayLevel()
    {
        TweenAlpha.Begin(this.fadingCamera, 0.3f, 1f);
        this.setSound.ClickSound();
        this.replayClick = true;
        StartCoroutine(this.FadingCamera());
        this.ReplayMenu.SetActive(false);
    }

    public virtual IEnumerator FadingCamera()
    {
        while (this.fadingCameraAlpha.alpha < 1) yield return null;
        TweenAlpha.Begin(this.fadingCamera, 0.6f, 0);
        this.currentScore = 0;
        this.score.text = this.currentScore.ToString("0");
        this.playerController.addJointStart();
        this.levelGenerator.replayLevel();
        this.cameraMain.restartCam();
        if (this.homeClick) {
            this.homeClick = false;
            this.menu.SetActive(true);
        }
        if (this.replayClick) {
            this.replayClick = false;
            this.ScoreHud.SetActive(true);
            this.playerController.inGame = true;
        }
        while (this.fadingCameraAlpha.alpha > 0) yield return null;
        this.fadingCamera.SetActive(false);
        // Alpha is left at 0.36 once fadingCamera is hidden, so this is its value when it is next
        // shown.
        this.fadingCameraAlpha.alpha = 0.36f;
    }

    public virtual void HomeClick()
    {
        this.setSound.ClickSound();
        TweenAlpha.Begin(this.fadingCamera, 0.3f, 1f);
        this.homeClick = true;
        StartCoroutine(this.FadingCamera());
        this.ReplayMenu.SetActive(false);
    }

    public virtual void Rate()
    {
        Debug.Log(1);
        this.setSound.ClickSound();
        StartCoroutine(this.RateWait());
    }

    public virtual void GooglePlay()
    {
        this.setSound.ClickSound();
    }

    public virtual IEnumerator RateWait()
    {
        // The 0.2 s wait lets the click sound begin before Application.OpenURL hands off to the
        // page.
        yield return new WaitForSeconds(0.2f);
        Application.OpenURL("market://details?id=com.milelin.syrivio");
    }

    public virtual void ShareText()
    {
        this.setSound.ClickSound();
        StartCoroutine(this.ShareTextWait());
    }

    public virtual IEnumerator ShareTextWait()
    {
        yield return new WaitForSeconds(0.2f);
        // Shares currentScore as plain digits, with no other text added here.
        this.share.shareText(this.currentScore.ToString());
    }
}
