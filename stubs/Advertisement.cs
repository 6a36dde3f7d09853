// Stand-in for the ad network: always ready and online; prints each ad it is asked to show.
using UnityEngine;

public class AdvertisementScript : MonoBehaviour {

    public static AdvertisementScript adClass;

    /// <summary>
    /// An ad is always ready.
    /// </summary>
    public bool IsAdReady {
        get { return true; }
    }

    /// <summary>
    /// The internet test always passes.
    /// </summary>
    public bool TestResult {
        get { return true; }
    }

    void Awake() {
        adClass = this;
    }

    public void ShowInterstitial() {
        Debug.Log("Ads: interstitial shown");
    }

    public void ShowBannerAd(bool show, bool top) {
        if (show) {
            Debug.Log("Ads: banner shown at the " + (top ? "top" : "bottom"));
        } else {
            Debug.Log("Ads: banner hidden");
        }
    }
}
