/*
 * Enemy that slides vertically toward the player's local y, clamped between the minHeight and
 * maxHeight markers, while blinking a warning light. On enable it snaps to the minimum height with
 * a yellow light. Once the character isn't jumping and initTimer has run out, the light alternates
 * between off and red every lightCounter seconds. After game over it stops moving and stays red.
 */
using UnityEngine;

public class FollowerEnemy : MonoBehaviour {
	public float speed=1;
	GameObject player;
	public GameObject minHeight,maxHeight;
	float startPosY;
	bool lightsOn = true;
	public float lightCounter = 1;
	float tempLightCounter;
	public GameObject lightSprite;
	public Color onColorRed,onColorYellow,offColor;
	float initTimer = 1;
	float tempInit;
	bool feelTheEnemy;

	void OnEnable(){
		feelTheEnemy = false;
		tempInit = initTimer;
		tempLightCounter = lightCounter;
		lightSprite.GetComponent<SpriteRenderer> ().color = onColorYellow;
		transform.localPosition = new Vector2 ( transform.localPosition.x,minHeight.transform.localPosition.y);
	}

	void Awake(){
		startPosY = transform.localPosition.x;
	}

	void Start(){
		// The player is the first child of GameController's character.
		player = GameController.gc.character.transform.GetChild (0).gameObject;
	}

	// Update is called once per frame
	void Update () {
		if (!GameController.gc.gameover) {
			if (!feelTheEnemy && !CharacterMovement.cm.jump) {
				feelTheEnemy = true;
			}
			tempInit -= Time.deltaTime;
			if (feelTheEnemy && tempInit < 0) {
				tempLightCounter -= Time.deltaTime;
				if (tempLightCounter < 0) {
					if (lightsOn) {
						lightSprite.GetComponent<SpriteRenderer> ().color = offColor;
						tempLightCounter = lightCounter;
						lightsOn = !lightsOn;
					} else {
						lightSprite.GetComponent<SpriteRenderer> ().color = onColorRed;
						tempLightCounter = lightCounter;
						lightsOn = !lightsOn;
					}
				}
			} else {
				lightSprite.GetComponent<SpriteRenderer> ().color = onColorYellow;
			}

			// A Lerp by speed × deltaTime closes a fraction of the remaining gap each frame; with
			// speed 1 at 60 fps that is about 1/60 of the gap.
			float y = Mathf.Clamp (player.transform.localPosition.y,minHeight.transform.localPosition.y,maxHeight.transform.localPosition.y);

			Vector2 targetPos = new Vector2(transform.localPosition.x,y);
			transform.localPosition = Vector2.Lerp (transform.localPosition, targetPos,speed*Time.deltaTime);
		} else {
			lightSprite.GetComponent<SpriteRenderer> ().color = onColorRed;
		}
	}
}
