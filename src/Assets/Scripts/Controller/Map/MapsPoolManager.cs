using System.Collections.Generic;

/// <summary>
/// mapcomponent.json 的一项：地图ID 对应 GameData/Maps/ 下的地图名
/// </summary>
[System.Serializable]
public class MapComponent
{
    public int MapId;
    public string MapName;
}

/// <summary>
/// levelandmaporder.json 的一项：关卡模式下每关按顺序拼接的地图ID
/// </summary>
[System.Serializable]
public class LevelAndMapOrder
{
    public int Level;
    public List<int> MapsOrder;
}

/// <summary>
/// HardLevelAndMapsPool.json：困难模式按宝石数选地图池，0号池为最后一张(有宝石)的地图
/// </summary>
[System.Serializable]
public class MapsPoolManager
{
    public int MaxHardLevel;
    public List<HardLevelMapsPool> HardLevelList;
}

[System.Serializable]
public class HardLevelMapsPool
{
    public int MapsNum;
    public List<int> MapIdList;
}
