/*
 * Tracks achievement progress in the Achievements list of the saved PlayerModel. Callers add steps
 * for a type; when an entry's Steps reach its goal in AchievementGoals, it is marked reached and,
 * if it has an entry in AchievementIDs, reported with TapAchievement.Reach. The singleton holds no
 * state of its own and exists only after init. Counters for a single run are cleared with
 * ReflashAchievementData, and nothing is written to storage until SaveAchievementAsync saves the
 * whole PlayerModel.
 */
using System;
using System.Collections.Generic;
using TapTap.Achievement;
using UnityEngine;

//成就系统：记录成就步数，达成后上报TapTap，数据保存在PlayerModel.Achievements中
public class AchievementManager
{
    /// <summary>
    /// This is null until init runs, so anything using Instance needs init to have run first.
    /// </summary>
    private static AchievementManager instance;
    public static AchievementManager Instance{get => instance;}

    public enum AchievementType
    {
        FirstMonster,//初次击杀怪物
        FiveHundredBat,//击杀五百只蝙蝠
        FiveHundredSpider,//击杀五百只蜘蛛
        FirstTurTle,//初见乌龟
        FirstStone,//初见巨石
        BatAttack,//被蝙蝠攻击
        SpiderAttack,//被蜘蛛攻击
        TurtleAttack,//被乌龟攻击
        FireAttack,//被火焰攻击
        SpikeAttack,//被尖刺攻击
        HurtWhenNet,//在蛛网中受伤
        FiveHurt,//一次下探中受伤五次
        TwentyAttack,//一次下探中攻击二十次
        DonotAttack,//一次下探中不攻击
        ThousandDiamond,//一千钻
        OwnFiftyDiamond,//一局中持有五十钻
        FirstGem,//初见宝石
        ThreeHundredGem,//累计获得三百颗宝石
        NineBananas,//吃掉九根香蕉
        HundredHeal,//累计回复一百点生命
        ThreeHundredSkill,//累计获得三百次技能
        OwnTenSkill,//一局中获得十次技能
        MaxSkill,//技能升到满级
        Reborn,//新生
        ThreeHundredDeath,//死亡三百次
        TwentyThousandDepth,//累计下探两万米
        SixLevel,//到达第六层
        EleventLevel,//到达第十一层
        TwentyOneLevel,//到达第二十一层
        ThirtyOneLevel,//到达第三十一层
    }

    [System.Serializable]
    public class Achievement
    {
        public AchievementType Type;//成就类型
        public float Steps;//当前步数
        public bool IsReached;//是否已达成
    }

    //达成成就所需的步数
    private static readonly Dictionary<AchievementType, float> AchievementGoals = new Dictionary<AchievementType, float>
    {
        {AchievementType.FirstMonster,1},
        {AchievementType.FiveHundredBat,500},
        {AchievementType.FiveHundredSpider,500},
        {AchievementType.FirstTurTle,1},
        {AchievementType.FirstStone,1},
        {AchievementType.BatAttack,1},
        {AchievementType.SpiderAttack,1},
        {AchievementType.TurtleAttack,1},
        {AchievementType.FireAttack,1},
        {AchievementType.SpikeAttack,1},
        {AchievementType.HurtWhenNet,1},
        {AchievementType.FiveHurt,5},
        {AchievementType.TwentyAttack,20},
        {AchievementType.DonotAttack,1},
        {AchievementType.ThousandDiamond,1000},
        {AchievementType.OwnFiftyDiamond,1},//持有五十钻由调用处判断，满足时加一步
        {AchievementType.FirstGem,1},
        {AchievementType.ThreeHundredGem,300},
        {AchievementType.NineBananas,9},
        {AchievementType.HundredHeal,100},
        {AchievementType.ThreeHundredSkill,300},
        {AchievementType.OwnTenSkill,10},
        {AchievementType.MaxSkill,1},
        {AchievementType.Reborn,1},
        {AchievementType.ThreeHundredDeath,300},
        {AchievementType.TwentyThousandDepth,20000},
        {AchievementType.SixLevel,1},
        {AchievementType.EleventLevel,1},
        {AchievementType.TwentyOneLevel,1},
        {AchievementType.ThirtyOneLevel,1},
    };

