using UnityEngine;

/// <summary>
/// The star, first child of an obstacle's "StarHolder": the player touching it collects it.
/// </summary>
public class StarTrigger : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "Player") {
            GameController.gc.OnGetStar(transform.position, gameObject);
            gameObject.SetActive(false);
        }
    }
}
