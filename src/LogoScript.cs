/*
 * Runs the splash screen: it picks the UI language, fades the panel, pops a row of name pieces in
 * and out, then fades back and loads scene 1 asynchronously with a fill bar. Tween completion
 * callbacks chain the steps: fade, AnimateNameIn, AnimateNameToGame, StartTheGame, LoadTheGame.
 * After timeToSkip seconds, a space press or new touch jumps straight to StartTheGame, and
 * nextStep keeps that jump from running twice.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoScript : MonoBehaviour
{
    public List<GameObject> gos;
    public GameObject fadePanel;
    public Color startColor,endColor;

    public Image worldBG, world;
    public GameObject loadingGo;
    bool isTouched;
    bool nextStep;

    float timer;
    public float timeToSkip;

    private void Awake()
    {
        SetLanguage();
    }
    private void SetLanguage()
    {
        // Simplified and Traditional Chinese get their own codes; every other system language
        // falls back to English. Each choice is set as both the current and the default language.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("zh-CHS");
            SmartLocalization.LanguageManager.Instance.defaultLanguage = "zh-CHS";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("zh-CHT");
            SmartLocalization.LanguageManager.Instance.defaultLanguage = "zh-CHT";
        }
        else
        {
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
            SmartLocalization.LanguageManager.Instance.defaultLanguage = "en";
        }

    }
    void Start()
    {
        loadingGo.SetActive(false);
        fadePanel.SetActive(true);

        fadePanel.GetComponent<Image>().color = startColor;

        Go.to(fadePanel.GetComponent<Image>(), 1f, new GoTweenConfig()
            .colorProp("color", endColor)
            .setEaseType(GoEaseType.Linear)
            .setDelay(0.2f)
            .onComplete(AnimateNameIn));
    }

    void Update()
    {
        timer += Time.deltaTime;
        // StartTheGame also sets nextStep, so a skip after the animation has already started the
        // game does nothing.
        if (GetTouch() && !nextStep && timer > timeToSkip)
        {
            StartTheGame(null);
            nextStep = true;
        }
    }

    void KillAllTwins()
    {
        for (int i = 0; i < gos.Count; i++)
        {
            Go.killAllTweensWithTarget(gos[i].transform);
        }
    }

    /// <summary>
    /// True on a space key press or when any touch is in its Began phase this frame; held touches
    /// count as false.
    /// </summary>
    public bool GetTouch()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            return true;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);

                    bool touchStarted = touch.phase == TouchPhase.Began;

                    if (touchStarted)
                    {
                        isTouched = true;
                        break;
                    }
                    else
                    {
                        isTouched = false;
                    }
                }
            }
            else
            {
                isTouched = false;
            }
        }

        return isTouched;

    }

    public void AnimateNameIn(object obj)
    {

        for (int i = 0; i < gos.Count; i++)
        {
            if (i < 70)
            {
                // Only the first 70 pieces get a random gray, with hue and saturation 0 and value
                // between 0.5 and 1.
                gos[i].GetComponent<Image>().color = UnityEngine.Random.ColorHSV(0f, 0f, 0, 0, 0.5f, 1);

            }
            // Delays grow by 0.01 s per index, so the last piece finishes last and only it carries
            // the callback. Example: with 40 pieces the last starts at 1.39 s and ends at 1.89 s.
            if ((gos.Count - 1) == i)
            {
                Go.to(gos[i].transform, 0.5f, new GoTweenConfig()
                .scale(1f)
                .setEaseType(GoEaseType.BackOut)
                .setDelay(i * 0.01f + 1f)
                .onComplete(AnimateNameToGame));
            }
            else
            {
                Go.to(gos[i].transform, 0.5f, new GoTweenConfig()
                .scale(1f)
                .setEaseType(GoEaseType.BackOut)
                .setDelay(i * 0.01f + 1f));
            }
        }
    }

    public void AnimateNameToGame(object obj)
    {
        for (int i = 0; i < gos.Count; i++)
        {
            // Same stagger, shrinking to zero; the last piece's completion starts the game.
            if ((gos.Count - 1) == i)
            {

                Go.to(gos[i].transform, 0.5f, new GoTweenConfig()
                .scale(0f)
                .setEaseType(GoEaseType.BackIn)
                .setDelay(i * 0.01f + 1f)
                .onComplete(StartTheGame));
            }
            else
            {
                Go.to(gos[i].transform, 0.5f, new GoTweenConfig()
                .scale(0f)
                .setEaseType(GoEaseType.BackIn)
                .setDelay(i * 0.01f + 1f));
            }
        }
    }

    void StartTheGame(object obj)
    {
        // Stops the name tweens, which are still running when this is reached by a skip.
        KillAllTwins();
        loadingGo.transform.localScale = Vector2.zero;
        loadingGo.SetActive(true);
        loadingGo.GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("pleaseWait");
        Go.to(loadingGo.transform, 0.5f, new GoTweenConfig()
                .scale(1f).setDelay(0.5f)
                .setEaseType(GoEaseType.BackOut));
        nextStep = true;

        // Fades the panel back to its starting colour before the scene load begins.
        Go.to(fadePanel.GetComponent<Image>(), 1f, new GoTweenConfig()
        .colorProp("color", startColor)
        .setEaseType(GoEaseType.Linear)
        .setDelay(0.2f)
        .onComplete(LoadTheGame));
    }

    void LoadTheGame(object obj)
    {
        worldBG.gameObject.SetActive(true);
        // Started by name, so the coroutine method must keep the name Loading.
        StartCoroutine("Loading");
    }
    IEnumerator Loading()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(1);

        while (!async.isDone)
        {
            // The bar follows the load operation's progress from 0 toward 1 until it reports done.
            world.fillAmount = async.progress;
            yield return null;
        }
    }
}
