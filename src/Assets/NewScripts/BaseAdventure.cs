/*
 * Data shapes for the adventure config, filled by JsonUtility. Classes must stay [Serializable]
 * and field names must match the JSON keys. A Properties entry is one main panel with its buttons;
 * its SecondPanel entries are opened by those buttons.
 */
using System;
using UnityEngine;
using TapTap.Common;

public class BaseAdventure
{
    public Properties properties;

    [Serializable]
    public class Properties
    {
        public int AdventureId;//奇遇ID

        public string MainPanelText;//奇遇面板描述信息
        public AdventureButton[] Buttons; //奇遇按钮
        public SecondPanel[] SecondPanel;//二级面板

        /// <summary>
        /// This is the relative chance in AdventureController's weighted draw; an entry with weight
        /// 0 is never picked.
        /// </summary>
        public int Weight;//权重
    }

    [Serializable]
    public class AdventureButton  //可以设计奇遇按钮图片和奇遇按钮功能
    {
        public string ButtonSprite;//按钮图片
        public bool IsAD;//按钮是否需要解锁
        /// <summary>
        /// Selects the effect in CallAdventureFuncitons, where 0 or less means none; FunctionParams
        /// supplies its amounts.
        /// </summary>
        public int Functions;//游戏功能
        public float[] FunctionParams; //功能参数
    }

    [Serializable]
    //二级面板信息
    public class SecondPanel
    {
        public string PanelText;//奇遇面板描述信息
        public AdventureButton[] Buttons;//按钮
        public int Functions;//登场功能
    }
}
