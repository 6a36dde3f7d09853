/*
 * Drives the no-ads purchase panel. ShowPurchase opens it only after game over, ClosePurchase or
 * Escape scales it away and OnComplete hides it, and OnBuyNoAD grants the purchase rewards once.
 * While the panel is open, GameController's canMinimizeApp is held false.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseHandler : MonoBehaviour
{
    public static PurchaseHandler _Instance;

    public GameObject purchasePanel;
    public GameObject purchaseHolder;

    public Button restore1_Button;
    public Button restore2_Button;
    public Button buyButton;

    public GameObject panelWithAd;
    public GameObject panelnoAd;

    public bool purchaseShown;

	void Awake () {
        _Instance = this;

        purchaseShown = false;

        purchasePanel.SetActive(false);
        // Hides both restore buttons and moves the buy button to x 0 on its row.
        restore1_Button.transform.gameObject.SetActive(false);
        restore2_Button.transform.gameObject.SetActive(false);
        buyButton.transform.localPosition = new Vector3(0, buyButton.transform.localPosition.y, buyButton.transform.localPosition.z);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && purchaseShown)
        {
            ClosePurchase();
        }
    }

    public void ShowPurchase()
    {
        if (!GameController.gc.gameover)
            return;

        ResetPanels();

        purchaseShown = true;
        GameController.gc.canMinimizeApp = false;

        purchasePanel.SetActive(true);

        Go.to(purchaseHolder.transform, 0.5f, new GoTweenConfig()
            .scale(1f)
            .setEaseType(GoEaseType.BackOut));
    }

    public void ClosePurchase()
    {
        purchaseShown = false;
        GameController.gc.canMinimizeApp = true;

        // Stops a scale-in still running so the close tween takes over.
        Go.killAllTweensWithTarget(purchaseHolder.transform);
        Go.to(purchaseHolder.transform, 0.5f, new GoTweenConfig()
            .scale(0)
            .onComplete(OnComplete)
            .setEaseType(GoEaseType.BackIn));
    }
    public void OnBuyNoAD()
    {
        // A first buy swaps the panels, sets purchased, calls GetKey(20), shows a notification,
        // unlocks two friend achievements and saves. Repeat buys only play the error sound.
        if (!GameMaster.purchased)
        {
            panelWithAd.SetActive(false);
            panelnoAd.SetActive(true);
            GameMaster.purchased = true;

            GameController.gc.GetKey(20);
            GameController.gc.ShowNewNotification(true);

            AchievementSystem.achSys.CharacterAchievement(FriendNameEnum.Friends.nana.ToString());
            AchievementSystem.achSys.CharacterAchievement(FriendNameEnum.Friends.tisa.ToString());

            GameMaster.gameMaster.Save();
        }
        else
        {
            AudioLibrary.al.ErrorSound();//error sound effect
        }
    }

    void OnComplete(object obj)
    {
        purchasePanel.SetActive(false);
    }

    void ResetPanels()
    {
        // Closes the worlds side panel and starts the holder at zero scale for the pop-in.
        WorldsSidePanelScript.wsp.ChangePosition(WorldsSidePanelScript.states.close, GoEaseType.BackIn);

        purchaseHolder.transform.localScale = Vector3.zero;
        // Shows the panel matching the stored purchase flag.
        if (GameMaster.purchased)
        {
            panelWithAd.SetActive(false);
            panelnoAd.SetActive(true);
        }
        else
        {
            panelWithAd.SetActive(true);
            panelnoAd.SetActive(false);
        }
    }
}