    //TapTap上的成就ID(与TapTapManager中的一致)
    private static readonly Dictionary<AchievementType, string> AchievementIDs = new Dictionary<AchievementType, string>
    {
        {AchievementType.ThousandDiamond,"1000diamonds"},
        {AchievementType.FirstGem,"firstgem"},
        {AchievementType.FirstStone,"firststone"},
        {AchievementType.FirstTurTle,"firstturtle"},
        {AchievementType.Reborn,"reborn"},
    };

    /// <summary>
    /// 初始化成就系统
    /// </summary>
    /// <param name="isReload">已经初始化过时是否重新创建</param>
    public static void init(bool isReload = true)
    {
        // With the default isReload of true, every call replaces the instance; with false, one is
        // created only when none exists. Replacing it loses nothing, because progress lives in
        // PlayerModel.
        if (instance == null || isReload)
        {
            instance = new AchievementManager();
        }
    }

    /// <summary>
    /// 默认的成就列表(新玩家)
    /// </summary>
    public static List<Achievement> GetDefaultAchievementList()
    {
        List<Achievement> list = new List<Achievement>();
        // Adds one fresh entry per enum value, in declaration order, so every type has an entry
        // for the lookups below.
        foreach (AchievementType type in Enum.GetValues(typeof(AchievementType)))
        {
            list.Add(new Achievement { Type = type, Steps = 0, IsReached = false });
        }
        return list;
    }

    /// <summary>
    /// 调用处已判断满足条件，直接达成该成就
    /// </summary>
    public void AchievementGrowSteps(AchievementType type)
    {
        // Adds the full goal in one call: NineBananas goes from 0 to 9 steps and is reached at
        // once, unless it was already reached.
        AchievementGrowSteps(type, AchievementGoals[type]);
    }

    /// <summary>
    /// 成就增加步数，达到目标后达成并上报TapTap
    /// </summary>
    public void AchievementGrowSteps(AchievementType type, float steps)
    {
        // The saved list must hold an entry for this type, as GetDefaultAchievementList provides;
        // Find returns null otherwise.
        Achievement achievement = DataTable.GetModel<PlayerModel>().Achievements.Find(a => a.Type == type);
        // Once an achievement is reached, its steps stop growing and Reach is never sent again for
        // that type.
        if (achievement.IsReached)
        {
            return;
        }
        achievement.Steps += steps;
        // For example, FiveHurt has a goal of 5: five calls adding 1 each bring Steps to 5, and
        // the fifth call sets IsReached.
        if (achievement.Steps >= AchievementGoals[type])
        {
            // Only the in-memory model changes here; it stays unsaved until SaveAchievementAsync
            // runs.
            achievement.IsReached = true;
            Debug.Log("达成成就：" + type);
            // Only five types have a TapTap ID; the rest are marked reached locally and never
            // reported.
            if (AchievementIDs.TryGetValue(type, out string displayId))
            {
                TapAchievement.Reach(displayId);
            }
        }
    }

    /// <summary>
    /// 重置成就步数(一局或一次下探内计数的成就)
    /// </summary>
    public void ReflashAchievementData(AchievementType type)
    {
        Achievement achievement = DataTable.GetModel<PlayerModel>().Achievements.Find(a => a.Type == type);
        // Clears Steps only; an achievement that is already reached stays reached.
        achievement.Steps = 0;
    }

    /// <summary>
    /// 保存成就数据(随玩家模型保存)
    /// </summary>
    public void SaveAchievementAsync()
    {
        // Saves the entire PlayerModel, not only the achievements.
        DataTable.SaveModel<PlayerModel>();
    }
}
