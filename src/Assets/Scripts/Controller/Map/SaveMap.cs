/*
 * Describes one map piece as stored in JSON: cell-indexed tiles for the ground, background and
 * spike tilemaps; float-positioned enemies, minerals, gems, adventure triggers and traps; and
 * BoundY, the piece's height. Each class is a flat [Serializable] record of public fields with no
 * logic of its own, so the reader does all the building.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一张地图组件的存档格式（GameData/Maps/地图名.json），由 ReadJsonToCreate 读取生成地图
/// </summary>
[System.Serializable]
public class SaveMap
{
    public List<Maptile> Grounds;
    public List<Maptile> Backgrounds;
    public List<Maptile> Spikes;
    public List<SerializableEnemy> Enemies;
    public List<Mineral> Minerals;
    public List<Gem> Gems;
    public List<Adventure> AdventureTriggers;
    public List<Trap> Traps;
    public int BoundY;   //地图高度(格)，下一张地图向下偏移的距离
}

[System.Serializable]
public class Maptile
{
    public string spriteName;   //Tilemap/下的瓦片名
    /// <summary>
    /// Tiles sit on integer cell coordinates, while the records below use float positions.
    /// </summary>
    public int cellpositionX;
    public int cellpositionY;
}

[System.Serializable]
public class SerializableEnemy
{
    public int type;    //1:蝙蝠 2:蜘蛛 3:乌龟 4:岩浆石
    public int id;      //该类敌人属性表中的序号(从1开始)，0取第一个
    public float positionX;
    public float positionY;
    public Vector3 Rotation;
}

[System.Serializable]
public class Mineral
{
    public int type;
    public float positionX;
    public float positionY;
}

[System.Serializable]
public class Gem
{
    public float positionX;
    public float positionY;
}

//奇遇触发点
[System.Serializable]
public class Adventure
{
    public float positionX;
    public float positionY;
}

[System.Serializable]
public class Trap
{
    public string TrapName;   //Prefabs/下的陷阱预制体名
    public float positionX;
    public float positionY;
    public Vector3 Rotation;
}
