/*
 * Spins the object about z each frame, easing its per-frame angle step toward rotSpeed, or toward
 * zero after game over when stopOnGameOver is set; nothing changes while paused.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class EnemyRotation : MonoBehaviour {
	public float rotSpeed = 5;
	float tempRot;
	Vector2 size;
	public bool stopOnGameOver = true;
	// Use this for initialization
	void Start () {
		tempRot = rotSpeed;

	}

	// Update is called once per frame
	void Update () {
		if (!GameController.gc.pause) {
			if ((GameController.gc.gameover) && (stopOnGameOver)) {
				tempRot = Mathf.Lerp (tempRot, 0, Time.deltaTime);
			} else {
				tempRot = Mathf.Lerp (tempRot, rotSpeed, Time.deltaTime);
			}
			transform.localEulerAngles = new Vector3 (0, 0, transform.localEulerAngles.z + tempRot);
		}
	}
}
