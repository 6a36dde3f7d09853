/*
 * When a collider tagged tagName enters this trigger, it grows that object to 1.6 times its x and
 * y scale over one second and tells GameController to continue the game.
 */
using UnityEngine;

public class DeadTrigger : MonoBehaviour {

	public string tagName;

	void OnTriggerEnter2D(Collider2D col){
		if (col.tag == tagName) {
			Vector3 sc = new Vector3 (col.transform.localScale.x * 1.6f, col.transform.localScale.y * 1.6f, 1);
			Go.to (col.transform, 1, new GoTweenConfig ().scale (sc, false).setEaseType (GoEaseType.BackIn));
			GameController.gc.ContinueTheGame ();
			string s = FindParent (gameObject);
		}
	}

	string FindParent(GameObject go){
		string[] sPlit = go.transform.parent.name.Split ('_');
		if (sPlit [0] == "Obj") {
			return go.transform.parent.name;
		} else {
			return FindParent (go.transform.parent.gameObject);
		}
	}
}
