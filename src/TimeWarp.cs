/*
 * Slows global time to a tenth when the player enters this trigger, then restores normal speed
 * once timer seconds have been counted down. The countdown uses the scaled Time.deltaTime, so at
 * 0.1 speed a timer of 1 lasts about 10 real seconds. It is paused while the game is paused.
 */
using UnityEngine;

public class TimeWarp : MonoBehaviour {

    private bool isWarp;
    public float timer;
    private float tempTimer;
    void OnEnable() {
        isWarp = false;
        tempTimer = timer;
    }

    void Update() {
        if(isWarp && !GameController.gc.gameover && !GameController.gc.pause) {
            tempTimer -= Time.deltaTime;
            if(tempTimer < 0) {
                Time.timeScale = 1;
                isWarp = false;
            }
        } else if(GameController.gc.gameover) {
            Time.timeScale = 1;
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        // Once the countdown has gone below zero the trigger stays spent until OnEnable resets
        // tempTimer.
        if(col.tag == "Player" && !isWarp && tempTimer >= 0) {
            Time.timeScale = .1f;
            isWarp = true;
        }
    }
}
