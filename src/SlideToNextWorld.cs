using UnityEngine;

/// <summary>
/// The "slide to the next world" hint: grows in when enabled, shrinks away before disabling itself.
/// </summary>
public class SlideToNextWorld : MonoBehaviour {

    void OnEnable() {
        Go.killAllTweensWithTarget(transform);
        transform.localScale = Vector3.zero;
        Go.to(transform, 0.5f, new GoTweenConfig().scale(1, false).setEaseType(GoEaseType.BackOut));
    }

    public void PanelAnimatedOut() {
        Go.killAllTweensWithTarget(transform);
        Go.to(transform, 0.5f, new GoTweenConfig().scale(0, false).onComplete(OnAnimatedOut).setEaseType(GoEaseType.BackIn));
    }

    void OnAnimatedOut(object obj) {
        gameObject.SetActive(false);
    }
}
