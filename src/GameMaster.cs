using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// The player's state as static fields. Awake loads it from save.xml in persistentDataPath, or
/// sets a new player's defaults; Save writes it back.
/// </summary>
public class GameMaster : MonoBehaviour {

    public static GameMaster gameMaster;

    public static int life, maxLife;
    /// <summary>
    /// When the next life is due.
    /// </summary>
    public static DateTime time;
    public static List<WorldClass> worlds;
    public static List<List<bool>> worldsStar;
    public static int worldIndex;
    public static int collectedStars, collectedKeys, maxCollectedKey;
    public static bool music, sfx, rated, shared, purchased;
    public static List<FriendNameEnum.Friends> buyedCharacters;
    public static FriendNameEnum.Friends currentCharName;
    public static bool jumpTutorial, doubleJumpTutorial, firstTimePlay, isSlideYet;
    public static int gamePlayed, gameOverCount, jumpCount;
    public static DateTime LastPlayDate;
    public static List<string> collectRewardDays;
    public static int todayKeys;

    // Not saved: these live only for a run of the program.
    public static int dieCycle, promoCount;
    public static int promoMax = 3;
    public static float gamePlayTimer;

    /// <summary>
    /// Everything Save writes.
    /// </summary>
    [Serializable]
    class SaveData {
        public int life, maxLife;
        public DateTime time;
        public List<WorldClass> worlds;
        public List<List<bool>> worldsStar;
        public int worldIndex, collectedStars, collectedKeys, maxCollectedKey;
        public bool music, sfx, rated, shared, purchased;
        public List<FriendNameEnum.Friends> buyedCharacters;
        public FriendNameEnum.Friends currentCharName;
        public bool jumpTutorial, doubleJumpTutorial, firstTimePlay, isSlideYet;
        public int gamePlayed, gameOverCount, jumpCount;
        public DateTime LastPlayDate;
        public List<string> collectRewardDays;
        public int todayKeys;
    }

    static string SavePath {
        get { return Path.Combine(Application.persistentDataPath, "save.xml"); }
    }

    void Awake() {
        gameMaster = this;
        if (File.Exists(SavePath)) {
            Load();
        } else {
            SetDefaults();
        }
    }

    /// <summary>
    /// worldsStar stays null for a new player, so Start builds the star table from LevelDesign.
    /// </summary>
    void Start() {
        if (worldsStar != null) {
            LevelDesign.ld.Checking();
        } else {
            LevelDesign.ld.Initialize();
        }
    }

    void Update() {
        gamePlayTimer += Time.deltaTime;
    }

    /// <summary>
    /// Six LevelDesign worlds, then the coming-soon world. maxStar is the count of starred
    /// obstacles, and each world needs the stars of all the worlds before it.
    /// </summary>
    void SetDefaults() {
        // LevelDesign.ld is only set in its OnEnable, which may not have run yet.
        LevelDesign level = FindObjectOfType<LevelDesign>();
        List<List<bool>> stared = new List<List<bool>> {
            level.Level_1_Stared, level.Level_2_Stared, level.Level_3_Stared,
            level.Level_4_Stared, level.Level_5_Stared, level.Level_6_Stared
        };
        string[] names = { "Earth", "Moon", "CandyLand", "Ice", "NewTech", "FireBall", "ComingSoon" };
        float[] rotSpeeds = { 30, 32, 34, 36, 38, 40, 20 };
        float[] gravities = { 1, 0.6f, 1, 1.1f, 1.2f, 1.4f, 1 };

        worlds = new List<WorldClass>();
        int needed = 0;
        for (int i = 0; i < stared.Count; i++) {
            int max = stared[i].FindAll(s => s).Count;
            worlds.Add(new WorldClass(names[i], needed, 0, max, i, false, false, false, false, rotSpeeds[i], gravities[i]));
            needed += max;
        }
        worlds.Add(new WorldClass(names[6], needed, 0, 0, 6, false, true, false, false, rotSpeeds[6], gravities[6]));

        worldsStar = null;
        worldIndex = 0;
        maxLife = 5;
        life = maxLife;
        time = DateTime.Now;
        collectedStars = 0;
        collectedKeys = 0;
        maxCollectedKey = 99;
        music = true;
        sfx = true;
        rated = false;
        shared = false;
        purchased = false;
        buyedCharacters = new List<FriendNameEnum.Friends> { FriendNameEnum.Friends.bobo };
        currentCharName = FriendNameEnum.Friends.bobo;
        jumpTutorial = false;
        doubleJumpTutorial = false;
        firstTimePlay = true;
        isSlideYet = false;
        gamePlayed = 0;
        gameOverCount = 0;
        jumpCount = 0;
        LastPlayDate = DateTime.Now;
        collectRewardDays = new List<string>();
        todayKeys = 0;
    }

    /// <summary>
    /// SaveData's fields carry the static fields of the same names.
    /// </summary>
    void Load() {
        SaveData data;
        using (FileStream fs = File.OpenRead(SavePath)) {
            data = (SaveData) new DataContractSerializer(typeof(SaveData)).ReadObject(fs);
        }
        foreach (FieldInfo f in typeof(SaveData).GetFields()) {
            typeof(GameMaster).GetField(f.Name).SetValue(null, f.GetValue(data));
        }
    }

    public void Save() {
        SaveData data = new SaveData();
        foreach (FieldInfo f in typeof(SaveData).GetFields()) {
            f.SetValue(data, typeof(GameMaster).GetField(f.Name).GetValue(null));
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        using (FileStream fs = File.Create(SavePath)) {
            new DataContractSerializer(typeof(SaveData)).WriteObject(fs, data);
        }
    }

    /// <summary>
    /// Records today in the form DailyReward.CheckForKey looks for.
    /// </summary>
    public void SetRewardDay() {
        collectRewardDays.Add(DateTime.Now.Date.ToShortDateString());
        LastPlayDate = DateTime.Now;
    }
}
