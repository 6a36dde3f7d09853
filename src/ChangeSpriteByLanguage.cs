/*
 * Picks one of three sprites from the device's system language when the object starts, and puts it
 * on the object's UI Image or, if there is none, on its SpriteRenderer. Simplified Chinese gets
 * chSimple, Traditional Chinese gets chTrad, and every other language falls back to english. The
 * choice is made once and is not revisited.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSpriteByLanguage : MonoBehaviour
{
    public Sprite english,
                 chTrad,
                 chSimple;

    // Use this for initialization
    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            // Image is checked first, so an object with both components only has its Image
            // changed.
            if (GetComponent<Image>() != null)
            {
                GetComponent<Image>().sprite = chSimple;
            }
            else if (GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<SpriteRenderer>().sprite = chSimple;
            }
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            if (GetComponent<Image>() != null)
            {
                GetComponent<Image>().sprite = chTrad;
            }
            else if (GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<SpriteRenderer>().sprite = chTrad;
            }
        }
        else
        {
            if (GetComponent<Image>() != null)
            {
                GetComponent<Image>().sprite = english;
            }
            else if (GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<SpriteRenderer>().sprite = english;
            }
        }
    }
}
