using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One spaceship per world. A parked ship (isBehind) shows on its world until a run fires its
/// engine and it flies off.
/// </summary>
public class AstroManager : MonoBehaviour {

    public static AstroManager am;
    public List<bool> isBehind;
    public List<GameObject> ships;
    List<Vector3> startPositions = new List<Vector3>();

    void Awake() {
        am = this;
        for (int i = 0; i < ships.Count; i++) {
            startPositions.Add(ships[i].transform.localPosition);
        }
    }

    /// <summary>
    /// Shows only this world's ship, if it is still parked. Parked ships go back to their start.
    /// </summary>
    public void ChangeShip(int world) {
        for (int i = 0; i < ships.Count; i++) {
            Go.killAllTweensWithTarget(ships[i].transform);
            if (isBehind[i]) {
                ships[i].transform.localPosition = startPositions[i];
            }
            ships[i].SetActive(i == world && isBehind[i]);
        }
    }

    public void FireTheEngine(int world) {
        GameObject ship = ships[world];
        isBehind[world] = false;
        Go.to(ship.transform, 2, new GoTweenConfig().localPosition(new Vector3(0, 10, 0), true)
            .onComplete(o => ship.SetActive(false)).setEaseType(GoEaseType.QuadIn));
    }

    public bool IsFlied() {
        return !isBehind[ChangeWorld.change.worldIndex];
    }
}
