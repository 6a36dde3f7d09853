// Stand-in for the cross-promotion service: starts at once and prints each promo it is asked to show.
using UnityEngine;

public class AlvaRaSDK : MonoBehaviour {

    public static AlvaRaSDK _Instance;
    public bool initialized;

    void Awake() {
        _Instance = this;
    }

    public void OnStart() {
        initialized = true;
        Debug.Log("Promo: service started");
    }

    public void ShowPromo() {
        Debug.Log("Promo: promo shown");
    }
}
