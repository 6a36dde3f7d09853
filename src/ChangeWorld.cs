/*
 * Runs the world-selection carousel: a textured world object that a horizontal swipe or arrow key
 * spins to the previous or next world, wrapping at either end of the material list. A swipe first
 * updates worldIndex, the start button, the panels, the ship and the backgrounds, then tweens the
 * world part of a turn. That tween's callback swaps the material and finishes the turn, and the
 * last callback restores control and clears onChange. The onChange flag blocks further swipes and
 * keeps the start button disabled until the animation ends. Panel texts, lock state and the start
 * button all read the world data in GameMaster through worldIndex, so the index must be set before
 * any of them run.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;
using Prime31.ZestKit;


public class ChangeWorld : MonoBehaviour
{
    /// <summary>
    /// Single instance, set in Awake, so other scripts and the tween callbacks can reach this
    /// carousel.
    /// </summary>
    public static ChangeWorld change;
    /// <summary>
    /// One material per world; its Count also sets how many worlds the carousel cycles through, so
    /// it must match the world entries in GameMaster.
    /// </summary>
    public List<Material> mats = new List<Material>();

    /// <summary>
    /// Euler angles captured at the start of a swipe and shared by both tween stages, so both
    /// rotate from the same base.
    /// </summary>
    private float x, y, z;
    /// <summary>
    /// Start and latest touch positions of the current swipe, in screen pixels.
    /// </summary>
    private Vector2 fp, lp;
    /// <summary>
    /// Minimum horizontal travel in pixels for a touch to count as a swipe.
    /// </summary>
    public float measure = 80;

    public int worldIndex;
    public bool onChange;
    /// <summary>
    /// Only the first unlocked panel reveal gets a delay.
    /// </summary>
    private bool firstTime = true;

    public TMP_FontAsset chineseWhite;
    public TMP_FontAsset chineseBlack;
    public TextMeshPro scoreTextMesh;
    public TextMeshPro maxScoreTextMesh,
                       lockTextMesh,
                       levelStarsTextMesh,
                       underConstructionTextMesh;
    public GameObject scorePanel;
    public GameObject lockPanel;
    public GameObject underConstructionPanel;
    public GameObject worldPanel;
    public GameObject world;

    /// <summary>
    /// Smoothed accelerometer value that drives the texture's horizontal offset.
    /// </summary>
    private float xAcc;
    public Color lockColor;

    void Awake()
    {
        change = this;
    }

    void Start()
    {
        // Restores the last chosen world; AddAttemptToWorld(0) then refreshes the attempts label
        // without counting an attempt.
        worldIndex = GameMaster.worldIndex;
        GetComponent<Renderer>().material = mats[worldIndex];
        AddAttemptToWorld(0);
        CheckStartButton();
        SetWorldPanels();
        AstroManager.am.ChangeShip(worldIndex);
        world.GetComponent<CharacterRotation>().speed = GameMaster.worlds[worldIndex].rotSpeed;
        // Any default language other than English switches the text meshes to the Chinese font
        // assets, white on the score texts and black on the lock and construction texts.
        if (LanguageManager.Instance.defaultLanguage != "en")
        {
            scoreTextMesh.font = chineseWhite;
            maxScoreTextMesh.font = chineseWhite;
            levelStarsTextMesh.font =chineseWhite;
            lockTextMesh.font = chineseBlack;
            underConstructionTextMesh.font = chineseBlack;
        }
    }

    void Update()
    {
        // moving with accelerometer x axis
        xAcc = Mathf.Lerp(xAcc, Input.acceleration.x / 10, Time.deltaTime);
        // Lerp with Time.deltaTime as the fraction moves xAcc only a small share of the way each
        // frame, so tilt changes ease in; a reading of 1 gives a target offset of 0.1. Only the x
        // offset follows the tilt, and y is read back so it stays as it is.
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(xAcc,
                                                                            GetComponent<Renderer>().material.mainTextureOffset.y);
        // conditions for next world slide
        if (GameController.gc.gameover &&
            !onChange &&
            !GameController.gc.restartState &&
            GameController.gc.canMinimizeApp &&
            GameController.gc.mainCam.isActiveAndEnabled &&
            !DailyReward.dr.isRewardShown &&
            !CreditsHandler.ch.creditShown &&
            !StoreHandler.sh.storeShown &&
            !KeySmithClass.ksc.isKeySmithShown)
        {
            //testing with keyboard
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                // Swipes are only taken on the game-over screen while no world change, restart,
                // credits, store, daily reward or key smith view is open. Each path disables the
                // credits button and marks that a slide has happened before turning.
                CreditsHandler.ch.Interactable(false);
                GameMaster.isSlideYet = true;
                SwipeLeft();
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                CreditsHandler.ch.Interactable(false);
                GameMaster.isSlideYet = true;
                SwipeRight();
            }

            //swipe Left or swipe right
            if (Input.touchCount > 0)
            {
                // Only the first touch is tracked; fp and lp persist across frames, so the Began,
                // Moved and Ended frames combine into one swipe.
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    fp = touch.position;
                    lp = touch.position;
                }

                if (touch.phase == TouchPhase.Moved)
                {
                    lp = touch.position;
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    // A finger moving right gives a negative difference: fp.x 100 and lp.x 200
                    // give -100, which is past -80, so the carousel goes to the previous world.
                    // Travel of 80 pixels or less does nothing.
                    if (fp.x - lp.x < -measure)
                    {
                        CreditsHandler.ch.Interactable(false);
                        GameMaster.isSlideYet = true;
                        SwipeLeft();
                    }
                    else if (fp.x - lp.x > measure)
                    {
                        CreditsHandler.ch.Interactable(false);
                        GameMaster.isSlideYet = true;
                        SwipeRight();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps the requested index into the material range: with five materials, -1 becomes 4 and 5
    /// becomes 0. Only steps of one are handled as wraps, since -2 also maps to the last index.
    /// </summary>
    void WorldIndexCheck(int num)
    {
        if (num < 0)
        {
            worldIndex = mats.Count - 1;
        }
        else if (num >= mats.Count)
        {
            worldIndex = 0;
        }
        else
        {
            worldIndex = num;
        }
    }

    public void SwipeLeft()
    {
        // onChange is set first so the Update guard and CheckStartButton treat the world as
        // changing for the whole animation.
        onChange = true;
        GameController.gc.OnChangeWorld();
        // The local x holds the target index; the field angles are written through this.x below.
        int x = worldIndex - 1;
        WorldIndexCheck(x);
        CheckStartButton();
        SetWorldPanels();
        AstroManager.am.ChangeShip(worldIndex);
        CheckStartButton();
        BackgroundChanger.bc.ChangeBackgrounds();
        this.x = transform.localEulerAngles.x;
        this.y = transform.localEulerAngles.y;
        this.z = transform.localEulerAngles.z;
        // WorldRotation3D is switched off and older tweens on the transform are killed, so nothing
        // else moves the world while it spins; AtLast turns it back on.
        GetComponent<WorldRotation3D>().enabled = false;
        Go.killAllTweensWithTarget(transform);
        // First stage: a 0.4 second BackIn turn of 190 degrees about y, whose callback continues
        // the turn. Starting at y 0 this reaches -190, then AfterLeft takes it to -360, a full
        // turn.
        Go.to(transform, 0.4f, new GoTweenConfig()
                    .localEulerAngles(new Vector3(this.x, this.y - 190, this.z))
                    .onComplete(AfterLeft).setEaseType(GoEaseType.BackIn));
        // Camera and parent rotations ease back to zero at the same time as the spin.
        ResetWorldRotation();
        GameController.gc.CheckSlideToUnlock();
        WorldsSidePanelScript.wsp.ResetAll();
    }

    /// <summary>
    /// Second stage of a left swipe: shows the new world's material and tint, resets the run's
    /// attempt counter, then finishes the turn at base minus 360 over one second.
    /// </summary>
    void AfterLeft(object obj)
    {
        GetComponent<Renderer>().material = mats[worldIndex];
        GameController.gc.attempt = 0;
        AddAttemptToWorld(0);
        SetMaterialColor();
        Go.to(transform, 1f, new GoTweenConfig()
                    .localEulerAngles(new Vector3(this.x, this.y - 360, this.z))
                    .onComplete(AtLast).setEaseType(GoEaseType.BackOut));
    }

    /// <summary>
    /// Mirrors SwipeLeft, moving to the next index and turning the opposite way, to +190 and then
    /// +360 degrees.
    /// </summary>
    public void SwipeRight()
    {
        onChange = true;
        GameController.gc.OnChangeWorld();
        int x = worldIndex + 1;
        WorldIndexCheck(x);
        SetWorldPanels();
        AstroManager.am.ChangeShip(worldIndex);
        CheckStartButton();
        BackgroundChanger.bc.ChangeBackgrounds();
        this.x = transform.localEulerAngles.x;
        this.y = transform.localEulerAngles.y;
        this.z = transform.localEulerAngles.z;
        GetComponent<WorldRotation3D>().enabled = false;
        Go.killAllTweensWithTarget(transform);
        Go.to(transform, 0.4f, new GoTweenConfig()
                    .localEulerAngles(new Vector3(this.x, this.y + 190, this.z))
                    .onComplete(AfterRight).setEaseType(GoEaseType.BackIn));
        ResetWorldRotation();
        GameController.gc.CheckSlideToUnlock();
        WorldsSidePanelScript.wsp.ResetAll();
    }

    void AfterRight(object obj)
    {
        GetComponent<Renderer>().material = mats[worldIndex];
        GameController.gc.attempt = 0;
        AddAttemptToWorld(0);
        SetMaterialColor();
        Go.to(transform, 1f, new GoTweenConfig()
                    .localEulerAngles(new Vector3(this.x, this.y + 360, this.z))
                    .onComplete(AtLast).setEaseType(GoEaseType.BackOut));
    }

    /// <summary>
    /// Runs after the second stage: applies the new world's rotation speed, clears onChange, hands
    /// rotation back to WorldRotation3D and re-enables the start and credits buttons.
    /// </summary>
    void AtLast(object obj)
    {
        world.GetComponent<CharacterRotation>().speed = GameMaster.worlds[worldIndex].rotSpeed;
        onChange = false;
        GetComponent<WorldRotation3D>().enabled = true;
        CheckStartButton();
        CreditsHandler.ch.Interactable(true);
        GameController.gc.attempt = 0;
    }

    /// <summary>
    /// The start button is enabled only when the world is open and no world change is running.
    /// </summary>
    public void CheckStartButton()
    {
        if (WorldStarCheck())
        {
            if (onChange)
            {
                GameController.gc.startButton.interactable = false;
            }
            else
            {
                GameController.gc.startButton.interactable = true;
            }
        }
        else
        {
                GameController.gc.startButton.interactable = false;
        }
    }

    /// <summary>
    /// Coming-soon worlds never count as open; otherwise the total collected stars must reach
    /// neededStarToOpen, so 12 stars opens a world needing 12 but not one needing 13.
    /// </summary>
    public bool WorldStarCheck()
    {
        if (GameMaster.worlds[worldIndex].commingSoon)
        {
            return false;
        }
        else
        {
            return GameMaster.collectedStars >= GameMaster.worlds[worldIndex].neededStarToOpen;
        }
    }

    /// <summary>
    /// Shrinks the world panel to zero, and once it is hidden AfterSetWorld fills it for the
    /// current worldIndex and grows it back. Killing earlier tweens makes rapid swipes restart the
    /// shrink instead of stacking tweens.
    /// </summary>
    public void SetWorldPanels()
    {
        Go.killAllTweensWithTarget(worldPanel.transform);
        Go.to(worldPanel.transform, 0.5f, new GoTweenConfig()
                            .scale(0).onComplete(AfterSetWorld).setEaseType(GoEaseType.BackIn));
    }

    /// <summary>
    /// Chooses one of three panel states, under construction, score or locked, using the same order
    /// of checks as SetMaterialColor.
    /// </summary>
    private void AfterSetWorld(object obj)
    {
        if (GameMaster.worlds[worldIndex].commingSoon)
        {
            scorePanel.SetActive(false);
            lockPanel.SetActive(false);
            underConstructionPanel.SetActive(true);
            Go.to(worldPanel.transform, 0.5f, new GoTweenConfig()
                                .scale(1).setEaseType(GoEaseType.BackOut));
        }
        else if (GameMaster.collectedStars >= GameMaster.worlds[worldIndex].neededStarToOpen)
        {
            scorePanel.SetActive(true);
            lockPanel.SetActive(false);
            underConstructionPanel.SetActive(false);

            float delay;
            // The first open world shown after the scene starts waits 0.8 seconds before growing;
            // later ones grow at once.
            if (firstTime)
            {
                delay = 0.8f;
                firstTime = false;
            }
            else
            {
                delay = 0;
            }

            Go.to(worldPanel.transform, 0.5f, new GoTweenConfig()
                                .scale(1).setDelay(delay).setEaseType(GoEaseType.BackOut));

            SetScoreText();
            SetBestScoreText();
            change.SetLevelStars();
        }
        else
        {
            scorePanel.SetActive(false);
            lockPanel.SetActive(true);
            underConstructionPanel.SetActive(false);
            Go.to(worldPanel.transform, 0.5f, new GoTweenConfig()
                                .scale(1).setEaseType(GoEaseType.BackOut));
            string s1 = string.Empty;
            // The missing star count is wrapped in a bold font tag and inserted into the localized
            // template; needing 30 with 12 collected inserts 18.
            s1 = string.Format(LanguageManager.Instance.GetTextValue("needMoreToDiscover"),
                              "<font=\"PixelSplitter-Bold SDF\" material=\"PixelSplitter-Bold_Shadow SDF\">" +
                              (GameMaster.worlds[worldIndex].neededStarToOpen - GameMaster.collectedStars).ToString() +
                              "</font>");
            string s2 = string.Empty;
            // Only English gets the article before the localized world name.
            if (LanguageManager.Instance.defaultLanguage == "en")
            {
                s2 = "The ";
            }
            lockTextMesh.text = s1 + "\n" + s2 + LanguageManager.Instance.GetTextValue(GameMaster.worlds[worldIndex].name);
        }
    }

    /// <summary>
    /// Unlike WorldStarCheck, this ignores the coming-soon flag.
    /// </summary>
    public bool IsWorldOpen()
    {
        return GameMaster.collectedStars >= GameMaster.worlds[worldIndex].neededStarToOpen;
    }

    /// <summary>
    /// Before any best score exists the welcome text is shown; after that, the world's last score.
    /// </summary>
    public void SetScoreText()
    {
        if (GameMaster.worlds[worldIndex].bestScore > 0)
        {
            scoreTextMesh.text = LanguageManager.Instance.GetTextValue("last") + ": " +
                                 "<font=\"PixelSplitter-Bold SDF\">" + GameMaster.worlds[worldIndex].lastScore.ToString();
        }
        else
        {
            scoreTextMesh.text = LanguageManager.Instance.GetTextValue("welcomeTo");
        }
    }

    /// <summary>
    /// Shows progress in the current run as the score over the level's obstacle count, for example
    /// 7/20.
    /// </summary>
    public void SetScoreText(int score)
    {
        scoreTextMesh.text = "<font=\"PixelSplitter-Bold SDF\">" +
                             score.ToString() + "/" + LevelDesign.ld.GetLevelObstacleCount(worldIndex).ToString();
    }

    /// <summary>
    /// With high set, announces a new high score. Otherwise a best score at or above the obstacle
    /// count shows the conquered text (best 20 of 20), a lower best shows the number, and no score
    /// yet shows the world name.
    /// </summary>
    public void SetBestScoreText(bool high = false)
    {
        if (!high)
        {
            if (GameMaster.worlds[worldIndex].bestScore > 0)
            {
                if (LevelDesign.ld.GetLevelObstacleCount(worldIndex) <= GameMaster.worlds[worldIndex].bestScore)
                {
                    maxScoreTextMesh.text = LanguageManager.Instance.GetTextValue("conquered");
                }
                else
                {
                    maxScoreTextMesh.text = LanguageManager.Instance.GetTextValue("best") + ": " +
                                            "<font=\"PixelSplitter-Bold SDF\">" + GameMaster.worlds[worldIndex].bestScore.ToString();
                }
            }
            else
            {
                string s = string.Empty;

                if (LanguageManager.Instance.defaultLanguage == "en")
                {
                    s = "The ";
                }
                maxScoreTextMesh.text = s + LanguageManager.Instance.GetTextValue(GameMaster.worlds[worldIndex].name);
            }
        }
        else//new High score
        {
            maxScoreTextMesh.text = LanguageManager.Instance.GetTextValue("newScore");
        }
    }

    /// <summary>
    /// Shows collected over maximum stars until the maximum is reached, then shows the complete
    /// text and sets the world's completeStars flag.
    /// </summary>
    public void SetLevelStars()
    {
        if (GameMaster.worlds[worldIndex].collectedStar < GameMaster.worlds[worldIndex].maxStar)
        {
            levelStarsTextMesh.text = "<font=\"PixelSplitter-Bold SDF\">" + GameMaster.worlds[worldIndex].collectedStar + "/" + GameMaster.worlds[worldIndex].maxStar;
        }
        else
        {
            levelStarsTextMesh.text = LanguageManager.Instance.GetTextValue("complete");

            if (!GameMaster.worlds[worldIndex].completeStars)
            {
                GameMaster.worlds[worldIndex].completeStars = true;
            }
        }
    }
    /// <summary>
    /// Marks the current world as conquered; calling it again changes nothing.
    /// </summary>
    public void WorldComplete()
    {
        if (!GameMaster.worlds[worldIndex].conquered)
        {
            GameMaster.worlds[worldIndex].conquered = true;
        }
    }

    /// <summary>
    /// Tints the world material black for coming-soon worlds, white when open and lockColor while
    /// still locked.
    /// </summary>
    public void SetMaterialColor()
    {
        if (GameMaster.worlds[worldIndex].commingSoon)
        {
            GetComponent<Renderer>().material.color = Color.black;
        }
        else if (GameMaster.collectedStars >= GameMaster.worlds[worldIndex].neededStarToOpen)
        {

            GetComponent<Renderer>().material.color = Color.white;
        }
        else
        {
            GetComponent<Renderer>().material.color = lockColor;
        }
    }

    /// <summary>
    /// Stores the carousel's world as the one to play and saves the game data.
    /// </summary>
    public void OnStartGame()
    {
        GameMaster.worldIndex = worldIndex;
        GameMaster.gameMaster.Save();
    }

    /// <summary>
    /// The Punch ease bounces the scale toward 0.048 and back over one second.
    /// </summary>
    public void WorldPunch()
    {
        Go.to(transform, 1f, new GoTweenConfig()
                    .scale(0.048f)
                    .setEaseType(GoEaseType.Punch));
    }
    
    private void ResetWorldRotation()
    {
        Go.to(GameController.gc.mainCam.transform, 1.4f, new GoTweenConfig()
                    .localRotation(new Vector3(0f, 0f, 0f)).setEaseType(GoEaseType.BackInOut));
        Go.to(transform.parent, 1.4f, new GoTweenConfig()
                    .localRotation(new Vector3(0f, 0f, 0f)).setEaseType(GoEaseType.BackInOut));
    }

    /// <summary>
    /// Adds count to both the world's total and the current run's counter, then rewrites the
    /// attempts label; a count of 0 only refreshes it. Coming-soon worlds show the story text. On
    /// game over with no run attempts, the world's total is shown instead of the run count.
    /// </summary>
    public void AddAttemptToWorld(int count = 1)
    {
        GameMaster.worlds[worldIndex].attempt += count;
        GameController.gc.attempt += count;

        if (GameMaster.worlds[worldIndex].commingSoon)
        {
            GameController.gc.SetAttempt(LanguageManager.Instance.GetTextValue("story"));
        }else if (GameController.gc.gameover && GameController.gc.attempt == 0)
        {
            GameController.gc.SetAttempt(LanguageManager.Instance.GetTextValue("allAttempts") + ": " + GameMaster.worlds[worldIndex].attempt);
        }
        else
        {
            GameController.gc.SetAttempt(LanguageManager.Instance.GetTextValue("attempts") + ": " + GameController.gc.attempt);
        }
        GameController.gc.JumpCounter(0);
    }
}
