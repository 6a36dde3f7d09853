/*
 * Rotates the object about z at yspeed degrees per second of elapsed time, starting from yspeed
 * times startPosTimer on enable. Rotation waits countTimer seconds first and halts during game
 * over or pause.
 */
using UnityEngine;

public class Enemy_Circle_Rotation : MonoBehaviour {
	public float yspeed;
	public float countTimer = 1;
	public float startPosTimer;
	float tempTimer;
	float tempCounter;
	float yPosTemp;

	// Use this for initialization
	void OnEnable () {
		tempTimer = startPosTimer;
		tempCounter = countTimer;
		transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, yspeed * tempTimer);
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameController.gc.gameover && !GameController.gc.pause) {
			if (tempCounter > 0)
				tempCounter -= Time.deltaTime;
			if (tempCounter <= 0) {
				tempTimer += Time.deltaTime;
				transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, yspeed * tempTimer);
			}
		}
	}
}
