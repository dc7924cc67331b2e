/*
 * Holds the player's persistent profile: gems, upgrade levels and their stat values, energy,
 * timestamps, settings, guide flags and achievements. It uses the same static-Instance pattern as
 * the other models. new PlayerModel(true) builds defaults, taking the level-1 stat values from the
 * upgrade config. false loads the saved copy through DataStorage and gives it the default
 * achievements when its list is null. GemNum only grows, through SaveDateToModel and
 * SaveGemToModel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class PlayerModel : BaseModel
{
    public string UserID = "";
    public int GemNum;
    public bool isTapTapLogin;

    public int MaxMapLevel;
    public float HP;
    public int HPLevel;
    public float Length;
    public int LengthLevel;
    public int Damage;
    public int DamageLevel;
    public float V;
    public int VLevel;
    public float VGap;

    public bool IfInit;
    public int MaxLevelInConglin;
    public int MaxLevelInXueshan;
    public int MaxLevelInDidi;

    public int MaxEnergy;
    public int CurrentEnergy;
    public float EnergyRecordTimeYear;
    public float EnergyRecordTimeMonth;
    public float EnergyRecordTimeDay;
    public float EnergyRecordTimeHour;
    public float EnergyRecordTimeMinute;
    public float EnergyRecordTimeSecond;
    public bool EnergyRecovering;

    public float AddGemRTimeYear;
    public float AddGemRTimeMonth;
    public float AddGemRTimeDay;
    public float AddGemRTimeHour;
    public float AddGemRTimeMinute;
    public float AddGemRTimeSecond;
    public int AGemFirstR;
    public int AGemSecondR;
    public int AGemThirdR;
    public int AGemFourthR;
    public bool FirstFreeAddGem;

    public int DateRecordY;
    public int DateRecordMon;
    public int DateRecordD;
    public int DateRecordH;
    public int DateRecordMin;
    public int DateRecordS;

    public bool SoundIsOff;
    public bool VibrateIsOff;

    public bool UpgradeGuided;
    public bool MainSceneFirstGuide;
    public bool GamesFirstGuided;

    public List<AchievementManager.Achievement> Achievements;

    private static PlayerModel Instance;
    public PlayerModel() { }

    public PlayerModel(bool isDefault)
    {
        Instance = new PlayerModel();
        if (isDefault)
        {
            UpConfigList upConfigList = ReadUpConfig.ReadConfig();
            Instance.GemNum = 0;
            Instance.MaxMapLevel = 1;
            Instance.HP = 0;
            Instance.HPLevel = 1;
            Instance.Length = 0;
            Instance.LengthLevel = 1;
            Instance.Damage = 0;
            Instance.DamageLevel = 1;
            Instance.V = 0;
            Instance.VLevel = 1;

            Instance.MaxLevelInConglin = 0;
            Instance.MaxLevelInXueshan = 0;
            Instance.MaxLevelInDidi = 0;

            Instance.MaxEnergy = 3;
            // A new profile starts with full energy, 3 of 3, and no recovery running.
            Instance.CurrentEnergy = Instance.MaxEnergy;
            Instance.EnergyRecovering = false;
            Instance.UpgradeGuided = false;
            Instance.MainSceneFirstGuide = false;
            Instance.GamesFirstGuided = false;

            //TapTap登录功能Instance初始化
            Instance.isTapTapLogin = false;
            Instance.UserID = "";

            Instance.SoundIsOff = false;
            Instance.VibrateIsOff = false;

            // Called on Instance, so the defaults land in the shared model rather than in this
            // object.
            Instance.ClearAddGemRecord();
            Instance.RefreshDateRecord();

            //成就系统
            Instance.Achievements = AchievementManager.GetDefaultAchievementList();
            

            // Each config with MaxLevel of at least 1 sets its Type's stat from entry [level - 1],
            // which is index 0 at level 1. Type 1 sets HP, 2 Length, 3 V plus VGap from StatsAdd,
            // and 4 Damage truncated to int. Other types, and entries with MaxLevel below 1, leave
            // the stat at 0.
            foreach(var upc in upConfigList.upConfigList)
            {
                if(upc.MaxLevel >= 1)
                {
                    switch (upc.Type)
                    {
                        case 1:
                            Instance.HP = upc.Stats[Instance.HPLevel - 1];
                            break;
                        case 2:
                            Instance.Length = upc.Stats[Instance.LengthLevel - 1];
                            break;
                        case 3:
							Instance.V = upc.Stats[Instance.VLevel - 1];
							Instance.VGap = upc.StatsAdd[Instance.VLevel - 1];
                            break;
                        case 4:
							Instance.Damage = (int)upc.Stats[Instance.DamageLevel - 1];
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        else
        {
            OnInit();
            // A loaded profile whose Achievements is null gets the default list; every other field
            // keeps what was loaded.
            if (Instance.Achievements == null)
            {
                Instance.Achievements = AchievementManager.GetDefaultAchievementList();
            }
        }
    }

    public PlayerModel GetModel()
    {
        return Instance;
    }

    protected override bool OnInit()
    {
        DataStorage.LoadPlayerModel(out Instance);
        return base.OnInit();
    }

    public static PlayerModel CreateDefault()
    {
        new PlayerModel(true);
        return Instance;
    }

    //更新Player模型中的宝石数
    public void SaveDateToModel(PlayerStats playerStats)
    {
        // Adds to the stored count rather than replacing it, so each call adds that run's gems
        // once more.
        GemNum += playerStats.GemNum;
    }
    public void SaveGemToModel(InfiModeModel infi)
    {
        GemNum += infi._GemNum;
    }

    public void ClearAddGemRecord()
    {
        // Zeros the four gem counters and re-enables the first free gem.
        AGemFirstR = 0;
        AGemSecondR = 0;
        AGemThirdR = 0;
        AGemFourthR = 0;
        FirstFreeAddGem = true;
    }

    public void RefreshDateRecord()
    {
        // Stores local time as separate integer fields, each read from its own DateTime.Now call.
        DateRecordY = DateTime.Now.Year;
        DateRecordMon = DateTime.Now.Month;
        DateRecordD = DateTime.Now.Day;
        DateRecordH = DateTime.Now.Hour;
        DateRecordMin = DateTime.Now.Minute;
        DateRecordS = DateTime.Now.Second;
    }
}
