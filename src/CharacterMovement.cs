/*
 * Drives the player's jumps on a 2D rigidbody from the space key or a new touch, with a jetpack
 * mode that instead pushes up while space is held. The jump and doubleJump flags, set through
 * ResetJump, together with the canJump and canDoubleJump permissions set in OnEnable, decide which
 * jump a tap triggers. Each jump zeroes velocity, applies an upward impulse and turns the sprite a
 * quarter turn snapped to a multiple of 90 degrees. SpringForce gives a stronger launch with a
 * half turn.
 */
using UnityEngine;
using Prime31.ZestKit;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing;

public class CharacterMovement : MonoBehaviour
{
    public static CharacterMovement cm;
    private Rigidbody2D rd;
    public Transform world;
    public float jumpForce = 5.0f;
    public float doubleJumpForce = 5.0f;
    public bool canJump = true;
    public bool canDoubleJump = true;
    public GameObject mainChar;
    public bool jump;
    public bool doubleJump;
    public bool jetpack;
    public float jetPackGravity = 0.5f;
    private bool isTouched;
    private float timer ;
    private float charRotateTemp;

    void OnEnable()
    {
        // In the first world the tutorials gate jumping: during the jump tutorial neither jump is
        // allowed, and during the double jump tutorial only the first is. Other worlds allow both.
        // Awake sets cm before OnEnable runs on the same object.
        if (ChangeWorld.change.worldIndex == 0)
        {
            if (GameMaster.jumpTutorial)
            {
                cm.SetJumpAccess(false, false);
            }
            else if (GameMaster.doubleJumpTutorial)
            {
                cm.SetJumpAccess(true, false);
            }
            else
            {
                cm.SetJumpAccess(true, true);
            }
        }
        else
        {
            cm.SetJumpAccess(true, true);
        }
    }

    void Awake()
    {
        cm = this;
    }

	// Use this for initialization
	void Start ()
    {
        rd = gameObject.GetComponent<Rigidbody2D>();
    }

    public void SetJumpAccess(bool allowJump = true, bool allowDoubleJump = true)
    {
        canJump = allowJump;
        canDoubleJump = allowDoubleJump;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!jetpack)
        {
            // A tap triggers the first jump while jump is set, otherwise the double jump while
            // doubleJump remains. A tap during pause, or over an object tagged excludeUiTouch, is
            // ignored.
            if (((GetSpace() && !IsPointerOverUIObject() && !GameController.gc.pause) ||
            (GetTouch() && !IsPointerOverUIObject() && !GameController.gc.pause)))
            {
                if (jump && canJump)
                {
                    Jump();
                }
                else if (doubleJump && !jump && canDoubleJump && !GameController.gc.pause)
                {
                    DoubleJump();
                }
            }
        }
        else
        {
            //Jetpack
            rd.gravityScale = jetPackGravity;
            // In jetpack mode the gravity scale is lowered, and a force of twice jumpForce is
            // added on every frame that space is held.
            if ((Input.GetKey(KeyCode.Space)) && !IsPointerOverUIObject())
            {
                Vector3 v = 2 * jumpForce * Vector2.up;
                rd.AddForce((Vector2)v);
            }
        }
    }

    //jump func
    public void Jump()
    {
        GameController.gc.JumpCounter(1);
        // charRotateTemp and the sprite are wrapped back to 0 once a full turn is reached.
        if (charRotateTemp >= 360)
        {
            charRotateTemp = 0;
            mainChar.transform.localEulerAngles = new Vector3(0, 0, charRotateTemp);
        }

        jump = false;
        GetComponent<AudioManager>().PlayMusic();
        // Zeroing velocity before the impulse makes every jump the same height, whatever the
        // current fall speed.
        rd.velocity = Vector2.zero;
        Vector3 v = jumpForce * Vector2.up;
        rd.AddRelativeForce((Vector2)v, ForceMode2D.Impulse);

        Go.killAllTweensWithTarget(mainChar.transform);
        // The target is a quarter turn past the current angle, snapped down to a multiple of 90: z
        // 30 gives 120, which floors to 90.
        charRotateTemp = mainChar.transform.localEulerAngles.z + 90.0f;
        charRotateTemp = Mathf.Floor((charRotateTemp + 0) / 90) * 90;
        Go.to(mainChar.transform, 0.2f, new GoTweenConfig().localEulerAngles(new Vector3(0,0,charRotateTemp)).setEaseType(GoEaseType.Linear));
    }

    public void DoubleJump()
    {
        GameController.gc.JumpCounter(1);
        if (charRotateTemp >= 360)
        {
            charRotateTemp = 0;
            mainChar.transform.localEulerAngles = new Vector3(0, 0, charRotateTemp);
        }

        doubleJump = false;
        GetComponent<AudioManager>().PlayMusic();

        rd.velocity = Vector2.zero;
        Vector3 v = doubleJumpForce * Vector2.up;
        rd.AddRelativeForce((Vector2)v, ForceMode2D.Impulse);

        // The double jump builds on the stored target instead of the live angle, so the turn
        // continues from where the first jump's tween was heading.
        charRotateTemp += 90.0f;
        charRotateTemp = Mathf.Floor((charRotateTemp + 0) / 90) * 90;
        Go.killAllTweensWithTarget(mainChar.transform);
        Go.to(mainChar.transform, 0.2f, new GoTweenConfig().localEulerAngles(new Vector3(0, 0, charRotateTemp)).setEaseType(GoEaseType.Linear));
    }

    public void SpringForce(float springForce)
    {
        rd.velocity = Vector2.zero;
        Vector3 v = springForce * Vector2.up;
        rd.AddRelativeForce((Vector2)v, ForceMode2D.Impulse);

        jump = false;
        doubleJump = false;

        // A spring adds a half turn, so z 90 gives 270. The sprite is reset to 0 first, so the 0.6
        // second tween spins from zero to that angle.
        charRotateTemp = mainChar.transform.localEulerAngles.z + 180f;
        charRotateTemp = Mathf.Floor((charRotateTemp + 0) / 90) * 90;
        Go.killAllTweensWithTarget(mainChar.transform);
        mainChar.transform.localEulerAngles = Vector3.zero;
        Go.to(mainChar.transform, 0.6f, new GoTweenConfig().localEulerAngles(new Vector3(0, 0, charRotateTemp)).setEaseType(GoEaseType.Linear));
    }

    private bool GetSpace()
    {
        return Input.GetKeyDown(KeyCode.Space);
    }

    /// <summary>
    /// Returns true only when the topmost UI hit under the pointer carries the excludeUiTouch tag;
    /// no hit, or any other top object, returns false.
    /// </summary>
    private bool IsPointerOverUIObject() 
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        if (results.Count > 0)
        {
            return results[0].gameObject.tag == "excludeUiTouch";
        }

        return false;
    }


    /// <summary>
    /// Reports whether any touch began this frame; with no touches, or none in the Began phase, the
    /// flag is cleared.
    /// </summary>
    public bool GetTouch()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {

                // The first touch that began ends the loop, so a later held finger can't clear it.
                Touch touch = Input.GetTouch(i);
                bool began = touch.phase == TouchPhase.Began;
                if (began)
                {
                    isTouched = true;
                    break;
                }
                else
                    isTouched = false;
            }
        }
        else
        {
            isTouched = false;
        }

        return isTouched;
    }

    public void ResetAngles()
    {
        charRotateTemp = 0;
        mainChar.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Sets both jump flags to the same value, false by default.
    /// </summary>
    public void ResetJump(bool reset = false)
    {
        jump = reset;
        doubleJump = reset;
    }
}
