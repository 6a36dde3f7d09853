/*
 * Swings the object's z rotation as sin(xSpeed × t) × xMeasure, with t starting at startPosTimer
 * on enable. After a countTimer delay, t advances on each frame that isn't paused or over.
 * Example: xMeasure 30 swings ±30 degrees.
 */
using UnityEngine;

public class Enemy_XAxisMovement : MonoBehaviour {
	public float xMeasure;
	public float xSpeed;
	public float countTimer = 1;
	public float startPosTimer;
	float tempTimer;
	float tempCounter;


	// Use this for initialization
	void OnEnable () {
		tempTimer = startPosTimer;
		tempCounter = countTimer;
		transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Sin (xSpeed * tempTimer) * xMeasure);
	}

	void Update () {
		if (!GameController.gc.gameover && !GameController.gc.pause) {
			if (tempCounter > 0)
				tempCounter -= Time.deltaTime;
			if (tempCounter <= 0) {  
				tempTimer += Time.deltaTime;
				transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Sin (xSpeed * tempTimer) * xMeasure);
			}
		}
	}
}
