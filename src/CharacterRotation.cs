using UnityEngine;

/// <summary>
/// On the character's pivot: turns the character around the world while a run is live.
/// ChangeWorld sets speed from the world's rotSpeed.
/// </summary>
public class CharacterRotation : MonoBehaviour {

    public float speed;

    void Update() {
        if (GameController.gc.canRotate && !GameController.gc.gameover && !GameController.gc.pause) {
            transform.Rotate(0, 0, speed * Time.deltaTime);
        }
    }
}
