/*
 * Tints the lighting mesh to show the state of the world at ChangeWorld.change.worldIndex. On
 * enable it registers itself as wmc, snaps the colour to OffColor, activates the lighting, then
 * fades over timer seconds. It fades to lockColor when the world is coming soon or
 * GameMaster.collectedStars is below its neededStarToOpen, and to onColor otherwise.
 */
using UnityEngine;

public class WorldMaterialChanger : MonoBehaviour {

    public static WorldMaterialChanger wmc;

    public GameObject lighting;
    public Color OffColor;
    public Color onColor;
    public Color lockColor;
    private Color tempCol;

    public float timer = .2f;

    /// <summary>
    /// The tween drives the colour through this property by its name, "MatColor", so renaming it
    /// breaks the fade.
    /// </summary>
    public Color MatColor {
        get{return lighting.GetComponent<MeshRenderer>().material.color;}
        set {lighting.GetComponent<MeshRenderer>().material.color = value;}
    }

    void OnEnable() {
        wmc = this;
        SetMaterialColor();
    }

    public void SetMaterialColor() {
        lighting.GetComponent<MeshRenderer>().material.color = OffColor;
        // A coming-soon world is shown as locked whatever the star count.
        if(GameMaster.worlds[ChangeWorld.change.worldIndex].commingSoon) {
            tempCol = lockColor;
        }
        else if(GameMaster.collectedStars < GameMaster.worlds[ChangeWorld.change.worldIndex].neededStarToOpen) {
            tempCol = lockColor;
        } else {
            tempCol = onColor;
        }
        lighting.SetActive(true);
        Go.to(this,timer,new GoTweenConfig().colorProp("MatColor",tempCol,false)
        .setEaseType(GoEaseType.Linear));
    }

    /// <summary>
    /// Hides the lighting when this component is disabled. The check skips this if the lighting
    /// object is gone.
    /// </summary>
    void OnDisable() {
        if(lighting != null)
            lighting.SetActive(false);
    }
}
