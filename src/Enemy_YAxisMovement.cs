/*
 * Bobs the object's local y as sin(yspeed × t) × yMeasure while keeping x and z, with t starting
 * at startPosTimer on enable. t advances only after countTimer seconds and while the game isn't
 * paused or over.
 */
using UnityEngine;

public class Enemy_YAxisMovement : MonoBehaviour {
	public float yMeasure,yspeed;
	public float countTimer = 1;
	public float startPosTimer;
	float tempTimer;
	float tempCounter;
	float yPosTemp;
	
	void OnEnable () {
		tempTimer = startPosTimer;
		tempCounter = countTimer;
		transform.localPosition = new Vector3 (transform.localPosition.x, Mathf.Sin (yspeed * tempTimer) * yMeasure, transform.localPosition.z);
	}

	void Update () {
		if (!GameController.gc.gameover && !GameController.gc.pause) {
			if (tempCounter > 0)
				tempCounter -= Time.deltaTime;
			if (tempCounter <= 0) {  
				tempTimer += Time.deltaTime;
				transform.localPosition = new Vector3 (transform.localPosition.x, Mathf.Sin (yspeed * tempTimer) * yMeasure, transform.localPosition.z);
			}
		}
	}
}
