/*
 * Pops a notification in from zero to 1.3 scale when enabled. RemoveNotif shrinks it to zero over
 * half a second and then deactivates it.
 */
using UnityEngine;

public class FriendZoneNewNotification : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		transform.localScale = Vector2.zero;
		Go.to (transform,0.5f,new GoTweenConfig().scale(1.3f,false).setEaseType(GoEaseType.BackInOut));
	}
	public void RemoveNotif(){
		Go.to (transform,0.5f,new GoTweenConfig().scale(0,false).onComplete(OnRemove).setEaseType(GoEaseType.BackOut));
	}

	public void OnRemove(object obj){
		gameObject.SetActive (false);
	}
}
