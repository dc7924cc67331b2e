using System.Collections.Generic;
using UnityEngine;

public class LevelModeModel : BaseModel
{
    public float TotalHP;
    public float CanuseDepth;
    public int DiamondNum;
    public float hurtcdtime;
    public float KillEnemyGetsDia;
    public float KillEnemyHeals;
    public float DoubleDiamonds;
    public int GemNum;
    public float HSpeedLimit;
    public float DSpeedLimit;
    public float USpeedLimit;
    public float HSpeedGap;
    public float DownSpeedGap;

    public List<int> GoodsLevel = new List<int>();

    private static LevelModeModel Instantiate;
    public LevelModeModel() { }

    public LevelModeModel(bool isDefault)
    {
        Instantiate = new LevelModeModel();
        if (isDefault)
        {
            Instantiate = new LevelModeModel()
            {
                TotalHP = 3,
                CanuseDepth = 45,
                DiamondNum = 0,
                hurtcdtime = 2,
                DownSpeedGap = -8,
                HSpeedLimit = 6f,
                DSpeedLimit = 8f,
                HSpeedGap = 15f,
                USpeedLimit = 0f
            };
            for(int i = 0;i < 9; i++)
            {
                Instantiate.GoodsLevel.Add(0);
            }
        }
        else
        {
            OnInit();
        }
    }

    public LevelModeModel GetModel()
    {
        return Instantiate;
    }

    protected override bool OnInit()
    {
        DataStorage.LoadLevelModeModel(out Instantiate);
        return base.OnInit();
    }

    public static LevelModeModel CreateDefault()
    {
        var data = new LevelModeModel(true);
        return Instantiate;
    }
}
