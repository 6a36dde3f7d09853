using UnityEngine;

/// <summary>
/// Copies the character's position each frame, but only while the character is active, so it stays
/// put while hidden.
/// </summary>
public class CharacterFollower : MonoBehaviour {

    public GameObject mainCharacter;

    // Update is called once per frame
    void Update()
    {
        if (mainCharacter.activeInHierarchy)
        {
            transform.position = mainCharacter.transform.position;
        }
    }
}
