/*
 * Plays a repeating three-stage shake on this object. Start snaps the transform to the start
 * scale, rotation and position. Every intervalTime seconds Update tweens scale and local position
 * out to scaleVal and positionVal over shakeTime1. When that tween ends, OnScale1_Complete punches
 * the rotation toward rotationVal over shakeTime2. When that ends, OnRotateComplete tweens all
 * three back to their start values over shakeTime3.
 */
using UnityEngine;

public class ShakeObjects : MonoBehaviour {

    public float intervalTime;

    public Vector3 scaleVal;
    public Vector3 startScale;

    public Vector3 rotationVal;
    public Vector3 startRot;

    public Vector3 positionVal;
    public Vector3 startPos;

    public float shakeTime1,shakeTime2,shakeTime3;

    private float tempTimer;

    void Start() {
       transform.localScale = startScale; 
       transform.localEulerAngles = startRot; 
       transform.localPosition = startPos; 
    }

    void Update() {
        tempTimer += Time.deltaTime;
        if(tempTimer >= intervalTime) {
            // The timer is reset to zero rather than reduced by intervalTime, so any time beyond
            // the interval in that frame is dropped.
            tempTimer = 0;
            Go.to(transform, shakeTime1, new GoTweenConfig().scale(scaleVal, false).localPosition(positionVal,false)
            .onComplete(OnScale1_Complete).setEaseType(GoEaseType.BackOut));
        }
    }

    public void OnScale1_Complete(object obj) {
        Go.to(transform, shakeTime2, new GoTweenConfig().localEulerAngles(rotationVal, false).setEaseType (GoEaseType.Punch)
        .onComplete (OnRotateComplete));
    }

    /// <summary>
    /// This is the last stage and chains nothing further, so the next cycle only starts from
    /// Update's timer.
    /// </summary>
    public void OnRotateComplete(object obj) {
        Go.to(transform, shakeTime3, new GoTweenConfig().scale(startScale, false).localPosition(startPos,false).localEulerAngles(startRot,false)
        .setEaseType(GoEaseType.BackIn));
    }

}
