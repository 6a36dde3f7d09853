using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store's character strip. StoreHandler fills packs; spacing is the distance between two
/// neighbouring packs.
/// </summary>
public class ScrollClass : MonoBehaviour {

    public List<GameObject> packs;
    public float spacing;

    /// <summary>
    /// Slides the strip so pack i sits in the middle. Example: with spacing 100, pack i + 1 ends at
    /// x 100 and pack i - 1 at x -100.
    /// </summary>
    public void GoToPack(int i) {
        for (int j = 0; j < packs.Count; j++) {
            Go.killAllTweensWithTarget(packs[j].transform);
            Go.to(packs[j].transform, 0.5f, new GoTweenConfig()
                .localPosition(new Vector3((j - i) * spacing, 0, 0), false).setEaseType(GoEaseType.BackOut));
        }
    }
}
