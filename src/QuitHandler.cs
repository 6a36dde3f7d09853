using UnityEngine;

/// <summary>
/// Quit prompt opened by Escape on the game-over screen. The scene wires its yes button to QuitYes
/// and its no button to QuitNo.
/// </summary>
public class QuitHandler : MonoBehaviour {

    public static QuitHandler _Instance;
    public GameObject quitPanel;
    public GameObject quitHolder;

    void Awake() {
        _Instance = this;
        // Hidden in Awake so the prompt never shows before ShowQuit.
        quitPanel.SetActive(false);
    }

    public void ShowQuit() {
        // Killing an unfinished close keeps its onComplete from hiding the prompt again.
        Go.killAllTweensWithTarget(quitHolder.transform);
        quitHolder.transform.localScale = Vector3.zero;
        quitPanel.SetActive(true);
        Go.to(quitHolder.transform, 0.5f, new GoTweenConfig()
            .scale(1).setEaseType(GoEaseType.BackOut));
    }

    public void QuitYes() {
        Application.Quit();
    }

    public void QuitNo() {
        Go.killAllTweensWithTarget(quitHolder.transform);
        Go.to(quitHolder.transform, 0.5f, new GoTweenConfig()
            .scale(0).onComplete(OnComplete).setEaseType(GoEaseType.BackIn));
    }

    void OnComplete(object obj) {
        quitPanel.SetActive(false);
    }
}
