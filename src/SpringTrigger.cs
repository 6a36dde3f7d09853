/*
 * When an object tagged Player collides with this object, it pushes the player through
 * CharacterMovement.SpringForce, punches this object upward by dist after 0.1 s, and plays the
 * spring sound.
 */
using UnityEngine;

public class SpringTrigger : MonoBehaviour {

    public float springForce = 7;

    public float dist = 1;

    void OnCollisionEnter2D(Collision2D col){
        if(col.gameObject.tag == "Player") {
            CharacterMovement.cm.SpringForce(springForce);
            // The target is computed from the current local position plus dist on y, and the Punch
            // ease makes the motion overshoot and return.
            Go.to(transform,1, new GoTweenConfig().localPosition(new Vector3(transform.localPosition.x
            , transform.localPosition.y+dist,transform.localPosition.z),false).setDelay(.1f)
            .setEaseType(GoEaseType.Punch));
            AudioLibrary.al.SpringBoingSound();
        }
    }
}
