using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item of the worlds side panel, made from a prefab by WorldsSidePanelScript.ResetAll. Its own
/// Image shows the world's sprite and lockObject shows while the world is closed.
/// </summary>
public class SideWorldGoScript : MonoBehaviour {

    public GameObject lockObject;

    /// <summary>
    /// A world is open when it is not commingSoon and enough stars are collected, as in
    /// ChangeWorld.WorldStarCheck. An open world not yet played is reported for the badge.
    /// </summary>
    public void SetWorld(int index, Sprite sprite) {
        GetComponent<Image>().sprite = sprite;
        WorldClass world = GameMaster.worlds[index];
        bool open = !world.commingSoon && GameMaster.collectedStars >= world.neededStarToOpen;
        lockObject.SetActive(!open);
        if (open && !world.isPlayed) {
            WorldsSidePanelScript.wsp.NotificationPoint(index);
        }
    }
}
