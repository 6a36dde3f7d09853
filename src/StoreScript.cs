/*
 * Drives the store's detail view and buy button for one chosen character. SelectCharacter shows
 * the character's sprite and name and switches the indicators to one of these views: the current
 * character with its button disabled, an owned character with a select label, a lock with share,
 * rate or no-ad text, or a lock with a key icon and a price. BuyCharacter equips an owned
 * character, or rejects a locked or unaffordable one with a lock punch, an error sound and an
 * equalizer bounce. Otherwise it spends the keys, records and saves the purchase, then calls
 * itself with buyRecursive set to equip the character quietly.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;

public class StoreScript : MonoBehaviour {

    public static StoreScript ss = null;

    public Button buyButton;

    public GameObject keySprite, lockSprite;
    public Text valueText, shareAndRateText, selectText;

    public FriendsClass selectedCharacter;
    /// <summary>
    /// Holds the first character ever passed to SelectCharacter and afterward the last equipped
    /// one. BuyCharacter uses it to move the selectedTick.
    /// </summary>
    private FriendsClass lastGameSelectedCharacter;

    public Image characterMainShow;
    public Text CharacterMainText;

    public List<GameObject> equalizer = new List<GameObject>();

    void Awake() {
        ss = this;
    }

    public void SelectCharacter(FriendsClass friend) {
        // It is set only once, so browsing other characters never replaces it; only BuyCharacter
        // moves it.
        if(lastGameSelectedCharacter == null) {
            lastGameSelectedCharacter = friend;
        }
        selectedCharacter = friend;
        buyButton.interactable = true;
        // The character already in use cannot be bought or selected again, so the button and every
        // indicator are turned off.
        if(selectedCharacter.friendName == GameMaster.currentCharName) {
            buyButton.interactable = false;
            keySprite.SetActive(false);
            valueText.gameObject.SetActive(false);
            shareAndRateText.gameObject.SetActive(false);
            lockSprite.gameObject.SetActive(false);
            selectText.gameObject.SetActive(false);
            characterMainShow.sprite = selectedCharacter.friendSprite;
            CharacterMainText.text = selectedCharacter.friendName.ToString();
        } else if(GameMaster.buyedCharacters.Contains(selectedCharacter.friendName)) {
            keySprite.SetActive(false);
            valueText.gameObject.SetActive(false);
            shareAndRateText.gameObject.SetActive(false);
            lockSprite.gameObject.SetActive(false);
            selectText.gameObject.SetActive(true);
            characterMainShow.sprite = selectedCharacter.friendSprite;
            CharacterMainText.text = selectedCharacter.friendName.ToString();
        } else {
            buyButton.interactable = true;
            // Shared, rated and purchased are tested in that order, so a character with more than
            // one flag shows the text of the first one that is true.
            if(selectedCharacter.shared) {
                keySprite.SetActive(false);
                valueText.gameObject.SetActive(false);
                shareAndRateText.gameObject.SetActive(true);
                lockSprite.gameObject.SetActive(true);
                selectText.gameObject.SetActive(false);
                shareAndRateText.text = LanguageManager.Instance.GetTextValue("share");
            } else if(selectedCharacter.rated) {
                keySprite.SetActive(false);
                valueText.gameObject.SetActive(false);
                shareAndRateText.gameObject.SetActive(true);
                lockSprite.gameObject.SetActive(true);
                selectText.gameObject.SetActive(false);
                shareAndRateText.text = LanguageManager.Instance.GetTextValue("rate");
            } else if(selectedCharacter.purchased) {
                keySprite.SetActive(false);
                valueText.gameObject.SetActive(false);
                shareAndRateText.gameObject.SetActive(true);
                lockSprite.gameObject.SetActive(true);
                selectText.gameObject.SetActive(false);
                string linem = LanguageManager.Instance.GetTextValue("noAd");
                shareAndRateText.text =  linem;
                shareAndRateText.text =  linem;
            } else {
                // The price is shown as "X" followed by friendValue; a value of 50 displays "X50".
                valueText.text = "X" + selectedCharacter.friendValue.ToString();
                keySprite.SetActive(true);
                valueText.gameObject.SetActive(true);
                shareAndRateText.gameObject.SetActive(false);
                lockSprite.gameObject.SetActive(true);
                selectText.gameObject.SetActive(false);
            }
            characterMainShow.sprite = selectedCharacter.friendSprite;
            CharacterMainText.text = selectedCharacter.friendName.ToString();
        }
    }

    /// <summary>
    /// buyRecursive is true only for the self-call made after a purchase. It suppresses the uh-oh
    /// sound and the equalizer bounce of the equip path.
    /// </summary>
    public void BuyCharacter(bool buyRecursive = false) {
        if(GameMaster.buyedCharacters.Contains(selectedCharacter.friendName)) {
            GameMaster.currentCharName = selectedCharacter.friendName;
            // This needs lastGameSelectedCharacter to be non-null, so SelectCharacter must have
            // run at least once before.
            lastGameSelectedCharacter.selectedTick.SetActive(false);
            lastGameSelectedCharacter = selectedCharacter;
            lastGameSelectedCharacter.selectedTick.SetActive(true);

            buyButton.interactable = false;
            keySprite.SetActive(false);
            valueText.gameObject.SetActive(false);
            shareAndRateText.gameObject.SetActive(false);
            lockSprite.gameObject.SetActive(false);
            selectText.gameObject.SetActive(false);
            if(!buyRecursive) {
                AudioLibrary.al.UhOhSound();
                Equalize(1,0,1.5f);
                Equalize(2,0,1.5f);
                Equalize(0,.1f,1.5f);
                Equalize(3,.1f,1.5f);
            }
            return;
        }
        // Characters locked behind sharing, rating or purchase cannot be bought with keys, so the
        // attempt gets the same rejection as having too few keys.
        if(selectedCharacter.rated || selectedCharacter.shared || selectedCharacter.purchased) {
            Go.to(selectedCharacter.lockSprite.transform,.5f,new GoTweenConfig().scale(1.5f,false)
            .setEaseType(GoEaseType.Punch));
            AudioLibrary.al.ErrorSound();
            Equalize(0,0,.5f);
            Equalize(1,.2f,.5f);
            Equalize(2,0,.5f);
            Equalize(3,.2f,.5f);
            return;
        }
        // With 120 keys and a friendValue of 100, the purchase goes ahead and the negated price,
        // -100, is passed to GameController.gc.GetKey.
        if(GameMaster.collectedKeys >= selectedCharacter.friendValue) {
            GameController.gc.GetKey(-selectedCharacter.friendValue);
            GameMaster.buyedCharacters.Add(selectedCharacter.friendName);
            selectedCharacter.SetChar();
            // Runs after the name is added to buyedCharacters, so the view switches to the owned
            // state.
            SelectCharacter(selectedCharacter);
            GameMaster.gameMaster.Save();
            AudioLibrary.al.CreditsSound();
            // Each bar starts 0.2 s after the previous one, so with four bars the last one starts
            // at 0.6 s.
            for(int i = 0; i < equalizer.Count; i++) {
                    Go.killAllTweensWithTarget(equalizer[i].transform);
                    equalizer[i].transform.localScale = new Vector3(1,
                    0,1);
                    Go.to(equalizer[i].transform,3f,new GoTweenConfig().scale(new Vector3(1,
                    1.5f,1),false).setDelay(i*.2f)
                    .setEaseType(GoEaseType.Punch));
            }
            // The name is now in buyedCharacters, so this call takes the equip branch. There it
            // moves the tick, sets currentCharName and disables the button without replacing the
            // staggered bounce.
            BuyCharacter(true);
            AchievementSystem.achSys.CharacterAchievement(selectedCharacter.friendName.ToString());
        } else {
            Go.to(selectedCharacter.lockSprite.transform,.5f,new GoTweenConfig().scale(1.5f,false)
            .setEaseType(GoEaseType.Punch));
            AudioLibrary.al.ErrorSound();
            Equalize(0,0,.5f);
            Equalize(1,.2f,.5f);
            Equalize(2,0,.5f);
            Equalize(3,.2f,.5f);
        }
    }

    /// <summary>
    /// num must be a valid index into equalizer, and this script uses indices 0 to 3. The call
    /// kills the bar's tweens, flattens its y scale to zero and punches it toward size over 3 s
    /// after delay.
    /// </summary>
    void Equalize(int num, float delay, float size = 1.5f) {
        Go.killAllTweensWithTarget(equalizer[num].transform);
        equalizer[num].transform.localScale = new Vector3(1,
                    0,1);
        Go.to(equalizer[num].transform,3f,new GoTweenConfig().scale(new Vector3(1,
                    size,1),false).setDelay(delay)
                    .setEaseType(GoEaseType.Punch));
    }
}
