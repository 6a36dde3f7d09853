/*
 * After game over, punches this object's scale to zero once more than 2 seconds of
 * GameMaster.gamePlayTimer have passed since enable or the last punch.
 */
using UnityEngine;

public class NotificationClass : MonoBehaviour
{
    float timer;

    void OnEnable()
    {
        timer = GameMaster.gamePlayTimer;
    }

    void Update()
    {
        if (GameMaster.gamePlayTimer - timer >2 && GameController.gc.gameover)
        {
            Go.to(
                transform
                , 1
                , new GoTweenConfig()
                .scale(0)
                .setEaseType(GoEaseType.Punch)
                );

            timer = GameMaster.gamePlayTimer;
        }
    }
}
