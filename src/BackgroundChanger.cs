using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the current world's background, and holds each world's text colour.
/// </summary>
public class BackgroundChanger : MonoBehaviour {

    public static BackgroundChanger bc;
    public List<Color> textcolors;
    public List<Sprite> backgrounds;
    public SpriteRenderer background;

    void Awake() {
        bc = this;
    }

    /// <summary>
    /// GameMaster.worldIndex, since ChangeWorld's Start, which copies it, may not have run yet.
    /// </summary>
    void Start() {
        ShowBackground(GameMaster.worldIndex);
    }

    public void ChangeBackgrounds() {
        ShowBackground(ChangeWorld.change.worldIndex);
    }

    void ShowBackground(int index) {
        background.sprite = backgrounds[index];
        background.color = Color.clear;
        Go.killAllTweensWithTarget(background);
        Go.to(background, 0.5f, new GoTweenConfig().colorProp("color", Color.white, false).setEaseType(GoEaseType.Linear));
    }
}
