/*
 * Serializable data record for one world. It holds the stars needed to open it, its collected and
 * maximum stars, level index, best and last score, played, coming-soon, conquered and
 * star-complete flags, rotation speed and gravity.
 */
using UnityEngine;

[System.Serializable]
public class WorldClass {
    public string name;
    public int neededStarToOpen, collectedStar, maxStar, levelIndex, bestScore,lastScore;
    public bool isPlayed,commingSoon, conquered, completeStars;
    public float rotSpeed, gravity;
    public int attempt, jumps;

    /// <summary>
    /// Both scores start at zero, and attempt and jumps keep their default of zero. The continued
    /// argument is stored in commingSoon.
    /// </summary>
    public WorldClass(string nm, int openStar, int collected, int max, int lvlindex, bool played, 
    bool continued, bool isConquered, bool isStarsComplete, float speed,float grav) {
        name = nm;
        neededStarToOpen = openStar;
        collectedStar = collected;
        maxStar = max;
        levelIndex = lvlindex;
        bestScore = 0;
        lastScore = 0;
        isPlayed = played;
        commingSoon = continued;
        conquered = isConquered;
        completeStars = isStarsComplete;
        rotSpeed = speed;
        gravity = grav;
    }
}
