/*
 * Holds the saved state of one endless-mode run. Constructors fill a shared static Instance, not
 * the new object, so callers use new InfiModeModel(flag).GetModel(). Passing true builds defaults
 * from the PlayerModel in DataTable. Passing false loads the stored copy, or defaults and saves
 * them when nothing is stored. SaveDateToModel copies a live PlayerStats into the model before it
 * is saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiModeModel : BaseModel
{
    public float TotalHP;
    public float HP;
    public float CanuseDepth;
    public int DiamondNum;
    public List<BaseSkill.Properties> skills;
    public bool _FirstSkill;
    public bool _SkillShopShow;
    public int RebornChance;
    public bool _Gaming;
    public int _GemNum;
    public int _MapID;
    public int _Damage;
    public float LastDepthRecord;
    public bool isDay;

    private static InfiModeModel Instance;
    public InfiModeModel() 
    {
    }

    public InfiModeModel(bool isDefault)
    {
        if (isDefault)
        {
            // DataTable must already hold PlayerModel; HP, depth and damage start from its values,
            // with two reborn chances.
            var PlayerModel = DataTable.GetModel<PlayerModel>();
            Instance = new InfiModeModel()
            {
                TotalHP = PlayerModel.HP,
                HP = PlayerModel.HP,
                CanuseDepth = PlayerModel.Length,
                DiamondNum = 0,
                RebornChance = 2,
                _FirstSkill = true,
                _SkillShopShow = true,
                _Gaming = false,
                _GemNum = 0,
                _Damage = PlayerModel.Damage,
                skills = new List<BaseSkill.Properties>(),
                LastDepthRecord = 0,
                isDay = true
            };
        }
        else
        {
            Instance = new InfiModeModel();
            OnInit();
        }
    }

    public InfiModeModel GetModel()
    {
        return Instance;
    }

    protected override bool OnInit()
    {
        // The out argument is the static field itself, so the load writes straight into Instance.
        DataStorage.LoadInfiModeModel(out Instance);
        return base.OnInit();
    }

    public static InfiModeModel CreateDefault()
    {
        // The constructed object is discarded; only the static Instance it filled is returned.
        new InfiModeModel(true);
        return Instance;
    }

    public static void Clear()
    {
        DataTable.ClearInfiModeModel();
    }
    //保存数据到模型中
    public void SaveDateToModel(PlayerStats playerStats)
    {
        // Writes into the object it is called on; LastDepthRecord, isDay and _Damage keep their
        // values.
        TotalHP = playerStats.TotalHP;
        HP = playerStats.HP;
        CanuseDepth = playerStats.CanuseDepth;
        DiamondNum = playerStats.DiamondNum;
        _FirstSkill = playerStats._FirstSkill;
        _SkillShopShow = playerStats._SkillShopShow;
        RebornChance = playerStats.RebornChance;
        skills.Clear();
        // Skills are stored as their properties, in the order of OwnedSkills' values.
        foreach (BaseSkill skill in playerStats.OwnedSkills.Values)
        {
            skills.Add(skill.properties);
        }
        // Marks a run as in progress.
        _Gaming = true;
        _MapID = playerStats._MapID;
        _GemNum = playerStats.GemNum;
    }
}
