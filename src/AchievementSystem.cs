using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reports achievements to the store's game service. Each milestone list pairs with the id list
/// beside it, index by index; a milestone is reached when the count is at least its value.
/// </summary>
public class AchievementSystem : MonoBehaviour {

    public static AchievementSystem achSys;
    public List<int> gameOverMilestones = new List<int>();
    public List<string> gameOverIds = new List<string>();
    public List<int> starMilestones = new List<int>();
    public List<string> starIds = new List<string>();
    public List<int> keyMilestones = new List<int>();
    public List<string> keyIds = new List<string>();
    /// <summary>
    /// Character names as FriendNameEnum.Friends.ToString() gives them.
    /// </summary>
    public List<string> characterNames = new List<string>();
    public List<string> characterIds = new List<string>();

    /// <summary>
    /// Ids reported since this scene was loaded; each is reported once.
    /// </summary>
    HashSet<string> reported = new HashSet<string>();

    void Awake() {
        achSys = this;
    }

    public void AchievementChecker() {
        CheckMilestones(gameOverMilestones, gameOverIds, GameMaster.gameOverCount);
    }

    public void StarAchievementChecker() {
        CheckMilestones(starMilestones, starIds, GameMaster.collectedStars);
    }

    public void KeyAchievementChecker() {
        CheckMilestones(keyMilestones, keyIds, GameMaster.collectedKeys);
    }

    /// <summary>
    /// A name without an entry in characterNames has no achievement and reports nothing.
    /// </summary>
    public void CharacterAchievement(string name) {
        int i = characterNames.IndexOf(name);
        if (i >= 0) {
            Report(characterIds[i]);
        }
    }

    void CheckMilestones(List<int> milestones, List<string> ids, int count) {
        for (int i = 0; i < milestones.Count; i++) {
            if (count >= milestones[i]) {
                Report(ids[i]);
            }
        }
    }

    /// <summary>
    /// A report the service turns down is forgotten, so the next check sends it again.
    /// </summary>
    void Report(string id) {
        if (reported.Add(id)) {
            Social.ReportProgress(id, 100.0, success => {
                if (!success) {
                    reported.Remove(id);
                }
            });
        }
    }
}
