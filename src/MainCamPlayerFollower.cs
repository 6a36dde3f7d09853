/*
 * Moves the main camera toward a target each frame and animates its orthographic size with GoKit
 * tween chains. Update picks the target: the player's parent until the player first jumps, then
 * the player with offsets. After game over it picks the origin or, past an idle limit, the
 * spaceship. ChangeCameraSize selects one zoom sequence from its flags, using the CamSize property
 * so each tween writes straight to Camera.main. Size tweens target this component and shakes
 * target the transform, so the two are cancelled separately.
 */
using UnityEngine;

public class MainCamPlayerFollower : MonoBehaviour
{
    public static MainCamPlayerFollower mcpf;

    public GameObject player;
    public GameObject spaceShip;
    public float yOffset;
    public float xOffset;
    Vector3 playerPos;
    public bool canFollow;

    public float tempCam;
    float cameraSize;
    GoEaseType ease;

    private float tmpTimer;

    /// <summary>
    /// Tweens set this by the name CamSize, so renaming the property breaks every floatProp call
    /// here.
    /// </summary>
    public float CamSize
    {
        get { return tempCam; }
        set 
        {
            tempCam = value;
            Camera.main.orthographicSize = tempCam;
        }
    }

    /// <summary>
    /// Both bounds default to 4 until SetCamSize changes them.
    /// </summary>
    private float maxCamSize = 4;

    private float minCamSize = 4;

    bool firstTime = true;
    public float screenSaverMaxTime = 30;
    void Awake()
    {
        mcpf = this;
    }

    void Start()
    {
        // Starting at 10 makes the first ChangeCameraSize call zoom in from far out. With the
        // defaults it goes 10 to 3.5, then 4.
        Camera.main.orthographicSize = 10;
        ChangeCameraSize(false, false, false);
    }

    public void SetCamSize(float min, float max)
    {
        minCamSize = min;
        maxCamSize = max;
    }

    public void CameraShake(Vector3 magnit, GoShakeType shakeType, float shakeTime = 1f)
    {
        // Clears position and shake tweens on the transform so shakes do not stack; size tweens
        // keep running.
        Go.killAllTweensWithTarget(transform);
        Go.to(transform, shakeTime, new GoTweenConfig()
            .shake(magnit, shakeType));
    }

    public void CameraPunch(float size = 0.2f, float time = 1f, GoEaseType ease = GoEaseType.BackOut)
    {
        // Replaces any running size tween, then eases CamSize to maxCamSize over time seconds.
        Go.killAllTweensWithTarget(this);
        Go.to(this, time, new GoTweenConfig()
            .floatProp("CamSize", maxCamSize)
            .setEaseType(ease));

    }

