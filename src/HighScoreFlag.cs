using UnityEngine;

/// <summary>
/// The new-best flag: grows in when enabled, shrinks away before disabling itself.
/// </summary>
public class HighScoreFlag : MonoBehaviour {

    void OnEnable() {
        Go.killAllTweensWithTarget(transform);
        transform.localScale = Vector3.zero;
        Go.to(transform, 0.5f, new GoTweenConfig().scale(1, false).setEaseType(GoEaseType.BackOut));
    }

    public void RemoveFlag() {
        Go.killAllTweensWithTarget(transform);
        Go.to(transform, 0.5f, new GoTweenConfig().scale(0, false).onComplete(OnRemove).setEaseType(GoEaseType.BackIn));
    }

    void OnRemove(object obj) {
        gameObject.SetActive(false);
    }
}
