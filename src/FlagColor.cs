/*
 * Tints the sprite with the text color of the current world.
 */
using UnityEngine;

public class FlagColor : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		GetComponent<SpriteRenderer> ().color = BackgroundChanger.bc.textcolors [ChangeWorld.change.worldIndex];
	}
}
