/*
 * Opens and closes the character store. On the first ShowStore it instantiates one copy of each
 * prefab in CharacterCustomControl.ccc.characters under lcd and gives the list to lcd's
 * ScrollClass. Later openings only call SetChar on each copy again. It then scrolls to the copy
 * whose friendName matches GameMaster.currentCharName, passes it to StoreScript.ss.SelectCharacter
 * and scales storeHolder up from zero. CloseStore scales it back down and hides the panel when
 * that tween ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreHandler : MonoBehaviour {

    /// <summary>
    /// Set in Awake so other scripts can reach the store through StoreHandler.sh.
    /// </summary>
    public static StoreHandler sh = null;

    public GameObject storePanel;
    public GameObject storeHolder;
    
    public GameObject lcd;
    List<GameObject> madeCharacters = new List<GameObject>();
    public List<GameObject> equalizer = new List<GameObject>();

    public bool storeShown;

    /// <summary>
    /// Cleared by PoolCharacters, so the store copies are instantiated only once.
    /// </summary>
    bool firstTime = true;

    void Awake() {
        sh = this;
        storeShown = false;
    }

    public FriendsClass selectedCharacter;

    void Update() {
        // Escape does nothing while the store is hidden.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            if(storeShown)
                CloseStore();
        }
    }

    void PoolCharacters() {
        for(int i = 0; i < CharacterCustomControl.ccc.characters.Count; i++) {
            GameObject iCar = Instantiate(CharacterCustomControl.ccc.characters[i], lcd.transform.position,
                lcd.transform.rotation, lcd.transform);
            iCar.name = CharacterCustomControl.ccc.characters[i].GetComponent<FriendsClass>().friendName.ToString();
            iCar.GetComponent<FriendsClass>().SetChar();
            madeCharacters.Add(iCar);
        }
        // ScrollClass receives this same list object, so both scripts see the copies in the same
        // order.
        lcd.GetComponent<ScrollClass>().packs = madeCharacters;
        firstTime = false;
    }

    void SetCharacters() {
        // This indexes madeCharacters by the prefab count, so it relies on both lists still having
        // the same length as when they were pooled.
        for(int i = 0; i < CharacterCustomControl.ccc.characters.Count; i++) {
            madeCharacters[i].GetComponent<FriendsClass>().SetChar();
        }
    }

    public void ShowStore() {
        // The store opens only after the game is over. In any other state the call returns before
        // anything changes.
        if(!GameController.gc.gameover)
            return;
        ResetPanels();
        storeShown = true;
        GameController.gc.canMinimizeApp = false;
        storePanel.SetActive(true);
        if(firstTime)
            PoolCharacters();
        else
            SetCharacters();
        // If no copy matches the current character name, selectedCharacter keeps its earlier
        // value, which is null on the first opening.
        for(int i = 0; i < madeCharacters.Count; i++) {
            if(GameMaster.currentCharName == madeCharacters[i].GetComponent<FriendsClass>().friendName) {
                selectedCharacter = madeCharacters[i].GetComponent<FriendsClass>();
                lcd.GetComponent<ScrollClass>().GoToPack(i);
                break;
            }
        }
        StoreScript.ss.SelectCharacter(selectedCharacter);

        Go.to(storeHolder.transform,.5f,new GoTweenConfig().scale(1,false).setEaseType(GoEaseType.BackOut));

        GameController.gc.ShowNewNotification(false);
    }

    public void CloseStore() {
        storeShown = false;
        GameController.gc.canMinimizeApp = true;
        // Stops any opening tween that is still running, so it cannot fight the closing scale.
        Go.killAllTweensWithTarget(storeHolder.transform);
        Go.to(storeHolder.transform,.5f,new GoTweenConfig().scale(0,false).onComplete(OnComplete)
        .setEaseType(GoEaseType.BackIn));
    }

    private void OnComplete(object obj) {
        storePanel.SetActive(false);
    }

    void ResetPanels() {
        // Starting from a zero scale lets the opening tween grow the holder from nothing.
        storeHolder.transform.localScale = Vector3.zero;
    }
}
