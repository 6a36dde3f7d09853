using UnityEngine;

/// <summary>
/// The "Score" child of an obstacle: the player passing it scores one, and the level's last one
/// completes the world.
/// </summary>
public class ScoreClass : MonoBehaviour {

    /// <summary>
    /// Set by EnemyClass.DestroyObstacle, so an obstacle on its way out scores nothing.
    /// </summary>
    public bool onDestroy;

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "Player" && !onDestroy) {
            GameController.gc.ScoreUpTrigger(1);
            if (GameController.gc.score >= LevelDesign.ld.GetLevelObstacleCount(ChangeWorld.change.worldIndex)) {
                GameController.gc.CompleteGame(transform.parent.gameObject);
            }
        }
    }
}
