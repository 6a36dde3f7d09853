/*
 * Store entry for one character. SetChar fills the label, sprite, lock icon and selected tick from
 * GameMaster state, and CharSelect hands the entry to StoreScript. Entries flagged rated, shared
 * or purchased unlock once the matching GameMaster flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class FriendsClass : MonoBehaviour {
	public FriendNameEnum.Friends friendName;
	public Sprite friendSprite;
	public Image spriteToShow;
	public int friendValue;
	public Color primaryColor,secondaryColor;
	public GameObject lockSprite; 
	public Text name;
	public GameObject selectedTick;
    public bool shared;
    public bool rated;
    public bool purchased;

	public void SetChar(){
		name.text = friendName.ToString ();
        if (shared || rated || purchased)
        {
            // Runs before the lock check, so a character unlocked here shows as unlocked at once.
            CheckRateAndShare();
        }
        
		if (GameMaster.buyedCharacters.Contains (friendName)) {
			lockSprite.SetActive (false);
		} else {
			lockSprite.SetActive (true);
		}
		selectedTick.SetActive (false);
		spriteToShow.GetComponent<Image> ().sprite = friendSprite;

		if (friendName == GameMaster.currentCharName) {
			selectedTick.SetActive (true);
		}
	}

    void CheckRateAndShare()
    {
        if (!GameMaster.buyedCharacters.Contains(friendName))
        {
            // Only the first set flag is checked, in the order rated, shared, purchased; an entry
            // both rated and shared unlocks only on GameMaster.rated.
            if (rated)
            {
                if (GameMaster.rated)
                {
                    GameMaster.buyedCharacters.Add(friendName);
                }
            }
            else if (shared)
            {
                if (GameMaster.shared)
                {
                    GameMaster.buyedCharacters.Add(friendName);
                }
            }
            else if (purchased)
            {
                if (GameMaster.purchased)
                {
                    GameMaster.buyedCharacters.Add(friendName);
                }
            }
        }
    }

	public void CharSelect(){
		StoreScript.ss.SelectCharacter (this);
	}
}
