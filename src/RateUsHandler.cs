using UnityEngine;

/// <summary>
/// Rate-us popup. The scene wires its rate button to GameController.gc.RateButtonClicked and its
/// close button to CloseRatePopUp.
/// </summary>
public class RateUsHandler : MonoBehaviour {

    public static RateUsHandler _Instance;
    public GameObject ratePanel;
    public GameObject rateHolder;

    void Awake() {
        _Instance = this;
        // Hidden in Awake so the panel never shows before ShowRatePopUp.
        ratePanel.SetActive(false);
    }

    public void ShowRatePopUp() {
        // Killing an unfinished close keeps its onComplete from hiding the panel again.
        Go.killAllTweensWithTarget(rateHolder.transform);
        rateHolder.transform.localScale = Vector3.zero;
        ratePanel.SetActive(true);
        Go.to(rateHolder.transform, 0.5f, new GoTweenConfig()
            .scale(1).setEaseType(GoEaseType.BackOut));
    }

    public void CloseRatePopUp() {
        Go.killAllTweensWithTarget(rateHolder.transform);
        Go.to(rateHolder.transform, 0.5f, new GoTweenConfig()
            .scale(0).onComplete(OnComplete).setEaseType(GoEaseType.BackIn));
    }

    void OnComplete(object obj) {
        ratePanel.SetActive(false);
    }
}
