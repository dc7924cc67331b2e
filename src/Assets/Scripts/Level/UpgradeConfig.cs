using System.Collections.Generic;

/// <summary>
/// upgradeconfig.json 的读取格式（ReadUpConfig 给 json 数组外包一层 {"upConfigList": [...]}）
/// </summary>
[System.Serializable]
public class UpConfigList
{
    public List<UpgradeConfig> upConfigList;
}

/// <summary>
/// 一种装备的升级配置  Type: 1头盔(HP) 2绳子(长度) 3背包(速度) 4稿子(攻击)
/// </summary>
[System.Serializable]
public class UpgradeConfig
{
    public int Type;
    public int MaxLevel;
    public float[] Stats;      //每级数值，下标为等级-1
    public float[] StatsAdd;   //每级附加数值(背包:水平加速度)
    public int[] Cost;         //Cost[n]为从n级升到n+1级所需宝石
    public string SpriteName;  //Sprites/Upgrade/下的图片名
    public string Description;
    public string StatsShow;
}
