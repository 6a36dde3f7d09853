using UnityEngine;

/// <summary>
/// Bobs 5 units up and scales to 1.1 in an endless ping-pong, measured from the position held when
/// the object is first enabled.
/// </summary>
public class newNotifMovement : MonoBehaviour
{

    public float time;
    private void OnEnable()
    {
        // The endless tween goes on while the object is disabled, so a later enable starts none.
        if (!Go.TweenIsRunning(transform))
            Go.to(transform
                ,time
                ,new GoTweenConfig()
                .localPosition(new Vector3(transform.localPosition.x, transform.localPosition.y + 5, transform.localPosition.z))
                .setEaseType(GoEaseType.BackOut)
                .scale(1.1f)
                .setIterations(-1, GoLoopType.PingPong));
    }
}
