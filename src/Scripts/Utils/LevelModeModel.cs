/*
 * Holds level-mode limits, speeds and goods levels, using the same static-Instance pattern as
 * InfiModeModel. new LevelModeModel(true) gives defaults; false loads from DataStorage, saving
 * defaults first when nothing is stored.
 */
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

    private static LevelModeModel Instance;
    public LevelModeModel() { }

    public LevelModeModel(bool isDefault)
    {
        Instance = new LevelModeModel();
        if (isDefault)
        {
            // The float fields not listed here, such as KillEnemyGetsDia and DoubleDiamonds, stay
            // 0.
            Instance = new LevelModeModel()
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
            // Nine goods start at level 0; the list already exists from its field initializer.
            for(int i = 0;i < 9; i++)
            {
                Instance.GoodsLevel.Add(0);
            }
        }
        else
        {
            OnInit();
        }
    }

    public LevelModeModel GetModel()
    {
        return Instance;
    }

    protected override bool OnInit()
    {
        // As in the other models, the static field is the out argument, so the load replaces
        // Instance directly.
        DataStorage.LoadLevelModeModel(out Instance);
        return base.OnInit();
    }

    public static LevelModeModel CreateDefault()
    {
        new LevelModeModel(true);
        return Instance;
    }
}
