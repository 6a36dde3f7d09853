/*
 * Spins the object at xRotation, yRotation and zRotation degrees per second while rotation is
 * allowed and the game is running. It adds to its own angle fields, seeded from the start
 * rotation, and never reads the angles back from the transform. On game over or when canRotate is
 * cleared, each rate is lerped toward zero by Time.deltaTime every frame, so the spin coasts to a
 * stop. Pause freezes it entirely.
 */
using UnityEngine;

public class WorldRotation3D : MonoBehaviour{

    public float xRotation;
    public float yRotation, zRotation;

    private float xRotating;
    private float yRotating, zRotating;

    /// <summary>
    /// These hold the current spin rates during slowdown. They start at 1 until a running frame
    /// copies the configured rates into them.
    /// </summary>
    private float xStopTimer = 1;
    private float yStopTimer = 1, zStopTimer = 1;

    void Start() {
        xRotating = transform.localEulerAngles.x;
        yRotating = transform.localEulerAngles.y;
        zRotating = transform.localEulerAngles.z;
    }

    void Update() {
        if(!GameController.gc.pause) {
        if(GameController.gc.canRotate) {

            if(GameController.gc.gameover) {
                // Each frame removes a deltaTime fraction of the rate. At 60 fps a rate of 30
                // becomes 30 - 30/60 = 29.5, giving a roughly exponential slowdown.
                xStopTimer = Mathf.Lerp(xStopTimer, 0,Time.deltaTime);
                yStopTimer = Mathf.Lerp(yStopTimer, 0,Time.deltaTime);
                zStopTimer = Mathf.Lerp(zStopTimer, 0,Time.deltaTime);

                xRotating += xStopTimer*Time.deltaTime;
                yRotating += yStopTimer*Time.deltaTime;
                zRotating += zStopTimer*Time.deltaTime;
                transform.localEulerAngles = new Vector3(xRotating,yRotating,zRotating);
            } else {
                xRotating += xRotation*Time.deltaTime;
                yRotating += yRotation*Time.deltaTime;
                zRotating += zRotation*Time.deltaTime;
                // Keeping the live rate here means a later slowdown starts from the current speed
                // instead of jumping.
                xStopTimer = xRotation;
                yStopTimer = yRotation;
                zStopTimer = zRotation;
                transform.localEulerAngles = new Vector3(xRotating,yRotating,zRotating);
            }
        } else {
            xStopTimer = Mathf.Lerp(xStopTimer, 0,Time.deltaTime);
            yStopTimer = Mathf.Lerp(yStopTimer, 0,Time.deltaTime);
            zStopTimer = Mathf.Lerp(zStopTimer, 0,Time.deltaTime);

            xRotating += xStopTimer*Time.deltaTime;
            yRotating += yStopTimer*Time.deltaTime;
            zRotating += zStopTimer*Time.deltaTime;
            transform.localEulerAngles = new Vector3(xRotating,yRotating,zRotating);
        }
        }
    }
}
