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

    private static PlayerModel Instantiate;
    public PlayerModel() { }

    public PlayerModel(bool isDefault)
    {
        Instantiate = new PlayerModel();
        if (isDefault)
        {
            UpConfigList upConfigList = ReadUpConfig.ReadConfig();
            Instantiate.GemNum = 0;
            Instantiate.MaxMapLevel = 1;
            Instantiate.HP = 0;
            Instantiate.HPLevel = 1;
            Instantiate.Length = 0;
            Instantiate.LengthLevel = 1;
            Instantiate.Damage = 0;
            Instantiate.DamageLevel = 1;
            Instantiate.V = 0;
            Instantiate.VLevel = 1;

            Instantiate.MaxLevelInConglin = 0;
            Instantiate.MaxLevelInXueshan = 0;
            Instantiate.MaxLevelInDidi = 0;

            Instantiate.MaxEnergy = 3;
            Instantiate.CurrentEnergy = Instantiate.MaxEnergy;
            Instantiate.EnergyRecovering = false;
            Instantiate.UpgradeGuided = false;
            Instantiate.MainSceneFirstGuide = false;
            Instantiate.GamesFirstGuided = false;

            //TapTap登录功能Instance初始化
            Instantiate.isTapTapLogin = false;
            Instantiate.UserID = "";

            Instantiate.SoundIsOff = false;
            Instantiate.VibrateIsOff = false;

            Instantiate.ClearAddGemRecord();
            Instantiate.RefreshDateRecord();

            //成就系统
            Instantiate.Achievements = AchievementManager.GetDefaultAchievementList();
            

            foreach(var upc in upConfigList.upConfigList)
            {
                if(upc.MaxLevel >= 1)
                {
                    switch (upc.Type)
                    {
                        case 1:
                            Instantiate.HP = upc.Stats[Instantiate.HPLevel - 1];
                            break;
                        case 2:
                            Instantiate.Length = upc.Stats[Instantiate.LengthLevel - 1];
                            break;
                        case 3:
							Instantiate.V = upc.Stats[Instantiate.VLevel - 1];
							Instantiate.VGap = upc.StatsAdd[Instantiate.VLevel - 1];
                            break;
                        case 4:
							Instantiate.Damage = (int)upc.Stats[Instantiate.DamageLevel - 1];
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
            if (Instantiate.Achievements == null)
            {
                Instantiate.Achievements = AchievementManager.GetDefaultAchievementList();
            }
        }
    }

    public PlayerModel GetModel()
    {
        return Instantiate;
    }

    protected override bool OnInit()
    {
        DataStorage.LoadPlayerModel(out Instantiate);
        return base.OnInit();
    }

    public static PlayerModel CreateDefault()
    {
        var data = new PlayerModel(true);
        return Instantiate;
    }

    //更新Player模型中的宝石数
    public void SaveDateToModel(PlayerStats playerStats)
    {
        GemNum += playerStats.GemNum;
    }
    public void SaveGemToModel(InfiModeModel infi)
    {
        GemNum += infi._GemNum;
    }

    public void ClearAddGemRecord()
    {
        AGemFirstR = 0;
        AGemSecondR = 0;
        AGemThirdR = 0;
        AGemFourthR = 0;
        FirstFreeAddGem = true;
    }

    public void RefreshDateRecord()
    {
        DateRecordY = DateTime.Now.Year;
        DateRecordMon = DateTime.Now.Month;
        DateRecordD = DateTime.Now.Day;
        DateRecordH = DateTime.Now.Hour;
        DateRecordMin = DateTime.Now.Minute;
        DateRecordS = DateTime.Now.Second;
    }
}
