/*
 * Builds a level at runtime from JSON text assets in Resources. First it picks an ordered list of
 * map component ids. For each id it places that component's tiles on the Ground, Background and
 * Spikes tilemaps and spawns its enemies, minerals, gems, adventure triggers and traps, then moves
 * the offset down by the height the component reports. Start makes Level1-1 active if it is loaded
 * and Init takes the requested level from PlayerStats. CreateByLevel then uses the fixed level
 * order for positive levels and the hard map pool for -1 and 0; the pool path also adds milestones
 * and the last-depth line. The chosen ids are handed back to PlayerStats.CurrentMapList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class ReadJsonToCreate : MonoBehaviour
{
    /// <summary>
    /// Folders under Resources; Resources.Load paths leave out the file extension.
    /// </summary>
    public static readonly string MapControlJsonPath = "GameData/MapControl";

    public static readonly string MapsJsonPath = "GameData/Maps";
    public static readonly string EnemyJsonPath = "GameData/Enemy";
    public int SetLevel = -1; //0为非常规的hard
    /// <summary>
    /// Ids of the placed components in load order; the same list instance is assigned to
    /// PlayerStats at the end of either build path.
    /// </summary>
    public List<int> CurrentMapList = new List<int>();
    /// <summary>
    /// Rebuilt on every LoadGameObject call; the outer index is enemy type minus one and the inner
    /// lists keep file order.
    /// </summary>
    public List<List<EnemyStats.Properties>> enemyPropertiesSearchList;

    /// <summary>
    /// 读取LevellAndMapOrder中对应的mapcomponent ，根据mapcomponet读取地图组件来构成地图
    /// </summary>
    public void ReadLAMOL()
    {
        Debug.Log("ReadLamol");
        // Fixed level table: each entry pairs a level number with an ordered list of map component
        // ids.
        string path = ((TextAsset)Resources.Load(MapControlJsonPath + "/levelandmaporder")).ToString();
        //加上.才能匹配json list反序列化的要求
        path = "{\"levelAndMapOrders\" :" + path + "}";
        Debug.Log(path);
        LevelAndMapOrderList LAMO = (LevelAndMapOrderList)JsonUtility.FromJson(path, typeof(LevelAndMapOrderList));
        foreach (LevelAndMapOrder slam in LAMO.levelAndMapOrders)
        {
            if (slam.Level == SetLevel)
            {
                // Starts at 0 and drops by each component's BoundY, so every component is placed
                // below the previous one.
                int curoffsetY = 0;
                foreach (int maporder in slam.MapsOrder)
                {
                    Debug.Log(slam.Level + " " + maporder);
                    string mapcomponentid = ReadMCLGetComponentName(maporder);
                    Debug.Log(mapcomponentid);
                    // Ids without a matching component name are skipped and not recorded.
                    if (mapcomponentid != null)
                    {
                        CurrentMapList.Add(maporder);
                        // Objects are spawned before the tiles so both use the same offset;
                        // LoadTilemap's return value then moves the offset.
                        LoadGameObject(mapcomponentid, curoffsetY, true);
                        curoffsetY -= LoadTilemap(mapcomponentid, curoffsetY, true);
                    }
                }
            }
        }
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().CurrentMapList = CurrentMapList;
    }
    /// <summary>
    /// 模式 0或-1，0代表随机地图顺序，-1代表随机组织地图和按顺序
    /// </summary>
    public void ReadHLAMP()
    {
        Debug.Log("ReadHLAMP");
        string path = ((TextAsset)Resources.Load(MapControlJsonPath + "/HardLevelAndMapsPool")).ToString();
        MapsPoolManager MP = new MapsPoolManager();
        MP = JsonUtility.FromJson<MapsPoolManager>(path);

        // Gem count plus one; the loop below places one random piece per gem.
        int CurMapLevelIndex = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().GemNum + 1;
        List<int> randomlist = new List<int>();
        // Clamps the pool tier, so 5 gems give index 6 and, with MaxHardLevel 4, tier 4.
        int curindex = Mathf.Min(CurMapLevelIndex, MP.MaxHardLevel);


        int curoffsetY = 0;
        int mapid = 0;
        int CurSelectRandom = -1;

        // The component with id 1999 always goes first, at offset 0, and is not added to
        // CurrentMapList.
        path = ReadMCLGetComponentName(1999); //这个是特制的石碎
        LoadGameObject(path, curoffsetY, true);
        curoffsetY -= LoadTilemap(path, curoffsetY, true);
        
        for (int i = 0; i < CurMapLevelIndex - 1; i++)
        {
            // When every index has been drawn, the list is refilled without the last one drawn.
            // Each map in the tier is therefore used once per pass and never twice in a row across
            // a refill.
            if (randomlist.Count == 0)
            {
                int lastone = CurSelectRandom;

                randomlist = UpdateRandomList(randomlist, MP.HardLevelList[curindex].MapsNum, lastone);
            }
            int rdmrange = Random.Range(0, randomlist.Count);


            // The drawn position is turned into a map id through the tier's MapIdList and then
            // removed, so the draw is without replacement.
            mapid = MP.HardLevelList[curindex].MapIdList[randomlist[rdmrange]];
            CurSelectRandom = randomlist[rdmrange];
            randomlist.Remove(randomlist[rdmrange]);
            
            
            path = ReadMCLGetComponentName(mapid);
            Debug.Log(path);
            // Unlike ReadLAMOL, the id is recorded even when no component name is found.
            CurrentMapList.Add(mapid);
            if (path != null)
            {
                LoadGameObject(path, curoffsetY, true);
                curoffsetY -= LoadTilemap(path, curoffsetY, true);
            }
            
            
        }

        // The last piece is drawn uniformly from tier 0 and redrawn while the looked-up name is
        // "1999".
        mapid = MP.HardLevelList[0].MapIdList[Random.Range(0, MP.HardLevelList[0].MapsNum)];


        path = ReadMCLGetComponentName(mapid);
        while (path == "1999")
        {
            mapid = MP.HardLevelList[0].MapIdList[Random.Range(0, MP.HardLevelList[0].MapsNum)];
            path = ReadMCLGetComponentName(mapid);
            
        }
        Debug.Log(path);
        CurrentMapList.Add(mapid);
        if (path != null)
        {
            LoadGameObject(path, curoffsetY, true);
            curoffsetY -= LoadTilemap(path, curoffsetY, true);
            
        }

        // Milestones read the ground tilemap's bounds, so they are created only after all tiles
        // are placed.
        CreateMilestone(true);
        CreateLastDepthLine();
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().CurrentMapList = CurrentMapList;
    }
    /// <summary>
    /// Fills the list only when it is empty, with 0 to randomNum - 1, and then removes lastone if
    /// more than one index exists. For example, randomNum 4 and lastone 2 give [0, 1, 3]. With
    /// randomNum 1 the single index stays, and lastone -1 removes nothing. The same list instance
    /// is returned.
    /// </summary>
    public List<int> UpdateRandomList(List<int> randomList, int randomNum, int lastone)
    {
        if (randomList.Count == 0)
        {
            for (int i = 0; i < randomNum; i++)
            {
                randomList.Add(i);
            }

            if (randomNum > 1)
                for (int i = 0; i < randomList.Count; i++)
                {
                    // Until the removal, the list holds 0..n-1 in order, so comparing with i finds
                    // the entry equal to lastone.
                    if (lastone == i)
                    {
                        randomList.Remove(randomList[i]);
                        break;
                    }
                }
        }

        return randomList;

    }
    public string ReadMCLGetComponentName(int mapcomponentid)
    {
        // The component table is loaded and parsed again on every call; the first entry with a
        // matching MapId wins, and null means there is no match.
        string path = ((TextAsset)Resources.Load(MapControlJsonPath + "/mapcomponent")).ToString();
        //加上.才能匹配json list反序列化的要求
        path = "{\"mapComponents\" :" + path + "}";
        MapComponentList MCL = (MapComponentList)JsonUtility.FromJson(path, typeof(MapComponentList));
        foreach (MapComponent mc in MCL.mapComponents)
        {
            if (mapcomponentid == mc.MapId)
            {
                return mc.MapName;
            }
        }
        return null;
    }
    /// <summary>
    /// Places one component's tiles at the given vertical offset and returns its BoundY, which
    /// callers subtract from their running offset.
    /// </summary>
    public int LoadTilemap(string componentname, int offsetY, bool ifingame)
    {
        Tilemap GroundTilemap = null, BackgroundTilemap = null, SpikesTilemap = null;
        if (ifingame)
        {
            // In game, the tilemap is taken from the object with the tag that belongs to Level1-1;
            // if several match, the last one wins. Editor mode uses the Editor-tagged tilemaps.
            Scene scene = SceneManager.GetSceneByName("Level1-1");
            GameObject[] gos;
            gos = GameObject.FindGameObjectsWithTag("Ground");
            foreach (GameObject go in gos)
            {
                if (go.scene == scene)
                {
                    GroundTilemap = go.GetComponent<Tilemap>();
                }
            }
            gos = GameObject.FindGameObjectsWithTag("Background");
            foreach (GameObject go in gos)
            {
                if (go.scene == scene)
                {
                    BackgroundTilemap = go.GetComponent<Tilemap>();
                }
            }
            gos = GameObject.FindGameObjectsWithTag("Spikes");
            foreach (GameObject go in gos)
            {
                if (go.scene == scene)
                {
                    SpikesTilemap = go.GetComponent<Tilemap>();
                }
            }
        }
        else
        {
            GroundTilemap = GameObject.FindGameObjectWithTag("GroundEditor").GetComponent<Tilemap>();
            BackgroundTilemap = GameObject.FindGameObjectWithTag("BackgroundEditor").GetComponent<Tilemap>();
            SpikesTilemap = GameObject.FindGameObjectWithTag("SpikesEditor").GetComponent<Tilemap>();
        }
        SaveMap curSaveMap;
        TextAsset textAsset = Resources.Load<TextAsset>(MapsJsonPath + "/" + componentname);
        string path = textAsset.ToString();
        curSaveMap = (SaveMap)JsonUtility.FromJson(path, typeof(SaveMap));


        // Despite the name, this finds the highest ground row, so heightOffset moves that row to y
        // 8. For example, a top row at 3 gives an offset of 5. With no ground tiles the value
        // stays int.MinValue.
        int BottleY = int.MinValue;
        foreach (Maptile groundtile in curSaveMap.Grounds)
        {
            int tempPosY = groundtile.cellpositionY;
            if (tempPosY > BottleY)
            {
                BottleY = tempPosY;
            }
        }
        int heightOffset = 8 - BottleY;
        int BkBottleY = int.MinValue;
        foreach (Maptile groundtile in curSaveMap.Backgrounds)
        {
            int tempPosY = groundtile.cellpositionY;
            if (tempPosY > BkBottleY)
            {
                BkBottleY = tempPosY;
            }
        }
        // Background tiles are aligned the same way, but with their top row at 5.
        int BkheightOffset = 5 - BkBottleY;
        foreach (Maptile groundtile in curSaveMap.Grounds)
        {
            string groundTileName = groundtile.spriteName;
            int GroundTilePositionX = groundtile.cellpositionX;
            int GroundTilePositionY = groundtile.cellpositionY;
            TileBase thisTile;
            // Each tile asset is loaded from Resources/Tilemap by its sprite name.
            thisTile = Resources.Load<TileBase>("Tilemap/" + groundTileName);
            GroundTilemap.SetTile(new Vector3Int(GroundTilePositionX, GroundTilePositionY + offsetY + heightOffset, 0), thisTile); //0层也要指明
        }

        foreach (Maptile bktile in curSaveMap.Backgrounds)
        {
            string tileName = bktile.spriteName;
            int tilePositionX = bktile.cellpositionX;
            int tilePositionY = bktile.cellpositionY;
            TileBase thisTile;

            thisTile = Resources.Load<TileBase>("Tilemap/" + tileName);
            // The background's vertical shift is (offsetY + BkheightOffset) / 1.66667, cut toward
            // zero, plus the ground heightOffset. For example, offsetY -30 and BkheightOffset 2
            // give -28 / 1.66667 = -16.8, which becomes -16. The background therefore moves about
            // 0.6 cells for each ground cell.
            BackgroundTilemap.SetTile(new Vector3Int(tilePositionX, tilePositionY + ((int)((offsetY + BkheightOffset) / 1.66667f) + heightOffset), 0), thisTile); //0层也要指明
        }

        foreach (Maptile spikestile in curSaveMap.Spikes)
        {
            string tileName = spikestile.spriteName;
            int tilePositionX = spikestile.cellpositionX;
            int tilePositionY = spikestile.cellpositionY;
            TileBase thisTile;

            thisTile = Resources.Load<TileBase>("Tilemap/" + tileName);
            SpikesTilemap.SetTile(new Vector3Int(tilePositionX, tilePositionY + offsetY + heightOffset, 0), thisTile); //0层也要指明
        }
        // BoundY comes from the JSON and is not computed from the tiles.
        return curSaveMap.BoundY;
    }
    public void LoadGameObject(string componentname, int offsetY, bool ifingame)
    {

        if (ifingame)
        {
            GameObject.FindGameObjectWithTag("Ground").GetComponent<Tilemap>();
            GameObject.FindGameObjectWithTag("Background").GetComponent<Tilemap>();
            GameObject.FindGameObjectWithTag("Spikes").GetComponent<Tilemap>();
        }
        else
        {
            GameObject.FindGameObjectWithTag("GroundEditor").GetComponent<Tilemap>();
            GameObject.FindGameObjectWithTag("BackgroundEditor").GetComponent<Tilemap>();
            GameObject.FindGameObjectWithTag("SpikesEditor").GetComponent<Tilemap>();
        }

        TextAsset textAsset = Resources.Load<TextAsset>(MapsJsonPath + "/" + componentname);
        string path = textAsset.ToString();
        SaveMap curSaveMap = (SaveMap)JsonUtility.FromJson(path, typeof(SaveMap));
        TextAsset textAssetenemy = Resources.Load<TextAsset>(EnemyJsonPath + "/enemypropertieslist");
        path = "{\"enemyPropertiesList\" :" + textAssetenemy.ToString() + "}";
        // Same top-row alignment as LoadTilemap, so the objects line up with their tiles.
        int BottleY = int.MinValue;
        foreach (Maptile groundtile in curSaveMap.Grounds)
        {
            int tempPosY = groundtile.cellpositionY;
            if (tempPosY > BottleY)
            {
                BottleY = tempPosY;
            }
        }
        int heightOffset = 8 - BottleY;
        EnemyPropertiesList properties = (EnemyPropertiesList)JsonUtility.FromJson(path, typeof(EnemyPropertiesList));
        enemyPropertiesSearchList = new List<List<EnemyStats.Properties>>();
        foreach (EnemyStats.Properties onepropertie in properties.enemyPropertiesList)
        {
            // Adds at most one new list per entry, so types must appear in ascending order with no
            // gaps for index type - 1 to exist. For example, types 1, 1, 2 give [[a, b], [c]].
            if (enemyPropertiesSearchList.Count < onepropertie.type)
            {
                enemyPropertiesSearchList.Add(new List<EnemyStats.Properties>());
            }
            enemyPropertiesSearchList[onepropertie.type - 1].Add(onepropertie);
        }
        GameObject temp;
        foreach (SerializableEnemy enemy in curSaveMap.Enemies)
        {
            if (enemy.type == 1)
            {
                temp = Instantiate(Resources.Load("Prefabs/Flyenemy", typeof(GameObject))) as GameObject;
            }
            else if (enemy.type == 2)
            {
                temp = Instantiate(Resources.Load("Prefabs/Groundenemy", typeof(GameObject))) as GameObject;
            }
            else if (enemy.type == 3)
            {
                temp = Instantiate(Resources.Load("Prefabs/Tortoiseenemy", typeof(GameObject))) as GameObject;
            }
            else if (enemy.type == 4)
            {
                temp = Instantiate(Resources.Load("Prefabs/Gargoylenemy", typeof(GameObject))) as GameObject;
            }
            else
            {
                temp = Instantiate(Resources.Load("Prefabs/Flyenemy", typeof(GameObject))) as GameObject;
                enemy.type = 1; // 按飞行敌人取属性
            }
            temp.transform.position = new Vector2(enemy.positionX, enemy.positionY + offsetY + heightOffset);

            //设置敌人朝向
            temp.transform.Rotate(enemy.Rotation);
            // A positive id selects the id-th entry of its type (1-based); 0 or a negative id uses
            // the first entry.
            if (enemy.id > 0)
            {
                temp.GetComponent<EnemyStats>().properties = enemyPropertiesSearchList[enemy.type - 1][enemy.id - 1];
            }
            else
            {
                temp.GetComponent<EnemyStats>().properties = enemyPropertiesSearchList[enemy.type - 1][0];
            }
        }
        foreach (Mineral mineral in curSaveMap.Minerals)
        {
            GameObject temp1;
            // A positive mineral type chooses the Prefabs/Mineral{type} prefab and passes the type
            // on; otherwise Mineral1 is used with its own default type.
            if (mineral.type > 0)
            {
                temp1 = Instantiate(Resources.Load<GameObject>("Prefabs/Mineral" + mineral.type));
                temp1.GetComponent<MineralControl>().type = mineral.type;
            }
            else
            {
                temp1 = Instantiate(Resources.Load<GameObject>("Prefabs/Mineral1"));
            }
            temp1.transform.position = new Vector2(mineral.positionX, mineral.positionY + offsetY + heightOffset);
        }

        foreach (Gem gem in curSaveMap.Gems)
        {
            GameObject temp1 = Instantiate(Resources.Load<GameObject>("Prefabs/Gem"));
            temp1.transform.position = new Vector2(gem.positionX, gem.positionY + offsetY + heightOffset);
        }
        foreach (Adventure adventure in curSaveMap.AdventureTriggers)
        {
            GameObject temp1 = Instantiate(Resources.Load<GameObject>("Prefabs/AdventureTrigger"));
            temp1.transform.position = new Vector2(adventure.positionX, adventure.positionY + offsetY + heightOffset);
        }
        foreach (Trap trap in curSaveMap.Traps)
        {
            // The trap prefab is chosen by name, and the saved rotation is applied.
            GameObject temp1 = Instantiate(Resources.Load<GameObject>("Prefabs/" + trap.TrapName));
            temp1.transform.position = new Vector2(trap.positionX, trap.positionY + offsetY + heightOffset);
            temp1.transform.Rotate(trap.Rotation);
        }
    }
    /// <summary>
    /// Places a milestone every 20 rows, counting down from the top of the ground tilemap; this
    /// happens only in game mode.
    /// </summary>
    public void CreateMilestone(bool ifingame)
    {
        int interval = 20;
        Tilemap GroundTilemap = null;
        if (ifingame)
        {
            Scene scene = SceneManager.GetSceneByName("Level1-1");
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Ground");
            foreach (GameObject go in gos)
            {
                if (go.scene == scene)
                {
                    GroundTilemap = go.GetComponent<Tilemap>();
                }
            }

            // Shrinks the bounds to the cells actually used before the top row and height are
            // read.
            GroundTilemap.CompressBounds();
            int StartY = GroundTilemap.cellBounds.position.y;
            int BoundY = GroundTilemap.cellBounds.size.y;
            int posX = GroundTilemap.cellBounds.position.x;
            Debug.Log("StartY" + StartY + "      BoundY" + BoundY);
            int curheight = 0;
            // Runs BoundY - 20 times. For example, BoundY 65 gives 45 steps, with milestones at
            // heights 20 and 40, placed at the left edge column with z forced to -1.
            for (int i = BoundY + StartY; i > StartY + interval; i--)
            {
                curheight++;
                if (curheight % interval == 0)
                {//隔一段距离产生一个坐标石头，分割用
                    GameObject temp1 = Instantiate(Resources.Load<GameObject>("Prefabs/Milestone"));
                    temp1.transform.position = GroundTilemap.CellToWorld(new Vector3Int(posX, (StartY + BoundY) - curheight, -1));
                    temp1.transform.position = new Vector3(temp1.transform.position.x, temp1.transform.position.y, -1);
                    temp1.GetComponent<MilestoneControl>().SetText(curheight);//设置高度坐标石头的前缀的Text
                }
            }
        }
    }
    public void CreateLastDepthLine()
    {


        float LastRecord = DataTable.GetModel<InfiModeModel>().LastDepthRecord;
        // A record of 0 counts as no record, so no line is drawn; otherwise the line goes at x 0,
        // y = record.
        if (LastRecord != 0)
        {
            GameObject temp1 = Instantiate(Resources.Load<GameObject>("Prefabs/LastDepthLine"));
            temp1.transform.position = new Vector3(0, LastRecord, -1);
        }
    }
    public void Init()
    {
        // If no player is tagged, SetLevel keeps its current value (-1 by default).
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            SetLevel = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().PlayerToSetLevel;
        }

    }
    void CreateByLevel()
    {
        {
            // The landing scene builds nothing; -1 and 0 both use the hard pool, and any other
            // value uses the fixed order.
            if (SceneManager.GetActiveScene().name == "LandScene")
            {
                return;
            }
            if (SetLevel == -1)
            {
                ReadHLAMP();
            }
            else if (SetLevel != 0)
            {

                ReadLAMOL();
            }
            else if (SetLevel == 0)
            {
                ReadHLAMP();
            }
        }
    }
    void Start()
    {
        if (SceneManager.GetSceneByName("Level1-1").isLoaded)
        {
            // Instantiate puts new objects into the active scene, so Level1-1 is made active
            // before anything is built; the list is cleared so ids do not pile up.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("Level1-1"));
            Debug.Log(SceneManager.GetActiveScene().name + SceneManager.GetActiveScene().name);
            CurrentMapList.Clear();
        }
        Init();
        CreateByLevel();
    }


    /// <summary>
    /// These wrappers match the field names inserted into the JSON text before parsing.
    /// </summary>
    [System.Serializable]
    public class MapComponentList
    {
        public List<MapComponent> mapComponents;
    }
    [System.Serializable]
    public class LevelAndMapOrderList
    {
        public List<LevelAndMapOrder> levelAndMapOrders;
    }
    [System.Serializable]
    public class EnemyPropertiesList
    {
        public List<EnemyStats.Properties> enemyPropertiesList;
    }
}
