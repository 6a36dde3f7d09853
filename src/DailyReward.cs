/*
 * Decides once per calendar day whether to offer a one-key reward, shows the reward panel with
 * tweens, and grants the key on claim. Start calls CheckForKey, which calls ShowReward. The claim
 * button calls OnClaimReward, and its tween completion runs OnKeyComplete. While the panel is up,
 * isRewardShown is true and GameController's canMinimizeApp is false; OnKeyComplete restores both.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SmartLocalization;

public class DailyReward : MonoBehaviour {
	/// <summary>
	/// Static handle to the most recently enabled instance, set in OnEnable.
	/// </summary>
	public static DailyReward dr;
	public GameObject claimRewardPanel,claimHolder;
	public Text menuText;
	public GameObject mainPanel,keyImage,chanceButton;
	public Button claimButton,backButton;
	public bool isRewardShown;
	bool maxLevel;
	int type; //type 0 time 1 game conquered

	void OnEnable()
    {
		isRewardShown = false;
		maxLevel = false;
		dr = this;
    }

	// Use this for initialization
	void Start () {
		CheckForKey ();
	}

	/// <summary>
	/// A reward is offered only when today's short date string isn't in collectRewardDays and today
	/// is after LastPlayDate's date. On the same day the day is only recorded, and no panel is
	/// shown.
	/// </summary>
	public void CheckForKey(){
		DateTime currentDate = DateTime.Now;

		if (!GameMaster.collectRewardDays.Contains (currentDate.Date.ToShortDateString ())) {
			if (DateTime.Now.Date > GameMaster.LastPlayDate.Date) {
				ShowReward (0);
				if (GameMaster.todayKeys != 0) {
					GameMaster.todayKeys = 0;
				}
			} else {
				GameMaster.gameMaster.SetRewardDay ();
			}
		}
	}

	/// <summary>
	/// Only type 0 marks the day as collected. When collectedKeys equals maxCollectedKey, the panel
	/// shows a notice with the back button instead of a key.
	/// </summary>
	public void ShowReward(int rType = 0){
		type = rType;
		if (GameMaster.collectedKeys == GameMaster.maxCollectedKey) {
			maxLevel = true;
			menuText.text = LanguageManager.Instance.GetTextValue ("reachMaxKey");
		} else {
			if (type == 0) {
				maxLevel = false;
				menuText.text = LanguageManager.Instance.GetTextValue ("yourDailyReward");
			} else if (type == 1) {
				maxLevel = false;
				menuText.text = LanguageManager.Instance.GetTextValue ("conqueredReward");
			}

		}
		if (!maxLevel) {
			// ResetPanels reads the maxLevel field, so maxLevel must be set above first.
			ResetPanels (maxLevel);
			isRewardShown = true;
			GameController.gc.canMinimizeApp = false;
			AudioLibrary.al.RewardPanelSound ();
			claimRewardPanel.SetActive (true);
			Go.to (claimHolder.transform, .5f, new GoTweenConfig ().scale (1, false).setEaseType (GoEaseType.BackInOut));
			// The key starts at local (0, 40) and drops to the origin over 0.3 s after a 0.1 s
			// delay; the claim button stays disabled until AfterKeyAdjusted.
			Go.to (keyImage.transform, .3f, new GoTweenConfig ().localPosition (Vector3.zero, false).setDelay (0.1f).onComplete (AfterKeyAdjusted).setEaseType (GoEaseType.BackOut));
		} else {
			ResetPanels (maxLevel);
			isRewardShown = true;
			GameController.gc.canMinimizeApp = false;
			AudioLibrary.al.ErrorSound ();
			claimRewardPanel.SetActive (true);
			Go.to (claimHolder.transform, .5f, new GoTweenConfig ().scale (1, false).setEaseType (GoEaseType.BackInOut));
			if (type == 0) {
				GameMaster.gameMaster.SetRewardDay ();
			}
			GameMaster.gameMaster.Save ();
			

		}
	}

	void AfterKeyAdjusted(object obj){
		claimButton.interactable = true;
	}

	/// <summary>
	/// Disabling both buttons stops a second claim while the tween plays.
	/// </summary>
	public void OnClaimReward(){
		claimButton.interactable = false;
		backButton.interactable = false;
		if (!maxLevel) {
			Go.to (mainPanel.transform, .5f, new GoTweenConfig ().scale (0, false).setEaseType (GoEaseType.BackOut));
			Go.to (keyImage.transform, 1, new GoTweenConfig ().scale (0.2f, false).onComplete (OnKeyComplete).position (chanceButton.transform.position, false).setEaseType (GoEaseType.BackOut));
		} else {
			Go.to (mainPanel.transform, .5f, new GoTweenConfig ().scale (0, false).onComplete (OnKeyComplete).setEaseType (GoEaseType.BackOut));
		}
	}
	void OnKeyComplete(object obj){
		claimRewardPanel.SetActive (false);
		if (!maxLevel) {
			GameController.gc.GetKey (1);
		}
		if (type == 0) {
			GameMaster.gameMaster.SetRewardDay ();
		}
		GameMaster.gameMaster.Save ();
		isRewardShown = false;
		GameController.gc.canMinimizeApp = true;
		AchievementSystem.achSys.KeyAchievementChecker ();
	}

	void ResetPanels(bool reachMax = false){
		isRewardShown = false;
		if (maxLevel) {
			claimButton.gameObject.SetActive (false);
			backButton.gameObject.SetActive (true);
			backButton.interactable = true;
			claimButton.interactable = true;
			keyImage.SetActive (false);
		} else {
			claimButton.gameObject.SetActive (true);
			backButton.gameObject.SetActive (false);
			claimButton.interactable = false;
			keyImage.SetActive (true);
			keyImage.transform.localScale = Vector3.one;
			keyImage.transform.localPosition = new Vector3 (0, 40, 0);
		}
		claimHolder.transform.localScale = Vector3.zero;
		mainPanel.transform.localScale = Vector3.one;

	}
			
}
