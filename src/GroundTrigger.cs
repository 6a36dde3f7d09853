using UnityEngine;

/// <summary>
/// The ground: the player landing on it may jump again.
/// </summary>
public class GroundTrigger : MonoBehaviour {

    void OnCollisionEnter2D(Collision2D col) {
        if (col.gameObject.tag == "Player") {
            CharacterMovement.cm.ResetJump(true);
        }
    }
}
