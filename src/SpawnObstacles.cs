using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Activates the current world's pooled obstacles at the spawn point, obstacle i when the run's
/// clock reaches LevelDesign's time i. The clock stops at game over and pause.
/// </summary>
public class SpawnObstacles : MonoBehaviour {

    public static SpawnObstacles sobs;
    public GameObject spawnPosParent;

    List<GameObject> obstacles = new List<GameObject>();
    List<float> times = new List<float>();
    int world;
    int nextIndex;
    float clock;
    bool spawning;

    void Awake() {
        sobs = this;
    }

    void Update() {
        if (spawning && !GameController.gc.gameover && !GameController.gc.pause) {
            clock += Time.deltaTime;
            while (nextIndex < obstacles.Count && clock >= times[nextIndex]) {
                Spawn(nextIndex);
                nextIndex++;
            }
        }
    }

    /// <summary>
    /// Takes the current world's pool and times and starts the run's clock from zero.
    /// </summary>
    public void SetLevel() {
        world = ChangeWorld.change.worldIndex;
        switch (world) {
            case 0:
                obstacles = LevelDesign.ld.Get_Level_1_Obstacles();
                times = LevelDesign.ld.Level_1_Time;
                break;
            case 1:
                obstacles = LevelDesign.ld.Get_Level_2_Obstacles();
                times = LevelDesign.ld.Level_2_Time;
                break;
            case 2:
                obstacles = LevelDesign.ld.Get_Level_3_Obstacles();
                times = LevelDesign.ld.Level_3_Time;
                break;
            case 3:
                obstacles = LevelDesign.ld.Get_Level_4_Obstacles();
                times = LevelDesign.ld.Level_4_Time;
                break;
            case 4:
                obstacles = LevelDesign.ld.Get_Level_5_Obstacles();
                times = LevelDesign.ld.Level_5_Time;
                break;
            case 5:
                obstacles = LevelDesign.ld.Get_Level_6_Obstacles();
                times = LevelDesign.ld.Level_6_Time;
                break;
        }
        clock = 0;
        nextIndex = 0;
        spawning = true;
    }

    /// <summary>
    /// Puts obstacle i back at the spawn point with its children where its Awake recorded them.
    /// An obstacle that was never active has no record yet; its Awake runs on SetActive.
    /// </summary>
    void Spawn(int i) {
        GameObject obstacle = obstacles[i];
        EnemyClass enemy = obstacle.GetComponent<EnemyClass>();
        obstacle.transform.localPosition = Vector3.zero;
        obstacle.transform.rotation = spawnPosParent.transform.rotation;
        if (enemy.childPos.Count > 0) {
            for (int c = 0; c < obstacle.transform.childCount; c++) {
                Transform child = obstacle.transform.GetChild(c);
                // A DestroyObstacle still running would move the child away and hide the obstacle.
                Go.killAllTweensWithTarget(child);
                child.localPosition = enemy.childPos[c];
                child.localScale = new Vector3(enemy.childScale[c].x, enemy.childScale[c].y, child.localScale.z);
                if (child.GetComponent<ScoreClass>() != null) {
                    child.GetComponent<ScoreClass>().onDestroy = false;
                }
            }
        }
        obstacle.SetActive(true);
        enemy.SetStar(GameMaster.worldsStar[world][i]);
    }

    /// <summary>
    /// Stops spawning and sends every active obstacle of the current pool away.
    /// </summary>
    public void DestroyActiveObstacles() {
        spawning = false;
        for (int i = 0; i < obstacles.Count; i++) {
            if (obstacles[i].activeSelf) {
                obstacles[i].GetComponent<EnemyClass>().DestroyObstacle();
            }
        }
    }
}
