/*
 * Each frame it copies the target's world x and y but keeps its own z, so it follows the object
 * while staying at its own depth.
 */
using UnityEngine;

public class UIObjectFollower : MonoBehaviour {

    public GameObject objToFollow;
    private Vector3 pos;

    void Update() {
        pos = new Vector3(objToFollow.transform.position.x,objToFollow.transform.position.y
        ,transform.position.z);
        transform.position = pos;
    }
}
