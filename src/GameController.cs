/*
 * Runs the game's main loop: starting a run, counting jumps, stars, keys and score, handling
 * death, continue and world completion, and bringing the menu back afterwards. Most state lives in
 * static singletons: GameMaster holds persistent data and ChangeWorld holds the current world
 * index. This class mostly sequences calls to them and animates the UI with Go tweens. A run goes
 * OnRestart, then SpawnAgain, then play, and it ends in one of three ways: GameOverTrigger;
 * ContinueTheGame, which explodes the character and restarts after one second; or CompleteGame,
 * whose chained tween callbacks end in GameOverTrigger(false). Update, the pause methods and the
 * application callbacks all read the shared flags gameover, pause and completeStat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoEase;
using GoEase.Core;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake stores the instance in the static gc field, so other scripts reach it as
/// GameController.gc. If more than one instance exists, the last one to run Awake wins.
/// </summary>
public class GameController : MonoBehaviour {
    
    public delegate void OnMusicToggle();
    /// <summary>
    /// Raised after GameMaster.music has been flipped and the sprites saved, so listeners read the
    /// new value.
    /// </summary>
    public static event OnMusicToggle onMusicToggled;

    public delegate void OnSFXToggle();
    public static event OnSFXToggle onSFXToggled;

    public delegate void OnGameOver();
    /// <summary>
    /// Raised only from GameOverTrigger, so a continue that restarts directly never raises it.
    /// </summary>
    public static event OnGameOver gameOverEvent;

    public static GameController gc;
    public GameObject explodeParticle;
    public GameObject bloodParticle;
    public GameObject jumpParticle;
    public GameObject fireWorkParticle;
    public GameObject starParticle;
    /// <summary>
    /// Applied as the local position of the character's first child each time AfterSpawnCalled
    /// spawns it.
    /// </summary>
    public Vector2 spawnPosition = new Vector2(0, 6);
    public GameObject character;
    public GameObject completeLevelText;
    public List<Button> allButtons;
    public List<Button> defaultButtons;
    public Button startButton;
    public Button jackPotButton;
    public Button videoButton;
    public GameObject astro;
    public GameObject highScoreFlag;
    public GameObject fadeInPanel;
    public GameObject slidePanel;
    public Color startColor, endColor;
    /// <summary>
    /// gameover stays true from death until the next spawn coroutine starts. OnRestart does nothing
    /// unless it is true.
    /// </summary>
    public bool gameover = false, restartState = false;
    /// <summary>
    /// score is reset to zero on every restart. inGameJump counts jumps in the current run, while
    /// JumpCounter also adds to the global and per-world totals.
    /// </summary>
    public int score, inGameJump;
    public GameObject gameName;
    public Text nextLifeText;
    public int attempt;
    public Text jumpText;
    public Text startText;
    public Text keyText;
    public bool canRotate;
    public bool completeStat;
    public Vector3 onCompletePosition;
    public bool homePermission = true;
    public bool pause = false;
    public GameObject mainMusicGO;
    public GameObject playerParticle;
    public GameObject pausePanel;
    /// <summary>
    /// Gates the Escape quit prompt after game over. It is false while the jackpot camera is shown
    /// and during the one-second delay of a continue.
    /// </summary>
    public bool canMinimizeApp = true;
    
    [Header("Setting")]
    public Sprite musicOnSprite;
    public Sprite musicOffSprite;
    public Sprite sfxOnSprite;
    public Sprite sfxOffSprite;
    public Button musicButton;
    public Button sfxButton;
    public Button settingButton;
    public bool isSetting;
    public List<GameObject> subSettingButtons;
    bool isRateReady;
    bool onRate;
    bool worldIsCleared;
    public Camera mainCam;
    public Camera jackPotCam;
    public GameObject newNotification;
    GameObject lastCompleteObject;
    bool homePressed;
    /// <summary>
    /// Grows in Update until it reaches 5 seconds. homePressed then latches true and the timer
    /// stops growing.
    /// </summary>
    public float interstitialTimer;
    TimeSpan promoSecDelay;
    /// <summary>
    /// Counts rate popups actually shown this session. The post-death rate branch only fires while
    /// it is zero.
    /// </summary>
    int ratePopShow;
    /// <summary>
    /// Holds the body's velocity at pause time, because switching the body to Static discards it;
    /// resuming restores it.
    /// </summary>
    Vector2 pauseVelocity;

    public GameObject pauseBtn;

    /// <summary>
    /// Sets the singleton and forces the main camera on before any Start runs, so other scripts'
    /// Start methods can already use gc.
    /// </summary>
    void Awake() {
        gc = this;
        isSetting = false;
        mainCam.enabled = true;
        jackPotCam.enabled = false;
    }

    void Start() {
        PreStart();
        // Asks LifeManager to edit lives only when stored life is not already at maxLife.
        if (GameMaster.life != GameMaster.maxLife) {
            LifeManager.lm.LifeEditor(6);
        }

    }

    void Update() {

        // During a run, outside the double-jump tutorial and world completion, Escape toggles
        // pause and requests an interstitial each time. After game over it opens the quit prompt,
        // but only while canMinimizeApp allows it.
        if (Input.GetKeyDown(KeyCode.Escape) && !gameover && !GameMaster.doubleJumpTutorial && !completeStat) {
            PauseTheGame(false, true);
        } else if (Input.GetKeyDown(KeyCode.Escape) && canMinimizeApp && gameover) {
            QuitHandler._Instance.ShowQuit();
        }

        if (!homePressed && homePermission) {
            interstitialTimer += Time.deltaTime;
        }
        // Once homePressed latches true it never resets here, so the timer only ever runs for the
        // first five seconds of permission.
        if (interstitialTimer >= 5 && !homePressed) {
            homePressed = true;
        }
    }

    /// <summary>
    /// Puts the scene into menu state. Pause is cleared, the main camera is selected, the counters
    /// and labels are refreshed, every button is shrunk to zero, then ButtonSet tweens the visible
    /// ones back in and the fade panel is animated.
    /// </summary>
    void PreStart() {
        pause = false;
        ChangeCamera(true, false);
        // With a count of zero neither branch of GetKey changes the key total. It only clamps the
        // count, refreshes the label and the video-button labels, and checks achievements.
        GetKey(0);
        LifeManager.lm.StartCheck();
        SettingPositioning();
        CheckSlideToUnlock();
        // A zero count adds nothing and only sets the jump label for the current state.
        JumpCounter(0);
        startText.text = GameMaster.collectedStars.ToString();
        for (int i = 0; i < allButtons.Count; i++) {
            allButtons[i].transform.localScale = Vector2.zero;
        }
        ButtonSet();
        FadeIn();
    }

    void FadeIn() {
        fadeInPanel.SetActive(true);
        // Tweens the panel Image colour to endColor over one second with linear easing.
        Go.to(fadeInPanel.GetComponent<Image>(), 1, new GoTweenConfig().colorProp("color", endColor, false).setEaseType(GoEaseType.Linear));
    }

    public void NextLifeTextSetting(string next) {

    }

    public void SetAttempt(string text) {
        nextLifeText.text = text;
    }

    /// <summary>
    /// Adds count to the global total, the current world's total and the run total. A positive
    /// count shows the running "jumps" label. Zero or a negative count shows "..." for coming-soon
    /// worlds, the world's all-time jumps after game over, or the "go" text otherwise. Example:
    /// three jumps on a world that already had 40 leave inGameJump at 3 and the world's jumps at
    /// 43.
    /// </summary>
    public void JumpCounter(int count) {
        GameMaster.jumpCount += count;
        GameMaster.worlds[ChangeWorld.change.worldIndex].jumps += count;
        inGameJump += count;
        if (count > 0) {
            jumpText.text = LanguageManager.Instance.GetTextValue("jumps") + ": " + inGameJump;
        } else {
            if (GameMaster.worlds[ChangeWorld.change.worldIndex].commingSoon) {
                jumpText.text = "...";
            } else {
                if (gameover) {
                    jumpText.text = LanguageManager.Instance.GetTextValue("allJumps") + ": " + GameMaster.worlds[ChangeWorld.change.worldIndex].jumps;
                } else {
                    jumpText.text = LanguageManager.Instance.GetTextValue("go");
                }
            }
        }
    }

    /// <summary>
    /// Adds lives through LifeManager. If this happens on the game-over screen, it also swaps the
    /// video button back for the start button.
    /// </summary>
    public void ReFuel(int count) {
        LifeManager.lm.LifeEditor (count);
        if (gameover) {
            ChangeVideoButton();
        }
    }
	
	#region Terms And Menus
	
    /// <summary>
    /// Builds a fresh SpriteState that keeps each button's disabled and pressed sprites but
    /// replaces the highlighted sprite and the Image sprite with the on or off sprite. The struct
    /// is assigned by value, so reusing it for the SFX button does not touch the music button.
    /// Saving at the end persists the toggles.
    /// </summary>
    void SetSettingSprites() {
        SpriteState state;
        state = new SpriteState();

        if (GameMaster.music) {
            state.disabledSprite = musicButton.spriteState.disabledSprite;
            state.pressedSprite = musicButton.spriteState.pressedSprite;
            state.highlightedSprite = musicOnSprite;
            musicButton.gameObject.GetComponent<Image>().sprite = musicOnSprite;
            musicButton.spriteState = state;
        } else {
            state.disabledSprite = musicButton.spriteState.disabledSprite;
            state.pressedSprite = musicButton.spriteState.pressedSprite;
            state.highlightedSprite = musicOffSprite;
            musicButton.gameObject.GetComponent<Image>().sprite = musicOffSprite;
            musicButton.spriteState = state;
        }

        if (GameMaster.sfx) {
            state.disabledSprite = sfxButton.spriteState.disabledSprite;
            state.pressedSprite = sfxButton.spriteState.pressedSprite;
            state.highlightedSprite = sfxOnSprite;
            sfxButton.gameObject.GetComponent<Image>().sprite = sfxOnSprite;
            sfxButton.spriteState = state;
        } else {
            state.disabledSprite = sfxButton.spriteState.disabledSprite;
            state.pressedSprite = sfxButton.spriteState.pressedSprite;
            state.highlightedSprite = sfxOffSprite;
            sfxButton.gameObject.GetComponent<Image>().sprite = sfxOffSprite;
            sfxButton.spriteState = state;
        }
        GameMaster.gameMaster.Save();
    }

    public void MusicToggle() {
        // The flag is flipped before the sprites are set and saved, so both reflect the new
        // setting.
        GameMaster.music = !GameMaster.music;
        SetSettingSprites();

        if (onMusicToggled != null) {
            onMusicToggled();
        }
    }

    /// <summary>
    /// After notifying SFX listeners, this also raises the music event when music is off. That
    /// happens only when the SFX event has subscribers.
    /// </summary>
    public void SFXToggle() {
        GameMaster.sfx = !GameMaster.sfx;
        SetSettingSprites();
        if (onSFXToggled != null) {
            onSFXToggled();
            if (!GameMaster.music) {
                onMusicToggled();
            }
        }
    }

    /// <summary>
    /// Opening or closing settings also closes the worlds side panel if it is open, so the two
    /// menus are not shown together.
    /// </summary>
    public void SettingToggle() {
        isSetting = !isSetting;
        if (WorldsSidePanelScript.wsp.openState) {
            WorldsSidePanelScript.wsp.ChangePosition(WorldsSidePanelScript.states.close,GoEaseType.BackInOut);
        }
        SettingPositioning();
    }

    /// <summary>
    /// Sub-buttons are staggered by a tenth of a second per index: button 0 has no delay and button
    /// 3 waits 0.3 s. They grow to scale 1 when opening and shrink to 0 when closing.
    /// </summary>
    void SettingPositioning() {
        if (isSetting) {
            SetSettingSprites();
            for (int i = 0; i < subSettingButtons.Count; i++) {
                ChangSettingSubButtonsScale(subSettingButtons[i], 1,GoEaseType.BackOut, (float) i / 10);
            }
        } else {
            for (int i = 0; i < subSettingButtons.Count; i++) {
                ChangSettingSubButtonsScale(subSettingButtons[i], 0,GoEaseType.BackInOut, (float) i / 10);
            }
        }
    }

    /// <summary>
    /// Buttons are activated and made interactable even when shrinking to zero. Running tweens are
    /// killed first so an earlier open or close animation cannot fight the new one.
    /// </summary>
    void ChangSettingSubButtonsScale(GameObject go, float scal,GoEaseType ease, float delay) {
        go.GetComponent<Button>().interactable = true;
        go.SetActive(true);
        Go.killAllTweensWithTarget(go.transform);
        Go.to(go.transform, 0.5f, new GoTweenConfig().scale(scal, false).setDelay(delay).setEaseType(ease));
    }

    #endregion
    /// <summary>
    /// Raises the world's star count and caps it at maxStar. The global count, sound and save
    /// happen only when the cap was not exceeded. Example with maxStar 3: going from 2 to 3 adds a
    /// global star; going from 3 to 4 is reset to 3 and adds nothing.
    /// </summary>
    public void StarUp() {
        GameMaster.worlds[ChangeWorld.change.worldIndex].collectedStar++;
        if(GameMaster.worlds[ChangeWorld.change.worldIndex].collectedStar > GameMaster.worlds[ChangeWorld.change.worldIndex].maxStar) {
            GameMaster.worlds[ChangeWorld.change.worldIndex].collectedStar = GameMaster.worlds[ChangeWorld.change.worldIndex].maxStar;
        } else {
            CollectedStarUp();
        }
        ChangeWorld.change.SetLevelStars();
    }

    /// <summary>
    /// Adds count to the global star total, refreshes the label and pulses it, plays the star sound
    /// and saves immediately.
    /// </summary>
    public void CollectedStarUp(int count = 1) {
        GameMaster.collectedStars += count;
        startText.text = GameMaster.collectedStars.ToString();
        Go.to(startText.transform, 1, new GoTweenConfig().scale(0,false).setEaseType(GoEaseType.ElasticIn));
        AudioLibrary.al.PlayStarSound();
        GameMaster.gameMaster.Save();
    }

    /// <summary>
    /// Each call adds 10 points by default. ScoreUpTrigger(0) only refreshes the score text.
    /// </summary>
    public void ScoreUpTrigger(int inc = 10) {
        score += inc;
        ChangeWorld.change.SetScoreText(score);
    }

    /// <summary>
    /// Stops coroutines first, so a pending spawn or continue restart cannot bring the character
    /// back after death. It then records counters and achievements, hides the character and resets
    /// the camera. Next it shows the menu, raises gameOverEvent and picks at most one of rate
    /// popup, interstitial or promo. It ends by saving.
    /// </summary>
    public void GameOverTrigger(bool isBlooded=true) {
        StopAllCoroutines();

        WorldsSidePanelScript.wsp.ChangePosition(WorldsSidePanelScript.states.close,GoEaseType.BackOut);
        WorldsSidePanelScript.wsp.ResetAll();
        GameMaster.gameOverCount++;
        CheckSlideToUnlock();
        AchievementSystem.achSys.AchievementChecker();
        AchievementSystem.achSys.StarAchievementChecker();
        character.transform.GetChild(0).GetComponent<Rigidbody2D>().isKinematic = false;
        completeStat = false;
        gameover = true;
        CharacterMovement.cm.ResetJump(false);
        MusicManager.mm.SetMusic();
        // CheckMaxScore is evaluated first in this condition, so the best score is recorded even
        // for completed worlds. Only the flag sound and the camera mode depend on isBlooded.
        if (CheckMaxScore() && isBlooded) {
            AudioLibrary.al.FlagSound();
            MainCamPlayerFollower.mcpf.ChangeCameraSize(false, false, false);
        } else {
            MainCamPlayerFollower.mcpf.ChangeCameraSize(false, false, false,true);
        }
        CheckAdIsReady();
        isSetting = false;
        SettingPositioning();
        character.SetActive(false);
        if (isBlooded) {
            explodeParticle.SetActive(true);
            explodeParticle.GetComponent<BloodSpawner>().MakeBoom();
        }
        gameName.GetComponent<GameNameScript>().AnimateNameIn();
        ButtonSet();
        ShowPauseButton(false);
        if (gameOverEvent != null) {
            gameOverEvent();
        }
        MainCamPlayerFollower.mcpf.canFollow = false;
        
        // The branches are tried in order. Every 5th game, if the player has not rated and no
        // popup has shown yet, the rate popup wins; otherwise every 10th game shows an
        // interstitial; otherwise a promo is shown while promoCount is below promoMax. Example:
        // game 10 unrated with no popup yet takes the rate branch, not the interstitial.
        if (GameMaster.gamePlayed % 5 == 0 && GameMaster.rated == false && ratePopShow == 0) {
            ShowRateUsBtn();
        } else if (GameMaster.gamePlayed % 10 == 0) {
            AdvertisementScript.adClass.ShowInterstitial();
            GameMaster.dieCycle = 0;
        } else if (GameMaster.promoCount < GameMaster.promoMax) {
        
            GameMaster.promoCount++;
            // promoCount is already incremented, so a death where the promo SDK is not yet
            // initialised only starts it and still uses up one promo slot.
            if (AlvaRaSDK._Instance.initialized) {
                AlvaRaSDK._Instance.ShowPromo();
            } else {
                AlvaRaSDK._Instance.OnStart();
            }

        }

        // The banner stays on the menu; OnRestart hides it again.
        AdvertisementScript.adClass.ShowBannerAd(true, false);
        GameMaster.gameMaster.Save();
    }
    
    /// <summary>
    /// If an ad is ready and the test result passes, and any of GameOverTrigger's three post-death
    /// conditions holds, this falls back to a full GameOverTrigger so that popup, ad or promo can
    /// show. Otherwise it runs a shortened death: it records the score and achievements, explodes
    /// the character and restarts after one second without showing the menu.
    /// </summary>
    public void ContinueTheGame() {

        if (AdvertisementScript.adClass.IsAdReady && AdvertisementScript.adClass.TestResult) {
            if (GameMaster.gamePlayed % 5 == 0 && GameMaster.rated == false && ratePopShow == 0) {
                GameOverTrigger();
                return;
            } else if (GameMaster.gamePlayed % 10 == 0) {
                GameOverTrigger();
                return;
            } else if (GameMaster.promoCount < GameMaster.promoMax) {
                GameOverTrigger();
                return;
            }
        }

        if (CheckMaxScore()) {
            AudioLibrary.al.FlagSound();
        }
        GameMaster.gameMaster.Save();
        WorldsSidePanelScript.wsp.ResetAll();
        GameMaster.gameOverCount++;
        AchievementSystem.achSys.AchievementChecker();
        AchievementSystem.achSys.StarAchievementChecker();
        CharacterMovement.cm.ResetJump(false);
        completeStat = false;
        gameover = true;
        // gameover is set so OnRestart's guard passes later. canMinimizeApp blocks the quit prompt
        // during the one-second wait.
        canMinimizeApp = false;
        MusicManager.mm.SetMusic();

        character.SetActive(false);
        explodeParticle.SetActive(true);
        explodeParticle.GetComponent<BloodSpawner>().MakeBoom();

        MainCamPlayerFollower.mcpf.canFollow = false;
        MainCamPlayerFollower.mcpf.ChangeCameraSize(false, true, false);

        // A GameOverTrigger during this second would stop the coroutine through StopAllCoroutines.
        StartCoroutine(ContinueTheGameENum());

    }

    /// <summary>
    /// Waits one second of scaled time, re-enables the quit prompt and restarts the run through
    /// OnRestart.
    /// </summary>
    IEnumerator ContinueTheGameENum() {
        yield return new WaitForSeconds(1);
        canMinimizeApp = true;
        OnRestart();
    }

    /// <summary>
    /// The completeStat guard ignores repeated triggers. The completion is a chain of tween
    /// callbacks: this camera rotation leads to AfterCompleteZeroRotCam, then AfterCharacterArrive,
    /// then AfterAllComplete, which ends in GameOverTrigger(false). The first child of go is the
    /// object moved later.
    /// </summary>
    public void CompleteGame(GameObject go) {
        if (!completeStat) {
            lastCompleteObject = go;
            completeStat = true;
            canRotate = false;
            character.SetActive(false);
            bloodParticle.GetComponent<ParticleSystem>().Stop();
            Go.to(mainCam.transform, 2, new GoTweenConfig().localRotation(new Vector3(transform.localRotation.x, transform.localRotation.y, 0), false).onComplete(AfterCompleteZeroRotCam).setEaseType(GoEaseType.BounceInOut));
            // Centres the camera rig horizontally while keeping its height and depth.
            Go.to(mainCam.transform.parent, 2, new GoTweenConfig().localPosition(new Vector3(0, mainCam.transform.parent.localPosition.y, mainCam.transform.parent.localPosition.z), false).setEaseType(GoEaseType.SineInOut));
            // The label starts at zero scale and is popped in later by AfterCompleteZeroRotCam.
            completeLevelText.transform.localScale = Vector3.zero;

            MainCamPlayerFollower.mcpf.ChangeCameraSize(false, false, true);
        }
    }

    /// <summary>
    /// Go completion callbacks pass an object argument that these methods ignore. The first child
    /// of the completion object moves to local y of -onCompletePosition.y - 5 after a one-second
    /// delay; for example, a y of 20 ends at -25. The label shows the localised world name and
    /// "conquered" on two lines, tinted with the world's text colour.
    /// </summary>
    void AfterCompleteZeroRotCam(object obj) {
        MainCamPlayerFollower.mcpf.GoToPosition(onCompletePosition, 1.2f);
        AudioLibrary.al.EngineEndSound();
        jumpParticle.GetComponent<ParticleSystem>().Play();
        Go.to(lastCompleteObject.transform.GetChild(0).transform, 2, new GoTweenConfig().setDelay(1).setEaseType(GoEaseType.Spring).onComplete(AfterCharacterArrive).localPosition(new Vector3(0, -onCompletePosition.y - 5, 0), false));
        completeLevelText.GetComponent<TextMesh>().text = LanguageManager.Instance.GetTextValue(GameMaster.worlds[ChangeWorld.change.worldIndex].name) + "\n" + LanguageManager.Instance.GetTextValue("conquered");
        completeLevelText.GetComponent<TextMesh>().color = BackgroundChanger.bc.textcolors[ChangeWorld.change.worldIndex];
        Go.to(completeLevelText.transform, .2f, new GoTweenConfig().setDelay(2).scale(new Vector3(.064f, .064f, .064f), false).setEaseType(GoEaseType.BackOut));
    }

    /// <summary>
    /// Marks the world complete, clears obstacles, hides the arrived child and plays fireworks.
    /// After a three-second delay it returns the camera rig to (0, 0, -10), which triggers
    /// AfterAllComplete.
    /// </summary>
    void AfterCharacterArrive(object obj) {
        ChangeWorld.change.WorldComplete();
        SpawnObstacles.sobs.DestroyActiveObstacles();
        lastCompleteObject.transform.GetChild(0).gameObject.SetActive(false);
        AudioLibrary.al.BoomSound();
        fireWorkParticle.GetComponent<ParticleSystem>().Play(true);
        Go.to(mainCam.transform.parent, 1.5f, new GoTweenConfig().localPosition(new Vector3(0, 0, -10), false).setDelay(3).setEaseType(GoEaseType.BounceInOut).onComplete(AfterAllComplete));
        Go.to(completeLevelText.transform, 1, new GoTweenConfig().scale(.085f, false).setEaseType(GoEaseType.ElasticIn));
    }

    /// <summary>
    /// Grants one life and shows the flag and the daily reward, plus a flag sound when keys are at
    /// their maximum. It clears the label and finishes through GameOverTrigger(false), so no
    /// explosion plays.
    /// </summary>
    void AfterAllComplete(object obj) {
        LifeManager.lm.LifeEditor(1);
        highScoreFlag.SetActive(true);
        
        DailyReward dr = DailyReward.dr;
        dr.ShowReward(1);
        if (GameMaster.collectedKeys == GameMaster.maxCollectedKey) {
            AudioLibrary.al.FlagSound();
        }
        completeLevelText.GetComponent<TextMesh>().text = string.Empty;
        GameOverTrigger(false);
    }

    /// <summary>
    /// Default buttons pop in with delays of 0.05 s times (index + 1). With lives left the start
    /// button appears and the video button is hidden; with zero lives it is the reverse.
    /// </summary>
    void ButtonSet() {

        for (int i = 0; i < defaultButtons.Count; i++) {
            defaultButtons[i].interactable = true;
            Go.to(defaultButtons[i].transform, 0.5f, new GoTweenConfig().scale(1, false).setDelay((i + 1) * 0.05f).setEaseType(GoEaseType.BackOut));
        }

        if (GameMaster.life != 0) {
            ChangeWorld.change.CheckStartButton();
            Go.to(startButton.transform, 0.5f, new GoTweenConfig().scale(1, false).setDelay(0.05f).setEaseType(GoEaseType.BackOut));
            videoButton.transform.localScale = Vector2.zero;
        } else {
            videoButton.interactable = true;
            Go.to(videoButton.transform, 0.5f, new GoTweenConfig().scale(1, false).setDelay(0.05f).setEaseType(GoEaseType.BackOut));
            startButton.transform.localScale = Vector2.zero;
        }
    }

    /// <summary>
    /// Runs only after a death and only for an open world, so presses during a run are ignored.
    /// Counters, score, obstacles and buttons are reset before SpawnAgain places the character.
    /// </summary>
    public void OnRestart() {
        if (gameover && ChangeWorld.change.IsWorldOpen()) {
            GameMaster.firstTimePlay = false;
            AudioListener.volume = 1;
            inGameJump = 0;
            // This call still sees gameover as true. AfterSpawnCalled clears the flag and
            // refreshes the label again in the same frame.
            JumpCounter(0);
            ShowPauseButton(true);
            AdvertisementScript.adClass.ShowBannerAd(false, false);
            if(slidePanel.activeInHierarchy) {
                slidePanel.GetComponent<SlideToNextWorld>().PanelAnimatedOut();
            }
            // gamePlayed is incremented here; the modulo checks in GameOverTrigger and
            // ContinueTheGame read this value.
            GameMaster.gamePlayed++;
            ChangeWorld.change.AddAttemptToWorld(1);
            SpawnObstacles.sobs.DestroyActiveObstacles();
            score = 0;
            ScoreUpTrigger(0);
            ChangeWorld.change.SetBestScoreText();

            explodeParticle.GetComponent<BloodSpawner>().OnRestart();

            SpawnObstacles.sobs.SetLevel();

            // Tweens are killed first because ButtonSet's staggered pop-ins may still be running
            // after a quick restart.
            for (int i = 0; i < allButtons.Count; i++) {
                Go.killAllTweensWithTarget(allButtons[i].transform);
                allButtons[i].interactable = false;
                Go.to(allButtons[i].transform, 0.5f, new GoTweenConfig().scale(0, false).setDelay(((float) i) * 0.05f).setEaseType(GoEaseType.BackInOut));
            }

            WorldsSidePanelScript.wsp.ChangePosition(WorldsSidePanelScript.states.play,GoEaseType.BackInOut);
            highScoreFlag.GetComponent<HighScoreFlag>().RemoveFlag();
            gameName.GetComponent<GameNameScript>().AnimateNameOut();

            SpawnAgain();
            if (astro.activeInHierarchy) {

                AstroManager.am.FireTheEngine(ChangeWorld.change.worldIndex);
            }
            GameMaster.worlds[ChangeWorld.change.worldIndex].isPlayed = true;
            MusicManager.mm.SetMusic();

            MainCamPlayerFollower.mcpf.ChangeCameraSize(true,false,false);
        }
    }

    /// <summary>
    /// Clears obstacles, effects and the high-score flag so the next world starts without leftovers
    /// from the last one.
    /// </summary>
    public void OnChangeWorld() {
        SpawnObstacles.sobs.DestroyActiveObstacles();
        AudioLibrary.al.ChangeWorldSound();
        explodeParticle.GetComponent<BloodSpawner>().OnRestart();
        highScoreFlag.GetComponent<HighScoreFlag>().RemoveFlag();
    }

    /// <summary>
    /// Works like ButtonSet but without the stagger or hiding of the other button, and it also
    /// tries the rate popup.
    /// </summary>
    public void OnGameLoaded() {
        for (int i = 0; i < defaultButtons.Count; i++) {
            defaultButtons[i].interactable = true;
            Go.to(defaultButtons[i].transform, 0.5f, new GoTweenConfig().scale(1, false).setEaseType(GoEaseType.BackOut));
        }
        ShowRateUsBtn();
        if (GameMaster.life != 0) {
            ChangeWorld.change.CheckStartButton();
            Go.to(startButton.transform, 0.5f, new GoTweenConfig().scale(1, false).setDelay(0.05f).setEaseType(GoEaseType.BackOut));
        } else {
            videoButton.interactable = true;
            Go.to(videoButton.transform, 0.5f, new GoTweenConfig().scale(1, false).setDelay(0.05f).setEaseType(GoEaseType.BackOut));
        }
    }

    public void SpawnAgain() {
        StartCoroutine(AfterSpawnCalled());
    }

    /// <summary>
    /// gameover is cleared before the first yield, so it takes effect in the same frame as the
    /// call. When AstroManager reports IsFlied, the spawn waits one second. The character is then
    /// prepared, placed at spawnPosition, activated and has its jump and angles reset.
    /// </summary>
    IEnumerator AfterSpawnCalled() {
        gameover = false;
        canRotate = true;
        JumpCounter(0);
        if (AstroManager.am.IsFlied()) {
            yield return new WaitForSeconds(1);
        }
        CharacterCustomControl.ccc.PrepairCharacter();
        character.transform.GetChild(0).localPosition = spawnPosition;
        character.SetActive(true);
        CharacterMovement.cm.ResetJump(false);
        CharacterMovement.cm.ResetAngles();
        LifeManager.lm.LifeEditor(0);
        ChangeWorld.change.OnStartGame();
    }

    /// <summary>
    /// Always writes lastScore, then compares it strictly. Example with a best of 120: a score of
    /// 120 returns false; 121 becomes the new best, shows the flag, saves and returns true.
    /// </summary>
    public bool CheckMaxScore() {
        GameMaster.worlds[ChangeWorld.change.worldIndex].lastScore = score;
        if (GameMaster.worlds[ChangeWorld.change.worldIndex].lastScore > GameMaster.worlds[ChangeWorld.change.worldIndex].bestScore) {
            GameMaster.worlds[ChangeWorld.change.worldIndex].bestScore = GameMaster.worlds[ChangeWorld.change.worldIndex].lastScore;
            ChangeWorld.change.SetBestScoreText(true);
            highScoreFlag.SetActive(true);
            GameMaster.gameMaster.Save();
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Disables the button so one watch cannot be claimed twice, then refills lives to maxLife.
    /// </summary>
    public void OnWatchVideo() {
        videoButton.interactable = false;
        ReFuel(GameMaster.maxLife);
    }

    /// <summary>
    /// The video button's first three children are status labels: ad ready, ad not ready and no
    /// connection. Each branch shows exactly one of them. The button stays interactable in every
    /// case.
    /// </summary>
    public void CheckAdIsReady() {
        if (AdvertisementScript.adClass.TestResult) {
            VideoButtonTextScale(videoButton.transform.GetChild(2).gameObject, false); //No Internet
            if (AdvertisementScript.adClass.IsAdReady) { //Free
                VideoButtonTextScale(videoButton.transform.GetChild(0).gameObject, true);
                VideoButtonTextScale(videoButton.transform.GetChild(1).gameObject, false);
                videoButton.GetComponent<Button>().interactable = true;
            } else { //Ad Is Not Ready
                VideoButtonTextScale(videoButton.transform.GetChild(0).gameObject, false);
                VideoButtonTextScale(videoButton.transform.GetChild(1).gameObject, true);
                videoButton.GetComponent<Button>().interactable = true;


            }
        } else {
            videoButton.GetComponent<Button>().interactable = true;
            VideoButtonTextScale(videoButton.transform.GetChild(0).gameObject, false);
            VideoButtonTextScale(videoButton.transform.GetChild(1).gameObject, false);
            VideoButtonTextScale(videoButton.transform.GetChild(2).gameObject, true);
        }
    }

    /// <summary>
    /// Hiding is instant at zero scale, while showing pops in from the current scale.
    /// </summary>
    void VideoButtonTextScale(GameObject go, bool state) {
        if (state) {
            go.SetActive(state);
            Go.to(go.transform, 0.5f, new GoTweenConfig().scale(1, false).setEaseType(GoEaseType.BackOut));
        } else {
            go.SetActive(state);
            go.transform.localScale = Vector2.zero;
        }
    }

    /// <summary>
    /// Brings the start button back after a 0.4 s delay while the video button shrinks away.
    /// </summary>
    public void ChangeVideoButton() {
        ChangeWorld.change.CheckStartButton();
        Go.to(startButton.transform, 0.5f, new GoTweenConfig().scale(1, false).setDelay(0.4f).setEaseType(GoEaseType.BackOut));
        Go.to(videoButton.transform, 0.5f, new GoTweenConfig().scale(0, false).setEaseType(GoEaseType.BackInOut));
    }

    /// <summary>
    /// ratePopShow grows only when the popup is actually shown, so an unready ad leaves the rate
    /// branch open for later deaths.
    /// </summary>
    void ShowRateUsBtn() {
        if (!GameMaster.rated && AdvertisementScript.adClass.IsAdReady) {
            RateUsHandler._Instance.ShowRatePopUp();
            ratePopShow++;
        }
    }

    public void RateButtonClicked() {
        // onRate marks that the next regain of focus should count as a completed rating.
        onRate = true;
        string url = @"https://play.google.com/store/apps/details?id=com.example.game";
        OpenSite(url);
    }

    public void LikeButtonClicked() {
        string url;
        // Picks which social page to open from the device's system language.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
            url = "https://weibo.com/examplestudio";
        }
        else {
            url="https://www.facebook.com/examplestudio/";
        }
        OpenSite(url);
    }

    /// <summary>
    /// The first time the app regains focus after the rate button, the rated flag is set. This
    /// grants the character achievement, shows the notification, closes the popup and saves.
    /// Because rated is persisted, the grant happens only once.
    /// </summary>
    void OnApplicationFocus(bool hasFocus) {
        if (hasFocus && onRate) {
            onRate = false;
            if (!GameMaster.rated) {
                AchievementSystem.achSys.CharacterAchievement(FriendNameEnum.Friends.maxx.ToString());
                AudioLibrary.al.CreditsSound();
                GameMaster.rated = true;

                ShowNewNotification(true);
                RateUsHandler._Instance.CloseRatePopUp();

                GameMaster.gameMaster.Save();
            }
        }
    }

    public void ShowNewNotification(bool open) {
        if (open) {
            newNotification.SetActive(true);
        } else {
            newNotification.GetComponent<FriendZoneNewNotification>().RemoveNotif();
        }
    }

    public void OpenSite(string site) {
        Application.OpenURL(site);
    }

    public void OnGetStar(Vector2 vec, GameObject go) {
        // The star's index comes from the EnemyClass two parents up. Clearing that world's entry
        // marks the star as taken before the star count rises.
        int index = go.transform.parent.parent.GetComponent<EnemyClass>().objIndex;
        GameMaster.worldsStar[ChangeWorld.change.worldIndex][index] = false;
        starParticle.transform.position = vec;
        starParticle.GetComponent<ParticleSystem>().Play();
        StarUp();
    }

    /// <summary>
    /// Shows exactly one camera. Asking for both or neither falls back to the main camera.
    /// canMinimizeApp is false whenever the jackpot camera is requested.
    /// </summary>
    public void ChangeCamera(bool main, bool jack) {
        if (jack) {
            canMinimizeApp = false;
        } else {
            canMinimizeApp = true;
        }

        mainCam.enabled = main;
        jackPotCam.enabled = jack;
        mainCam.gameObject.SetActive(main);
        jackPotCam.gameObject.SetActive(jack);
        if(!main && !jack || main && jack) {
            mainCam.enabled = true;
            jackPotCam.enabled = false;
            mainCam.gameObject.SetActive(true);
            jackPotCam.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirrors the Escape rule but also allows calls after game over. In that case PauseTheGame
    /// forces pause false and runs its resume branch.
    /// </summary>
    public void InGamePause(bool withInterstitial) {
        if (!GameMaster.doubleJumpTutorial && !completeStat && !gameover) {
            PauseTheGame(false, withInterstitial);
        } else if (gameover) {
            PauseTheGame(false, withInterstitial);
        }
    }

    /// <summary>
    /// Existing tweens are killed so show and hide calls made close together do not overlap.
    /// Showing waits one second before growing.
    /// </summary>
    void ShowPauseButton(bool show) {
        if (show) {
            pauseBtn.GetComponent<Button>().interactable = true;
            Go.killAllTweensWithTarget(pauseBtn.transform);
            Go.to(pauseBtn.transform, 0.5f, new GoTweenConfig().scale(1, false).setDelay(1).setEaseType(GoEaseType.BackOut));
        } else {
            pauseBtn.GetComponent<Button>().interactable = false;
            Go.killAllTweensWithTarget(pauseBtn.transform);
            Go.to(pauseBtn.transform, 0.5f, new GoTweenConfig().scale(0, false).setEaseType(GoEaseType.BackInOut));
        }
    }

    /// <summary>
    /// Toggles pause, though it is always forced off after game over. Pausing hides the pause
    /// button, optionally shows the panel and an interstitial, pauses music and particles, and
    /// freezes the body. Resuming reverses each step.
    /// </summary>
    public void PauseTheGame(bool tutorial, bool showInter) {
        pause = !pause;
        if (gameover) {
            pause = false;
        }
        if (pause) {
            if (!tutorial) {
                pausePanel.SetActive(true);
            }
            if (showInter) {
                AdvertisementScript.adClass.ShowInterstitial();
            }
            mainMusicGO.GetComponent<AudioSource>().Pause();
            playerParticle.GetComponent<ParticleSystem>().Pause();
            // Velocity is read before switching the body to Static, because a static body loses
            // it.
            pauseVelocity = character.transform.GetChild(0).GetComponent<Rigidbody2D>().velocity;
            character.transform.GetChild(0).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            pauseBtn.SetActive(false);
        } else {
            pausePanel.SetActive(false);
            mainMusicGO.GetComponent<AudioSource>().Play();
            playerParticle.GetComponent<ParticleSystem>().Play();
            character.transform.GetChild(0).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            // The velocity stored at the last pause is restored after the body is dynamic again,
            // so motion continues from where it stopped.
            character.transform.GetChild(0).GetComponent<Rigidbody2D>().velocity = pauseVelocity;
            pauseBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the slide panel while the player has not slid yet, once the first game and the
    /// double-jump tutorial are over. Once sliding is done, a still-visible panel is animated out
    /// and the state saved.
    /// </summary>
    public void CheckSlideToUnlock() {
        if(!GameMaster.isSlideYet && !GameMaster.firstTimePlay && !GameMaster.doubleJumpTutorial) {
            slidePanel.SetActive(true);
        } else if(GameMaster.isSlideYet && slidePanel.activeInHierarchy) {
            slidePanel.GetComponent<SlideToNextWorld>().PanelAnimatedOut();
            GameMaster.gameMaster.Save();
        }
    }

    /// <summary>
    /// A positive count adds keys only while below the maximum, and a negative count removes them
    /// only while above zero. Both then clamp to the range 0 to maxCollectedKey and save. Example
    /// with a max of 5: 4 plus 3 becomes 7, is clamped to 5 and shows "MAX".
    /// </summary>
    public void GetKey(int count = 1) {
        if (count > 0 && GameMaster.collectedKeys < GameMaster.maxCollectedKey) {
            GameMaster.collectedKeys += count;
            Go.to(keyText.transform, 1, new GoTweenConfig().scale(0, false).setEaseType(GoEaseType.ElasticIn));
            if (count > 0) {
                AudioLibrary.al.KeySound();
            }
            GameMaster.gameMaster.Save();
        } else if (count < 0 && GameMaster.collectedKeys > 0) {
            GameMaster.collectedKeys += count;
            Go.to(keyText.transform, 1, new GoTweenConfig().scale(0, false).setEaseType(GoEaseType.ElasticIn));
            GameMaster.gameMaster.Save();
        }
        CheckAdIsReady();

        if (GameMaster.collectedKeys > GameMaster.maxCollectedKey) {
            GameMaster.collectedKeys = GameMaster.maxCollectedKey;
        } else if (GameMaster.collectedKeys <= 0) {
            GameMaster.collectedKeys = 0;
        }

        if (GameMaster.collectedKeys == GameMaster.maxCollectedKey) {
            keyText.text = "MAX";
        } else {
            keyText.text = GameMaster.collectedKeys.ToString();
        }
        AchievementSystem.achSys.KeyAchievementChecker();
    }

    /// <summary>
    /// When the app resumes during an active run that is not paused, it pauses, so the player
    /// returns to the pause panel. Resuming on the game-over screen checks the daily key reward
    /// instead.
    /// </summary>
    void OnApplicationPause(bool pauseStat) {
        if (!pauseStat && !pause && !gameover && !completeStat) {
            PauseTheGame(false, false);
        }
        if (gameover && !pauseStat) {
            DailyReward.dr.CheckForKey();
        }
    }
}
