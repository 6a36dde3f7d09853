/*
 * Obstacle group that records each child's starting local position and scale on Awake, and can
 * re-enable all of its children when it is enabled. DestroyObstacle flags child ScoreClass
 * components and moves every child to local (0, 1.4) with a 0.1 s stagger per index. The last
 * child's tween runs AfterDestroy, which resets the transform and disables the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class EnemyClass : MonoBehaviour {
	public List<Vector2> childPos,childScale;
	public GameObject star;
	public int objIndex;
	public bool isStared;
	int scoreFlagIndex,tempIndex;
	public bool activeOnEnable;

	void Awake(){
		for (int i = 0; i < transform.childCount; i++) {
			// The star is the first child of a child named StarHolder.
			if (transform.GetChild (i).name == "StarHolder") {
				star = transform.GetChild (i).GetChild (0).gameObject;
			}
			childPos.Add (transform.GetChild (i).transform.localPosition);
			childScale.Add (transform.GetChild (i).transform.localScale);
		}
	}

	void OnEnable(){
		
		if (activeOnEnable) {
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild (i).gameObject.SetActive (true);
			}
		}
	}

	public void DestroyObstacle(){
		tempIndex = 0;
		for (int i = 0; i < transform.childCount; i++) {
			tempIndex++;
			if (transform.GetChild (i).GetComponent<ScoreClass> () != null) {
				transform.GetChild (i).GetComponent<ScoreClass> ().onDestroy = true;
			}
			Go.killAllTweensWithTarget (transform.GetChild (i));
			// Example: with 4 children, indices 0 to 2 only move, while index 3 starts after 0.3 s
			// and calls AfterDestroy when it finishes.
			if (i != transform.childCount - 1) {
				if (!Go.TweenIsRunning (transform.GetChild (i))) {
					Go.to (transform.GetChild (i), 0.8f, new GoTweenConfig ().localPosition (new Vector2 (0, 1.4f), false).setDelay (i * 0.1f).setEaseType (GoEaseType.BackOut));
				}
			} else {
				Go.killAllTweensWithTarget (transform.GetChild (i));
				Go.to (transform.GetChild (i), 0.8f, new GoTweenConfig ().localPosition (new Vector2 (0, 1.4f), false).onComplete (AfterDestroy).setDelay (i * 0.1f).setEaseType (GoEaseType.BackOut));
			}

		}
	}

	void AfterDestroy(object obj){
		transform.localPosition = Vector2.zero;
		transform.rotation = transform.parent.rotation;
		gameObject.SetActive (false);
	}

	public void SetStar(bool haveStar){
		if (haveStar) {
			isStared = true;
			star.SetActive (true);
		} else {
			isStared = false;
			star.SetActive (false);
		}
	}
}
