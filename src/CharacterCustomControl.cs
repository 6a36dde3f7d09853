/*
 * Holds the selectable characters, sorts them by friendValue at startup, and applies the chosen
 * character's sprite and particle colors to the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterCustomControl : MonoBehaviour
{
    public static CharacterCustomControl ccc;
    public GameObject characterSprite;
    public ParticleSystem charParticle;
    public FriendsClass myFriend;

    [Header("Characters list")]
    public List<GameObject> characters;

    void Awake()
    {
        ccc = this;
        bool swapped;
        // Bubble sort, ascending by friendValue, repeating passes until one makes no swap; equal
        // values keep their order. Every entry must carry a FriendsClass component.
        do
        {
            swapped = false;

            for (int i = 0; i < characters.Count - 1; i++)
            {
                if (characters[i].GetComponent<FriendsClass>().friendValue > characters[i + 1].GetComponent<FriendsClass>().friendValue)
                {
                    GameObject temp = characters[i + 1];
                    characters[i + 1] = characters[i];
                    characters[i] = temp;
                    swapped = true;
                }
            }
        }
        while (swapped);
    }

    /// <summary>
    /// Looks up the saved current character and applies its sprite. Particles start with a random
    /// color between its primary and secondary colors, and with sizes from 0.01 to 0.05.
    /// </summary>
    public void PrepairCharacter()
    {
        myFriend = CharacterInformation(GameMaster.currentCharName);
        characterSprite.GetComponent<SpriteRenderer>().sprite = myFriend.friendSprite;
        var main = charParticle.main;
        main.startColor = new ParticleSystem.MinMaxGradient(myFriend.primaryColor, myFriend.secondaryColor);
        main.startSize = new ParticleSystem.MinMaxCurve(0.01f,0.05f);
    }

    /// <summary>
    /// Linear search by name. An unknown name falls back to the first entry, which after sorting
    /// has the lowest friendValue, so the list needs at least one character.
    /// </summary>
    public FriendsClass CharacterInformation(FriendNameEnum.Friends fName)
    {
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].GetComponent<FriendsClass>().friendName == fName)
            {
                return characters[i].GetComponent<FriendsClass>();
            }
        }

        return characters[0].GetComponent<FriendsClass>();
    }

}