    public void ChangeCameraSize(bool start, bool contin, bool complete, bool exit = false)
    {
        // Syncs the backing value with the camera so tweens start from the size actually shown.
        tempCam = Camera.main.orthographicSize;

        if (firstTime)
        {
            ease = GoEaseType.BackOut;
        }
        else
        {
            ease = GoEaseType.QuadInOut;
        }

        Go.killAllTweensWithTarget(this);

        // Flags are checked in this order: start, then the first non-start call, then complete,
        // then exit, and finally contin.
        if (start)
        {
            // Dip then settle. With minCamSize 4 it takes 2 s to reach 3, then 1 s to reach 4.
            // This path leaves firstTime unchanged.
            GoTween goTween1 = new GoTween(this, 2,
                    new GoTweenConfig().floatProp("CamSize", minCamSize - 1).setEaseType(GoEaseType.QuadInOut));

            GoTween goTween2 = new GoTween(this, 1,
                    new GoTweenConfig().floatProp("CamSize", minCamSize).setEaseType(GoEaseType.QuadInOut));

            GoTweenChain chain = new GoTweenChain();
            chain.append(goTween1)
              .append(goTween2);

            chain.play();
        }
        else
        {

            if (!firstTime)
            {
                if (complete)
                {
                    // Complete: 1 s to min - 0.5, a 2 s pause, 2 s to max + 0.5, then 1 s to max.
                    // The defaults give 3.5, 4.5, 4.
                    GoTween goTween1 =
                         new GoTween(this, 1,
                         new GoTweenConfig().floatProp("CamSize", minCamSize - 0.5f).setEaseType(GoEaseType.QuadInOut));

                    GoTween goTween3 =
                        new GoTween(this, 2,
                        new GoTweenConfig().floatProp("CamSize", maxCamSize + 0.5f).setEaseType(GoEaseType.QuadInOut));

                    GoTween goTween4 =
                        new GoTween(this, 1,
                        new GoTweenConfig().floatProp("CamSize", maxCamSize).setEaseType(GoEaseType.QuadInOut));

                    GoTweenChain chain = new GoTweenChain();
                    chain.append(goTween1)
                        .appendDelay(2).append(goTween3).append(goTween4);


                    chain.play();
                }
                else if (exit)
                {
                    GoTween goTween3 = new GoTween(this, 1, new GoTweenConfig().floatProp("CamSize", maxCamSize + 0.5f).setEaseType(GoEaseType.QuadInOut));
                    GoTween goTween4 = new GoTween(this, 1, new GoTweenConfig().floatProp("CamSize", maxCamSize).setEaseType(GoEaseType.QuadInOut));

                    GoTweenChain chain = new GoTweenChain();
                    chain.append(goTween3).append(goTween4);

                    chain.play();
                }
                else
                {
                    // Plain call: a 1 s position shake, then 2 s to maxCamSize. With contin set
                    // only the shake runs and the size stays.
                    if (!contin)
                    {
                        GoTween goTween0 =
                        new GoTween(transform,
                            1,
                            new GoTweenConfig()
                            .shake(new Vector3(0.1f,0.1f,0.1f),GoShakeType.Position)
                            .setEaseType(GoEaseType.Linear));

                        GoTween goTween1 =
                        new GoTween(
                            this,
                            2,
                            new GoTweenConfig()
                            .floatProp("CamSize", maxCamSize)
                            .setEaseType(GoEaseType.QuadInOut));
                        
                        

                        GoTweenChain chain = new GoTweenChain();
                        chain.append(goTween0)
                      .append(goTween1);

                        chain.play();
                    }else
                    {
                        CameraShake(new Vector3(0.1f, 0.1f, 0.1f), GoShakeType.Position);
                    }

                }
            }
            else
            {
                // Only the first non-start call runs this overshoot; later calls use the branches
                // above.
                firstTime = false;
                GoTween goTween3 =
                        new GoTween(
                        this,
                        1,
                        new GoTweenConfig()
                        .floatProp("CamSize", maxCamSize - 0.5f)
                        .setEaseType(GoEaseType.QuadOut));

                GoTween goTween4 =
                    new GoTween(
                        this,
                        1,
                        new GoTweenConfig()
                        .floatProp("CamSize", maxCamSize)
                        .setEaseType(GoEaseType.QuadInOut));

                GoTweenChain chain = new GoTweenChain();
                chain.append(goTween3)
                .append(goTween4);

                chain.play();
            }
        }
    }

    void Update()
    {
        // The idle timer resets on input, while the app may not minimize, on a coming-soon world,
        // or while AstroManager.am.isBehind is false for the current world.
        if (Input.touchCount > 0 || Input.GetKeyDown(KeyCode.Mouse0) || !GameController.gc.canMinimizeApp || GameMaster.worlds[ChangeWorld.change.worldIndex].commingSoon
           || !AstroManager.am.isBehind[ChangeWorld.change.worldIndex])
        {
            tmpTimer = 0;
        }

        // While completeStat is true, Update leaves the camera where tweens put it.
        if (!GameController.gc.completeStat)
        {
            if (GameController.gc.gameover)
            {
                tmpTimer += Time.deltaTime;

                // After screenSaverMaxTime seconds idle the camera drifts to the spaceship; before
                // that it heads to the origin.
                if(tmpTimer > screenSaverMaxTime)
                {
                    playerPos = new Vector3(
                  spaceShip.transform.position.x,
                  spaceShip.transform.position.y,
                  -10);
                }
                else
                {
                    playerPos = new Vector3(
                  0,
                  0,
                  -10);
                }

               
            }
            else
            {
                if (!canFollow)
                {
                    // canFollow latches: once jump reads true this branch stops checking it, and
                    // the camera follows the player itself.
                    canFollow = player.GetComponent<CharacterMovement>().jump;

                    playerPos = new Vector3(player.transform.parent.position.x,
                        (player.transform.parent.position.y - yOffset),
                        -10);
                }
                else
                {
                    playerPos = new Vector3(player.transform.position.x - xOffset,
                   (player.transform.position.y - yOffset),
                   -10);
                }

                tmpTimer = 0;
            }

            // Lerp by deltaTime closes about that fraction of the gap each frame, e.g. 1/60 at 60
            // fps, giving a slowing approach; z stays -10.
            transform.position = Vector3.Lerp(
                transform.position,
                playerPos,
                Time.deltaTime);
        }
    }

    public void GoToPosition(Vector3 pos, float delay = 0f)
    {
        Vector3 playerPos = new Vector3(pos.x, pos.y, -10);
        // A two-second move with an Euler shake; the target keeps z at -10 like the follow code.
        Go.to(transform, 2, new GoTweenConfig().setDelay(delay).position(playerPos)

            .shake(new Vector3(0.1f, 0.1f, 0.1f), GoShakeType.Eulers).setEaseType(GoEaseType.CubicInOut));
    }
}
