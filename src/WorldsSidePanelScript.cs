/*
 * Slide-out side panel that lists every world. ChangePosition tweens the panel's anchored position
 * to openPos, closePos or playPos over 0.5 s through recPosition and rotates the toggle arrow. It
 * also disables the toggle button until AtLast re-enables it and hides the world list unless the
 * panel is open. ResetAll builds one rawObject copy per world once, then calls SetWorld on each
 * copy's SideWorldGoScript. If notiIndex is positive afterward, a badge with that world's sprite
 * pops in; otherwise a visible badge shrinks away.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WorldsSidePanelScript : MonoBehaviour {

    public static WorldsSidePanelScript wsp;

    public GameObject gosHolderPanel, bgSlide;
    public Vector2 openPos, closePos, playPos;

    public GameObject rawObject;

    public Button panelBtn;
    public GameObject btnGraphic;

    public GameObject notiPoint;
    public int notiIndex;

    private bool isPooled;

    public bool openState;

    private states currentState;

    private List<GameObject> sideGos = new List<GameObject>();
    public List<Sprite> worldsSprite = new List<Sprite>();

    /// <summary>
    /// The tween moves the panel by the name "recPosition", so this property must keep that name.
    /// </summary>
    public Vector2 recPosition {
        get{return gameObject.GetComponent<RectTransform>().anchoredPosition;}
        set{gameObject.GetComponent<RectTransform>().anchoredPosition = value;}
    }
    public Vector2 BgSlider {
        get{return bgSlide.GetComponent<RectTransform>().anchoredPosition;}
        set{bgSlide.GetComponent<RectTransform>().anchoredPosition = value;}
    } 

    void OnEnable() {
        wsp = this;
    }

    void Start() {
        ChangePosition(states.close, GoEaseType.BackOut);
        ResetAll();
    }

    public enum states{open,close,play}

    /// <summary>
    /// Toggles the panel, and closes the settings view first if it is open.
    /// </summary>
    public void SetPanelPos() {
        if(openState) {
            ChangePosition(states.close, GoEaseType.BackIn);
        } else {
            if(GameController.gc.isSetting)
                GameController.gc.SettingToggle();
            ChangePosition(states.open, GoEaseType.BackOut);
        }
    }

    
    /// <summary>
    /// The state and openState are updated at once, while the panel only reaches its new position
    /// when the tween ends.
    /// </summary>
    public void ChangePosition(states panelSt, GoEaseType goET = GoEaseType.BackOut) {
        
        Vector2 holderPos = new Vector2();

        switch(panelSt) {
            case states.close:
                currentState = states.close;
                btnGraphic.transform.localEulerAngles = new Vector3(0,0,90);
                openState = false;
                holderPos = closePos;
                break;
            case states.open:
                gosHolderPanel.SetActive(true);
                currentState = states.open;
                btnGraphic.transform.localEulerAngles = new Vector3(0,0,270);
                openState = true;
                holderPos = openPos;
                break;
            case states.play:
                currentState = states.play;
                notiPoint.SetActive(false);
                btnGraphic.transform.localEulerAngles = new Vector3(0,0,90);
                openState = false;
                holderPos = playPos;
                break;
        }

        // Only the newest movement runs; a tween still in progress is dropped, along with its
        // AtLast callback.
        Go.killAllTweensWithTarget(this);
        Go.to(this,.5f,new GoTweenConfig().vector2Prop("recPosition",holderPos,false).onComplete(AtLast).setEaseType(goET));
        panelBtn.interactable = false;
    }

    void AtLast(object obj) {
        if(currentState != states.open)
            gosHolderPanel.SetActive(false);

        panelBtn.interactable = true;
    }

    /// <summary>
    /// Keeps the first positive index reported. While notiIndex is zero or below, each call
    /// overwrites it, so a report of 0 can still be replaced later.
    /// </summary>
    public void NotificationPoint(int worldInd) {
        if(notiIndex <= 0)
            notiIndex = worldInd;
    }

    public void ResetAll() {
        // isPooled makes the side objects be created and the panel closed only on the first call.
        if(!isPooled) {
            for(int i = 0; i < GameMaster.worlds.Count; i++) {
                GameObject iSide = Instantiate(rawObject,gosHolderPanel.transform);
                iSide.transform.localScale = Vector3.one;
                iSide.name = GameMaster.worlds[i].name;
                sideGos.Add(iSide);
            }
            ChangePosition(states.close);
            isPooled = true;
        }

        // notiIndex is zeroed before the SetWorld loop and read after it, so any NotificationPoint
        // call made during that loop decides the badge. Index 0 also means none, so world 0 never
        // gets a badge.
        notiIndex = 0;
        for(int i = 0; i < GameMaster.worlds.Count; i++) {
            // worldsSprite needs at least as many entries as GameMaster.worlds, because it is
            // indexed by world index.
            sideGos[i].GetComponent<SideWorldGoScript>().SetWorld(i,worldsSprite[i]);
        }

        if(notiIndex > 0) {
            notiPoint.SetActive(true);
            notiPoint.transform.GetChild(0).GetComponent<Image>().sprite = worldsSprite[notiIndex];
            notiPoint.transform.localScale = Vector2.zero;
            Go.to(notiPoint.transform,.5f,new GoTweenConfig().scale(Vector2.one,false)
            .setDelay(.5f).setEaseType(GoEaseType.BackOut));
        } else if(notiPoint.activeInHierarchy) {
            Go.to(notiPoint.transform,.5f,new GoTweenConfig().scale(0,false)
            .setEaseType(GoEaseType.BackIn).onComplete(DisableNoti));
        }
    }

    private void DisableNoti(object obj){
        notiPoint.SetActive(false);
    }

}
