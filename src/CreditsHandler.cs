/*
 * Shows and hides the credits panel with a scale tween, and opens outside links. While the credits
 * are shown, canMinimizeApp is false, and the world carousel checks that flag before taking
 * swipes.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31.ZestKit;

public class CreditsHandler : MonoBehaviour
{
    public static CreditsHandler ch;
    public GameObject creditsPanel;
    public GameObject creditHolder;
    public Button creditsButton;
    public bool creditShown;
    public URLs urls;

    void Awake()
    {
        ch = this;
        creditShown = false;
        creditsPanel.SetActive(false);
    }

    void Update()
    {
        // Escape closes the credits only while they are shown.
        if (Input.GetKeyDown(KeyCode.Escape) && creditShown)
        {
            CloseCredits();
        }
    }

	public void ShowCredits()
    {
        // Credits open only on the game-over screen.
        if (!GameController.gc.gameover)
        {
            return;
        }

        // Closing the side panel and zeroing the holder's scale makes the panel grow from nothing
        // each time.
        ResetPanels();
        // Stops an unfinished closing tween so its callback doesn't hide the reopened panel.
        Go.killAllTweensWithTarget(creditHolder.transform);
        creditShown = true;
        GameController.gc.canMinimizeApp = false;
        creditsPanel.SetActive(true);
        Go.to(creditHolder.transform, 0.5f, new GoTweenConfig()
                    .scale(1).setEaseType(GoEaseType.BackOut));
    }

    /// <summary>
    /// The flags are cleared at once, but the panel is deactivated only when the shrink tween
    /// finishes.
    /// </summary>
    public void CloseCredits()
    {
        creditShown = false;
        GameController.gc.canMinimizeApp = true;
        Go.killAllTweensWithTarget(creditHolder.transform);
        Go.to(creditHolder.transform, 0.5f, new GoTweenConfig()
            .scale(0).onComplete(OnComplete).setEaseType(GoEaseType.BackIn));
    }

    void OnComplete(object obj)
    {
        creditsPanel.SetActive(false);
    }

    void ResetPanels()
    {
        WorldsSidePanelScript.wsp.ChangePosition(WorldsSidePanelScript.states.close);
        creditHolder.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// The world carousel uses this to disable the button during a world change.
    /// </summary>
    public void Interactable(bool isInteractable)
    {
        creditsButton.interactable = isInteractable;
    }

    #region website
    public void OpenFacebookSite()
    {
        OpenSite(URLs.facebook);
    }

    public void OpenWebSite()
    {
        OpenSite(URLs.website);
    }

    public void OpenInstagramSite()
    {
        OpenSite(URLs.instagram);
    }

    //general func to open links
    public void OpenSite(URLs ur)
    {
        string url = string.Empty;

        // Each option maps to a fixed link opened with Application.OpenURL; any other value opens
        // nothing.
        switch (ur)
        {
            case URLs.website:
                url = "http://www.studio.example";
                Application.OpenURL(url);
                break;
            case URLs.instagram:
                url = "https://www.instagram.com/examplestudio";
                Application.OpenURL(url);
                break;
            case URLs.facebook:
                url = "https://www.facebook.com/examplestudio";
                Application.OpenURL(url);
                break;
            default:
                break;
        }
    }
    //URL options
    public enum URLs
    {
        website,
        instagram,
        facebook,
    }
    #endregion
}
