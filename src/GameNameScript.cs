using UnityEngine;

/// <summary>
/// The title: shown on the menu, hidden during a run.
/// </summary>
public class GameNameScript : MonoBehaviour {

    public void AnimateNameIn() {
        Go.killAllTweensWithTarget(transform);
        Go.to(transform, 0.5f, new GoTweenConfig().scale(1, false).setEaseType(GoEaseType.BackOut));
    }

    public void AnimateNameOut() {
        Go.killAllTweensWithTarget(transform);
        Go.to(transform, 0.5f, new GoTweenConfig().scale(0, false).setEaseType(GoEaseType.BackIn));
    }
}
