/*
 * Tracks life refills against GameMaster.time, the moment the next life is due. CheckForLife works
 * out how many lives have come due, moves GameMaster.time to the next due moment and updates the
 * countdown text. StartCheck then passes that count to LifeEditor, which clamps GameMaster.life to
 * 0..maxLife and sets completeRefuel.
 */
using System;
using UnityEngine;

public class LifeManager : MonoBehaviour
{
    public static LifeManager lm;
    public GameObject mainLife;
    public GameObject lifeObj;
    public Color activeColor, deactiveColor;
    public int fillCount;
    public TimeSpan nextLifeTimer;
    public int minForEveryFill = 6;
    public DateTime completeRefuel;
    void OnEnable()
    {
        lm = this;
    }

    public void StartCheck()
    {
        if (CheckForLife())
        {
            LifeEditor(fillCount);
        }
        else
        {
            LifeEditor(0);
        }
    }

    /// <summary>
    /// Buying adds one life slot and raises maxLife, ignoring count. Otherwise count slot objects
    /// are added with no change to GameMaster values.
    /// </summary>
    public void AddLife(int count, bool buy)
    {
        if (buy)
        {
            Instantiate(lifeObj, mainLife.transform);
            GameMaster.maxLife++;
            GameController.gc.ReFuel(GameMaster.maxLife);
            GameMaster.gameMaster.Save();
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                Instantiate(lifeObj, mainLife.transform);
            }
        }

    }

    public void LifeEditor(int i = 0)
    {
        GameMaster.life += i;

        if (GameMaster.life < 0)
        {
            GameMaster.life = 0;
        }
        else
        {
            if (GameMaster.life > GameMaster.maxLife)
            {
                GameMaster.life = GameMaster.maxLife;
            }
        }

        // Full refill time. Example: maxLife 5, life 2 and 6 minutes per fill give 5-2-1 = 2
        // fills, so 12 minutes after the next due time.
        completeRefuel = GameMaster.time.AddMinutes(((GameMaster.maxLife - GameMaster.life - 1) * minForEveryFill));
    }

    public bool CheckForLife()
    {
        bool returnVal;

        if (GameMaster.life < GameMaster.maxLife)
        {
            nextLifeTimer = GameMaster.time - System.DateTime.Now;

            if (nextLifeTimer.TotalSeconds < 0)
            {
                // Whole minutes overdue, hours and days included. Example: 13 min overdue with 6 per
                // fill gives 13/6 = 2, plus 1, so 3 lives.
                fillCount = (Mathf.FloorToInt(-(int)nextLifeTimer.TotalMinutes / minForEveryFill) + 1);

                // Time until the next life. Example for 13 min 20 s overdue: (int)TotalMinutes is
                // -13 and -13 % 6 is -1, giving 5 - 1 = 4 minutes; Seconds is -20, giving 40
                // seconds, so 4:40.
                nextLifeTimer = new TimeSpan(0, minForEveryFill - 1 + Mathf.FloorToInt((int)nextLifeTimer.TotalMinutes % minForEveryFill), 60 + nextLifeTimer.Seconds);

                GameMaster.time = System.DateTime.Now + nextLifeTimer;
                GameController.gc.NextLifeTextSetting(nextLifeTimer.Minutes.ToString("00") + ":" + nextLifeTimer.Seconds.ToString("00") + " " +
                SmartLocalization.LanguageManager.Instance.GetTextValue("leftToRefuel"));
                returnVal = true;

            }
            else
            {
                fillCount = 0;
                // Not yet due: the countdown shows only the Minutes and Seconds parts of the
                // remaining time.
                GameController.gc.NextLifeTextSetting(nextLifeTimer.Minutes.ToString("00") + ":" + nextLifeTimer.Seconds.ToString("00") + " " +
                SmartLocalization.LanguageManager.Instance.GetTextValue("leftToRefuel"));
                returnVal = false;
            }
        }
        else
        {
            // Full: the next due moment is pushed one fill period ahead of now.
            GameMaster.time = DateTime.Now.AddMinutes(minForEveryFill);

            GameController.gc.NextLifeTextSetting(SmartLocalization.LanguageManager.Instance.GetTextValue("full"));
            fillCount = 0;
            returnVal = false;
        }

        return returnVal;
    }
}
