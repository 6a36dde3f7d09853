/*
 * Holds six levels' obstacle prefabs, per-level time lists and star flags, and turns the prefabs
 * into pooled instances on demand. OnEnable registers the component as the static ld and bundles
 * the six time and star lists, in level order, into tempFloatList and tempBoolList. Initialize
 * seeds GameMaster.worldsStar from the inspector star lists and saves. Checking reconciles a
 * loaded worldsStar with those lists and makes tempBoolList the live table. Each
 * Get_Level_N_Obstacles builds its pool once, parented under SpawnObstacles.sobs.spawnPosParent,
 * and GetLevelObstacleCount reports prefab counts by zero-based level index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDesign : MonoBehaviour
{
    /// <summary>
    /// Static handle to the most recently enabled instance; it is reassigned on every OnEnable.
    /// </summary>
    public static LevelDesign ld;

    #region  Initialization
    /// <summary>
    /// One flag per level, set once that level's pool is built, so later Get calls return the
    /// existing instances instead of instantiating again.
    /// </summary>
    private bool isPooled_lvl_1;
    private bool isPooled_lvl_2;
    private bool isPooled_lvl_3;
    private bool isPooled_lvl_4;
    private bool isPooled_lvl_5;
    private bool isPooled_lvl_6;

    /// <summary>
    /// Index 0 to 5 holds levels 1 to 6. After Checking, tempBoolList is the same object as
    /// GameMaster.worldsStar.
    /// </summary>
    public List<List<float>> tempFloatList = new List<List<float>>();
    public List<List<bool>> tempBoolList = new List<List<bool>>();

    #endregion



    #region Level 1 _ Earth

    [Header("Level 1 _ Earth")]
    public List<GameObject> level_1_Obstacles = new List<GameObject>();
    /// <summary>
    /// Filled by Get_Level_1_Obstacles; entry i is an instance of level_1_Obstacles[i], and the
    /// other levels' pools follow the same pattern.
    /// </summary>
    List<GameObject> level_1_Pooled_Obstacles = new List<GameObject>();
    public List<float> Level_1_Time = new List<float>();
    public List<bool> Level_1_Stared = new List<bool>();

    #endregion

    #region Level 2 _ Moon
    [Header("Level 2 _ Moon")]
    public List<GameObject> level_2_Obstacles = new List<GameObject>();
    List<GameObject> level_2_Pooled_Obstacles = new List<GameObject>();
    public List<float> Level_2_Time = new List<float>();
    public List<bool> Level_2_Stared = new List<bool>();

    #endregion

    #region Level 3 _ CandyLand
    [Header("Level 3 _ CandyLand")]
    public List<GameObject> level_3_Obstacles = new List<GameObject>();
    List<GameObject> level_3_Pooled_Obstacles = new List<GameObject>();
    public List<float> Level_3_Time = new List<float>();
    public List<bool> Level_3_Stared = new List<bool>();

    #endregion

    #region Level 4 _ Ice
    [Header("Level 4 _ Ice")]
    public List<GameObject> level_4_Obstacles = new List<GameObject>();
    List<GameObject> level_4_Pooled_Obstacles = new List<GameObject>();
    public List<float> Level_4_Time = new List<float>();
    public List<bool> Level_4_Stared = new List<bool>();

    #endregion

    #region Level 5 _ NewTech
    [Header("Level 5 _ NewTech")]
    public List<GameObject> level_5_Obstacles = new List<GameObject>();
    List<GameObject> level_5_Pooled_Obstacles = new List<GameObject>();
    public List<float> Level_5_Time = new List<float>();
    public List<bool> Level_5_Stared = new List<bool>();

    #endregion

    #region Level 6 _ FireBall
    [Header("Level 6 _ FireBall")]
    public List<GameObject> level_6_Obstacles = new List<GameObject>();
    List<GameObject> level_6_Pooled_Obstacles = new List<GameObject>();
    public List<float> Level_6_Time = new List<float>();
    public List<bool> Level_6_Stared = new List<bool>();

    #endregion

    #region GETTERS AND SETTERS
    private void OnEnable()
    {
        ld = this;

        // New tables on each enable, so they hold six entries; a star table already made live
        // keeps its lists.
        tempFloatList = new List<List<float>>();
        tempBoolList = new List<List<bool>>();

        tempFloatList.Add(Level_1_Time);
        tempBoolList.Add(Level_1_Stared);

        tempFloatList.Add(Level_2_Time);
        tempBoolList.Add(Level_2_Stared);

        tempFloatList.Add(Level_3_Time);
        tempBoolList.Add(Level_3_Stared);

        tempFloatList.Add(Level_4_Time);
        tempBoolList.Add(Level_4_Stared);

        tempFloatList.Add(Level_5_Time);
        tempBoolList.Add(Level_5_Stared);

        tempFloatList.Add(Level_6_Time);
        tempBoolList.Add(Level_6_Stared);
    }

    public void Initialize()
    {
        GameMaster.worldsStar = new List<List<bool>>();

        // Adds the lists themselves, not copies, so later edits to a Level_N_Stared list show
        // through worldsStar until Checking replaces the table.
        GameMaster.worldsStar.Add(Level_1_Stared);
        GameMaster.worldsStar.Add(Level_2_Stared);
        GameMaster.worldsStar.Add(Level_3_Stared);
        GameMaster.worldsStar.Add(Level_4_Stared);
        GameMaster.worldsStar.Add(Level_5_Stared);
        GameMaster.worldsStar.Add(Level_6_Stared);

        GameMaster.gameMaster.Save();
    }

    public void Checking()
    {
        // Walks the loaded table. tempBoolList needs an entry at every index reached, so OnEnable
        // must have run first and the loaded table can hold at most six lists.
        for (int i = 0; i < GameMaster.worldsStar.Count; i++)
        {
            // Equal lengths adopt the loaded list object itself. Example: 4 saved flags for a
            // 4-entry inspector list.
            if (tempBoolList[i].Count == GameMaster.worldsStar[i].Count)
            {
                tempBoolList[i] = GameMaster.worldsStar[i];
            }
            else
            {
                // With differing sizes the loaded values are copied over by index, keeping the
                // inspector list's length.
                DeepCopy(tempBoolList[i], GameMaster.worldsStar[i]);
            }
        }
        // From here worldsStar and tempBoolList are one table, so the entries replaced above and
        // the lists filled by DeepCopy are what later star reads see.
        GameMaster.worldsStar = tempBoolList;
    }

    /// <summary>
    /// Copies list2 into list1 by index, up to the shorter length; any extra list1 entries keep
    /// their old values.
    /// </summary>
    void DeepCopy(List<bool> list1, List<bool> list2)
    {
        // Example: list1 of 5 and list2 of 3 copies indices 0 to 2, while 3 and 4 keep their
        // inspector values; list2 of 7 copies only the first 5.
        for (int i = 0; i < list2.Count && i < list1.Count; i++)
        {
            list1[i] = list2[i];
        }
    }

    /// <summary>
    /// Builds the level 1 pool on the first call and returns the same list on every later call,
    /// whatever its instances' active state.
    /// </summary>
    public List<GameObject> Get_Level_1_Obstacles()
    {
        if (!isPooled_lvl_1)
        {
            GameObject tmp;

            for (int i = 0; i < level_1_Obstacles.Count; i++)
            {
                // Each instance starts at the spawn parent's position and rotation and is parented
                // to it, so SpawnObstacles.sobs must already be set.
                tmp = Instantiate(level_1_Obstacles[i], SpawnObstacles.sobs.spawnPosParent.transform.position, SpawnObstacles.sobs.spawnPosParent.transform.rotation,
                    SpawnObstacles.sobs.spawnPosParent.transform);
                level_1_Pooled_Obstacles.Add(tmp);
                // objIndex records the prefab index, which equals the instance's index in the
                // pool. Each prefab needs an EnemyClass component or this line throws.
                tmp.GetComponent<EnemyClass>().objIndex = i;
                // Left inactive, so building the pool places nothing visible in the scene.
                tmp.SetActive(false);
            }

            // Set even when the prefab list is empty, so an empty pool is not rebuilt.
            isPooled_lvl_1 = true;
        }

        return level_1_Pooled_Obstacles;
    }

    /// <summary>
    /// Same lazy pooling as level 1, over the level 2 lists.
    /// </summary>
    public List<GameObject> Get_Level_2_Obstacles()
    {
        if (!isPooled_lvl_2)
        {
            GameObject tmp;

            for (int i = 0; i < level_2_Obstacles.Count; i++)
            {
                tmp = Instantiate(level_2_Obstacles[i], SpawnObstacles.sobs.spawnPosParent.transform.position, SpawnObstacles.sobs.spawnPosParent.transform.rotation,
                    SpawnObstacles.sobs.spawnPosParent.transform);
                level_2_Pooled_Obstacles.Add(tmp);
                tmp.GetComponent<EnemyClass>().objIndex = i;
                tmp.SetActive(false);
            }

            isPooled_lvl_2 = true;
        }

        return level_2_Pooled_Obstacles;
    }

    /// <summary>
    /// Same lazy pooling as level 1, over the level 3 lists.
    /// </summary>
    public List<GameObject> Get_Level_3_Obstacles()
    {
        if (!isPooled_lvl_3)
        {
            GameObject tmp;

            for (int i = 0; i < level_3_Obstacles.Count; i++)
            {
                tmp = Instantiate(level_3_Obstacles[i], SpawnObstacles.sobs.spawnPosParent.transform.position, SpawnObstacles.sobs.spawnPosParent.transform.rotation,
                    SpawnObstacles.sobs.spawnPosParent.transform);
                level_3_Pooled_Obstacles.Add(tmp);
                tmp.GetComponent<EnemyClass>().objIndex = i;
                tmp.SetActive(false);
            }

            isPooled_lvl_3 = true;
        }

        return level_3_Pooled_Obstacles;
    }

    /// <summary>
    /// Same lazy pooling as level 1, over the level 4 lists.
    /// </summary>
    public List<GameObject> Get_Level_4_Obstacles()
    {
        if (!isPooled_lvl_4)
        {
            GameObject tmp;

            for (int i = 0; i < level_4_Obstacles.Count; i++)
            {
                tmp = Instantiate(level_4_Obstacles[i], SpawnObstacles.sobs.spawnPosParent.transform.position, SpawnObstacles.sobs.spawnPosParent.transform.rotation,
                    SpawnObstacles.sobs.spawnPosParent.transform);
                level_4_Pooled_Obstacles.Add(tmp);
                tmp.GetComponent<EnemyClass>().objIndex = i;
                tmp.SetActive(false);
            }

            isPooled_lvl_4 = true;
        }

        return level_4_Pooled_Obstacles;
    }

    /// <summary>
    /// Same lazy pooling as level 1, over the level 5 lists.
    /// </summary>
    public List<GameObject> Get_Level_5_Obstacles()
    {
        if (!isPooled_lvl_5)
        {
            GameObject tmp;

            for (int i = 0; i < level_5_Obstacles.Count; i++)
            {
                tmp = Instantiate(level_5_Obstacles[i], SpawnObstacles.sobs.spawnPosParent.transform.position, SpawnObstacles.sobs.spawnPosParent.transform.rotation,
                    SpawnObstacles.sobs.spawnPosParent.transform);
                level_5_Pooled_Obstacles.Add(tmp);
                tmp.GetComponent<EnemyClass>().objIndex = i;
                tmp.SetActive(false);
            }

            isPooled_lvl_5 = true;
        }

        return level_5_Pooled_Obstacles;
    }

    /// <summary>
    /// Same lazy pooling as level 1, over the level 6 lists.
    /// </summary>
    public List<GameObject> Get_Level_6_Obstacles()
    {
        if (!isPooled_lvl_6)
        {
            GameObject tmp;

            for (int i = 0; i < level_6_Obstacles.Count; i++)
            {
                tmp = Instantiate(level_6_Obstacles[i], SpawnObstacles.sobs.spawnPosParent.transform.position, SpawnObstacles.sobs.spawnPosParent.transform.rotation,
                    SpawnObstacles.sobs.spawnPosParent.transform);
                level_6_Pooled_Obstacles.Add(tmp);
                tmp.GetComponent<EnemyClass>().objIndex = i;
                tmp.SetActive(false);
            }

            isPooled_lvl_6 = true;
        }

        return level_6_Pooled_Obstacles;
    }

    /// <summary>
    /// Maps a zero-based index to a level's prefabs, with 0 for level 1 and 5 for level 6. It
    /// counts prefabs, not pooled instances, so the result holds before any pool exists.
    /// </summary>
    public int GetLevelObstacleCount(int ind)
    {
        switch (ind)
        {
            case 0:
                return level_1_Obstacles.Count;
            case 1:
                return level_2_Obstacles.Count;
            case 2:
                return level_3_Obstacles.Count;
            case 3:
                return level_4_Obstacles.Count;
            case 4:
                return level_5_Obstacles.Count;
            case 5:
                return level_6_Obstacles.Count;
            // Any other index, such as 6 or -1, logs and returns 100 rather than throwing.
            default:
                Debug.Log("Nothing");
                return 100;
        }
    }
    #endregion
}
