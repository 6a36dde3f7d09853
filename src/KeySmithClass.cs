using UnityEngine;

/// <summary>
/// While isKeySmithShown is true, ChangeWorld ignores world slides.
/// </summary>
public class KeySmithClass : MonoBehaviour {

    public static KeySmithClass ksc;
    public bool isKeySmithShown;

    void Awake() {
        ksc = this;
    }
}
