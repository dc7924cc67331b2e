/*
 * Runs the start screen. It keeps a stamina counter that refills one point every EnergyRecoverCD
 * seconds, measured from a saved timestamp. A run on map 1 costs one point, and a run still
 * flagged in InfiModeModel is either resumed or settled. Awake initialises DataTable, then Start
 * runs Init, Setbutton and JudgeGaming in that order, and Update checks recovery every frame.
 * AddEnergyInit credits the points earned while the screen was closed, and EnergyRecovery adds at
 * most one per frame after that. Both move the stored timestamp forward by whole cooldowns, so
 * leftover seconds carry over to the next point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TapTap.Moment;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartSceneUI : MonoBehaviour
{
    GameObject Stats_Text;
    GameObject MapBtn;
    GameObject ModelBtn;
    GameObject Tanxian;
    Slider _proSlider;
    PlayerModel playerModel;
    /// <summary>
    /// Set by CostEnergy and again in the start animation callback, and cleared only in Init. While
    /// it is true, the start button listener ignores clicks, so energy is spent once per visit.
    /// </summary>
    bool Started;

    public MaskController maskController;

    public int Energy; //记录当前体力值
    public int MaxEnergy;
    /// <summary>
    /// The number of seconds per recovered point. Init sets it to 600 before AddEnergyInit divides
    /// by it, so any value set in the Inspector is replaced.
    /// </summary>
    public int EnergyRecoverCD;

    //处理时间戳相关
    private float GetDateTimeGapBySecond(DateTime NowTime)
    {
        // The stored time has whole-second precision and DateTime.Now is local time, so the gap
        // includes the fraction of the current second. It is measured from the last credited
        // cooldown boundary, not from when energy was spent.
        return (float)(NowTime - GetPlayerModelRecordTime(playerModel)).TotalSeconds;
    }

    private void SaveEnergyRecordTime(DateTime datetime)
    {
        // The timestamp is stored as six separate fields, one per calendar part.
        // GetPlayerModelRecordTime rebuilds it from them, and any milliseconds are lost.
        playerModel.EnergyRecordTimeYear = datetime.Year;
        playerModel.EnergyRecordTimeMonth = datetime.Month;
        playerModel.EnergyRecordTimeDay = datetime.Day;
        playerModel.EnergyRecordTimeHour = datetime.Hour;
        playerModel.EnergyRecordTimeMinute = datetime.Minute;
        playerModel.EnergyRecordTimeSecond = datetime.Second;
        // Persists the whole PlayerModel, so any energy changes made before this call are saved
        // along with the timestamp.
        DataTable.SaveModel<PlayerModel>();
    }

    private DateTime GetPlayerModelRecordTime(PlayerModel Model)
    {
        return new DateTime(
            (int)Model.EnergyRecordTimeYear,
            (int)Model.EnergyRecordTimeMonth,
            (int)Model.EnergyRecordTimeDay,
            (int)Model.EnergyRecordTimeHour,
            (int)Model.EnergyRecordTimeMinute,
            (int)Model.EnergyRecordTimeSecond);
    }

    //计算体力值相关
    private void AddEnergyInit()
    {
        if (playerModel.EnergyRecovering)
        {
            // Integer truncation keeps only complete cooldowns. For example, a 1500 s gap with a
            // 600 s cooldown gives 2 points.
            int AddEnergy = (int)(GetDateTimeGapBySecond(DateTime.Now) / EnergyRecoverCD);
            // If the points earned fill the missing amount, energy is capped at the maximum and
            // the timer stops. The timestamp does not matter in that case.
            if(AddEnergy >= (playerModel.MaxEnergy - playerModel.CurrentEnergy))
            {
                playerModel.CurrentEnergy = playerModel.MaxEnergy;
                playerModel.EnergyRecovering = false;
            }
            else
            {
                playerModel.CurrentEnergy += AddEnergy;
                DateTime RecordTime = GetPlayerModelRecordTime(playerModel);
                // The timestamp advances by exactly the credited cooldowns, not to now. In the
                // 1500 s example it moves forward 1200 s, so the remaining 300 s still count
                // toward the next point.
                DateTime SaveTime = RecordTime.Add(new System.TimeSpan(0, 0, AddEnergy * EnergyRecoverCD));
                SaveEnergyRecordTime(SaveTime);
            }    
        }
    }

    // 消费体力值
    private bool CostEnergy(int cost)
    {
        if (playerModel.CurrentEnergy >= cost)
        {
            playerModel.CurrentEnergy -= cost;
            // The clock starts only when recovery was idle. If it is already running, the existing
            // timestamp is kept, so progress toward the next point is not reset by spending.
            if (!playerModel.EnergyRecovering)
            {
                playerModel.EnergyRecovering = true;
                SaveEnergyRecordTime(DateTime.Now);
            }

            // Setting Started here, before any animation plays, blocks repeated clicks while the
            // fly animation runs.
            Started = true;
            return true;
        }
        else
        {
            return false;
        }
    }

    // 恢复体力值
    private void EnergyRecovery()
    {
        if (playerModel.EnergyRecovering)
        {
            if (playerModel.CurrentEnergy < playerModel.MaxEnergy)
            {
                // Adds at most one point per frame. A long gap is expected to have been credited
                // earlier by AddEnergyInit.
                if (GetDateTimeGapBySecond(DateTime.Now) > EnergyRecoverCD)
                {
                    playerModel.CurrentEnergy += 1;
                    DateTime RecordTime = GetPlayerModelRecordTime(playerModel);
                    // This adds one cooldown to the old timestamp instead of using now, which
                    // keeps any overshoot. For example, with a gap of 605 s, 5 s carry into the
                    // next point.
                    DateTime SaveTime = RecordTime.Add(new System.TimeSpan(0, 0, EnergyRecoverCD));
                    SaveEnergyRecordTime(SaveTime);
                }
            }
            else
            {
                // Recovery stops one frame after energy reaches the maximum, whether it got there
                // by recovery or by some other change.
                playerModel.EnergyRecovering = false;
            }
        }
    }

    
    

    //提供给statstext的获取体力恢复ＣＤ剩余时间的函数
    public string GetToEndofCDBySecond()
    {
        // The cast applies before the division and modulo. For example, a 75.4 s gap gives 524.6,
        // which becomes 524, giving 8 and 44 and the string "08 : 44".
        float duration = EnergyRecoverCD - GetDateTimeGapBySecond(DateTime.Now);
        int Mintue = (int)duration / 60;
        int Second = (int)duration % 60;
        string MintueStr = Mintue.ToString("D2");
        string SecondStr = Second.ToString("D2");
        return MintueStr + " : " + SecondStr;
    }

    /// <summary>
    /// Reports progress to _proSlider, so Init must have run first to assign it.
    /// </summary>
    private IEnumerator AsyncLoadScene(string SceneName)
    {
        //AsyncOperation对象，这个是异步加载场景对象
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneName);
        //这个属性设置为false，意思就是加载完毕，我们自己定义跳转加载场景，也看到过，有的地方会显示100%，然后在开始加载别的场景
        //如果为true加载完毕后立即跳转场景，此处我们不需要立即跳转
        async.allowSceneActivation = false;
        //当场景的加载进度为0.9的时候场景才算是真正加载完毕，
        while (async.progress <= 0.89)
        {
            _proSlider.value = async.progress;
            yield return null;//异步一帧
        }
        //设置加载进度为100%
        _proSlider.value = 1;
        //等一帧，也看到过，会停留等加载进度显示100%
        yield return new WaitForEndOfFrame();
        async.allowSceneActivation = true;
    }

    //初始化
    void Init()
    {
        // The model must be fetched before AddEnergyInit, and EnergyRecoverCD must be set before
        // it too, because AddEnergyInit divides by that value.
        playerModel = DataTable.GetModel<PlayerModel>();
        Tanxian = transform.Find("Panel").Find("Tanxian").gameObject;
        MapBtn = Tanxian.transform.Find("MapBtn").gameObject;
        _proSlider = transform.Find("LoadSlider").GetComponent<Slider>();

        Stats_Text = transform.Find("StatsText").gameObject;


        ModelBtn = transform.Find("ModelBtn").gameObject;

        Tanxian.transform.Find("Moment").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (TapTapManager.Instance)
            {
                TapTapManager.Instance.ShowMomentPage();
            }
        });

        EnergyRecoverCD = 600;
        // Credits the energy earned since the last visit once, at start-up, so the per-frame
        // EnergyRecovery only has to handle single points.
        AddEnergyInit();
        Started = false;

    }

    IEnumerator LoadLandScene(float waitTime)
    {

        yield return new WaitForSeconds(waitTime);

        var infiModel = DataTable.GetModel<InfiModeModel>();
        // _Gaming is saved as true before the scene changes. When the start screen loads again,
        // JudgeGaming treats the run as unfinished unless something clears the flag.
        infiModel._Gaming = true;
        DataTable.SaveModel<InfiModeModel>();

        // The target scene is handed over through the static LoadingSceneData.SceneName, and only
        // then is LoadingScene loaded.
        LoadingSceneData.SceneName = "LandScene";
        SceneManager.LoadScene("LoadingScene");

    }

    private void StartGame(TanxianUI TxStats, float waitTime = 0f, bool _gaming = false)
    {
        Button startBtn = MapBtn.transform.Find("startBtn").GetComponent<Button>();
        // Only MapID 1 can start. A value of 0 shows a tip, and any other value shows a different
        // tip.
        if (TxStats.MapID == 1)
        {
            // When _gaming is true (the resume path from JudgeGaming), the scene loads without
            // spending energy or playing the fly animation.
            if (_gaming == false)
            {
                if (CostEnergy(1))
                {
                    GameObject flyItemsObj = Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                    GameObject flyenergyObj = Resources.Load<GameObject>("Prefabs/FlyEnergy");
                    FlyItems flyitems = flyItemsObj.GetComponent<FlyItems>();
                    GameObject _energy = Stats_Text.transform.Find("Background").transform.Find("Tili").transform.Find("Image").gameObject;
                    Vector3 startPos = _energy.transform.transform.position;
                    Vector3 endPos = startBtn.transform.position;
                    // An energy icon flies from the stamina display to the start button. The
                    // lambda passed here flashes the button with a 0.3 extra scale over 0.15 s,
                    // then loads the land scene after waitTime.
                    flyitems.StartFlyItems(flyenergyObj, startPos, endPos, 1, null, () =>
                    {
                        Started = true;
                        StartCoroutine(GameObjectFlash(startBtn.gameObject, 0.3f, 0.15f));
                        StartCoroutine(LoadLandScene(waitTime));
                    }, 0.2f, false, false);
                }
                else
                {
                    // The out-of-energy case only shows a tip, and Started stays false so the
                    // player can try again.
                    TipsCall.CallOutTips("没体力啦");
                }
            }
            else
            {
                StartCoroutine(LoadLandScene(waitTime));
            }
        }
        else if (TxStats.MapID == 0)
        {
            TipsCall.CallOutTips("还没选关呢");
        }
        else
        {
            TipsCall.CallOutTips("不是说了敬请期待吗");
        }

    }

    IEnumerator GameObjectFlash(GameObject changeObj, float Scale = 1f, float DurTime = 0.1f)
    {
        Transform changeTra = changeObj.transform;
        Vector3 _Current = Vector3.one;

        float Duration = DurTime;
        float Timer = 0;

        int SplashSpeed_in = 1;
        float flashalpha = 0;

        float scalein = _Current.x;
        // With Duration 0.15 the speed is about 6.67 per second. Over the loop flashalpha goes
        // from 0 to about 1, so the sine rises to its peak at the halfway point and falls back.
        float SplashSpeed = SplashSpeed_in / Duration;

        while (Timer <= Duration)
        {
            flashalpha += SplashSpeed * Time.deltaTime;
            // The scale is 1 plus Scale times the absolute sine. With Scale 0.3, it reaches 1.3 at
            // about 0.075 s and returns toward 1.
            scalein = Mathf.Abs(Mathf.Sin(flashalpha * Mathf.PI)) * Scale + 1;
            // The scale is only written while the current x is at most 2.
            if (changeTra.localScale.x <= 2f)
            {
                changeTra.localScale = _Current * scalein;
            }
            else
            {
                Debug.Log("太大了");
            }


            Timer += Time.deltaTime;
            yield return 0;
        }
        // change back
        changeTra.localScale = Vector3.one;
    }


    void Setbutton()
    {
        Button startBtn;
        // Assigns inside the if and relies on Unity's implicit bool conversion for Object, so the
        // listener is added only when the Button component exists.
        if (startBtn = MapBtn.transform.Find("startBtn").GetComponent<Button>())
        {
            startBtn.onClick.AddListener(() =>
            {
                if (!Started)
                {
                    AudioController.Instance.PlaySound("startbutton");
                    TanxianUI TxStats = Tanxian.GetComponent<TanxianUI>();


                    var infiModel = DataTable.GetModel<InfiModeModel>();
                    // The selected map is saved into InfiModeModel before StartGame runs.
                    // JudgeGaming and MapIDToNmae later read it back as _MapID.
                    infiModel._MapID = TxStats.MapID;
                    DataTable.SaveModel<InfiModeModel>();

                    Debug.Log("BeforeinfiModeModel._MapID" + infiModel._MapID);
                    StartGame(TxStats, 0.3f);
                }
            });
        }
    }

    string MapIDToNmae(int ID)
    {
        // Maps 1 to 3 have names, and any other ID returns null.
        string MapName = null;
        switch (ID)
        {
            case 1:
                MapName = "丛林";
                break;
            case 2:
                MapName = "雪地";
                break;
            case 3:
                MapName = "地底";
                break;
        }
        return MapName;
    }

    void UpdateMaxLevel(int ID, int CurrentLevel)
    {
        // Keeps the highest value per map and only raises it. JudgeGaming passes _GemNum as
        // CurrentLevel.
        switch (ID)
        {
            case 1:
                if (CurrentLevel > DataTable.GetModel<PlayerModel>().MaxLevelInConglin)
                {
                    DataTable.GetModel<PlayerModel>().MaxLevelInConglin = CurrentLevel;
                }
                break;
            case 2:
                if (CurrentLevel > DataTable.GetModel<PlayerModel>().MaxLevelInXueshan)
                {
                    DataTable.GetModel<PlayerModel>().MaxLevelInXueshan = CurrentLevel;
                }
                break;
            case 3:
                if (CurrentLevel > DataTable.GetModel<PlayerModel>().MaxLevelInDidi)
                {
                    DataTable.GetModel<PlayerModel>().MaxLevelInDidi = CurrentLevel;
                }
                break;
        }
        // Saves PlayerModel even when ID matches none of the three cases.
        DataTable.SaveModel<PlayerModel>();
    }
    
    void JudgeGaming()
    {
        var infiModeModel = DataTable.GetModel<InfiModeModel>();
        // A true _Gaming flag means LoadLandScene ran and nothing has cleared InfiModeModel since.
        if (infiModeModel._Gaming)
        {
            TanxianUI TxStats = Tanxian.GetComponent<TanxianUI>();
            string GameMapName = MapIDToNmae(infiModeModel._MapID);

            // The first callback calls StartGame with _gaming true, which reloads the land scene
            // without charging energy. The second callback settles the run's gems and then clears
            // InfiModeModel.
            TipsCall.CallOutUnFinishGame(() =>
            {
                void NewStartGame(TanxianUI txstats, InfiModeModel infi)
                {
                    txstats.MapID = infi._MapID;
                    StartGame(txstats, 0, true);
                }
                NewStartGame(TxStats, infiModeModel);
              

            }, () =>
            {
                UpdateMaxLevel(infiModeModel._MapID, infiModeModel._GemNum);
                if (TA.Instance)
                    TA.Instance.Track_GAMEOVER(infiModeModel._GemNum + 1, infiModeModel.DiamondNum, infiModeModel.RebornChance, infiModeModel._GemNum, "主界面选择");
                GameObject flyItemsObj = Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                GameObject flygemObj = Resources.Load<GameObject>("Prefabs/FlyGem");
                FlyItems flyitems = flyItemsObj.GetComponent<FlyItems>();
                Vector3 startPos = ModelBtn.transform.Find("tanxianBtn").transform.position;
                Vector3 endPos = transform.Find("StatsText").Find("Background").Find("Gem").transform.position;
                // FlyItems gets _GemNum as the item count and a lambda that adds one gem to
                // PlayerModel each time it is called.
                flyitems.StartFlyItems(flygemObj, startPos, endPos, infiModeModel._GemNum
                    , null
                    , () =>
                    {
                        DataTable.GetModel<PlayerModel>().GemNum += 1;
                    }
                    , 0.3f, true, true
                    );
                if (infiModeModel._GemNum > 0)
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FirstGem, 1);
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.ThreeHundredGem, infiModeModel._GemNum);

                }
                AchievementManager.Instance.ReflashAchievementData(AchievementManager.AchievementType.OwnTenSkill);
                AchievementManager.Instance.ReflashAchievementData(AchievementManager.AchievementType.OwnFiftyDiamond);
                AchievementManager.Instance.SaveAchievementAsync();
                DataTable.SaveModel<PlayerModel>();
                // Clearing the model here means the next visit no longer sees _Gaming as true.
                DataTable.ClearInfiModeModel();
                Debug.Log("CloseWindow");
                StartCoroutine(MainScenePlayGuide());

            }
                    , GameMapName, false, true, true, infiModeModel._GemNum
                );
            // Returns early, so the shared achievement, save and clear steps below run only in the
            // else branch. In this branch they run inside the second callback instead.
            return;
        }
        else
        {
            // With no unfinished run, any gems recorded in InfiModeModel are credited straight
            // away.
            UpdateMaxLevel(infiModeModel._MapID, infiModeModel._GemNum);

            if (infiModeModel._GemNum > 0)
            {
                GameObject flyItemsObj = Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                GameObject flygemObj = Resources.Load<GameObject>("Prefabs/FlyGem");
                FlyItems flyitems = flyItemsObj.GetComponent<FlyItems>();
                Vector3 startPos = ModelBtn.transform.Find("tanxianBtn").transform.position;
                Vector3 endPos = transform.Find("StatsText").Find("Background").Find("Gem").transform.position;
                flyitems.StartFlyItems(flygemObj, startPos, endPos, infiModeModel._GemNum
                    , () =>
                    {
                        // Here the guide starts from the first FlyItems callback, unlike the
                        // zero-gem path, which starts it immediately.
                        StartCoroutine(MainScenePlayGuide());
                    }
                    , () =>
                    {
                        DataTable.GetModel<PlayerModel>().GemNum += 1;
                    }
                    , 0.3f, true, true
                    );
                if (infiModeModel._GemNum > 0)
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FirstGem, 1);
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.ThreeHundredGem, infiModeModel._GemNum);

                }

            }
            else
            {
                StartCoroutine(MainScenePlayGuide());
            }
        }


        AchievementManager.Instance.ReflashAchievementData(AchievementManager.AchievementType.OwnTenSkill);
        AchievementManager.Instance.ReflashAchievementData(AchievementManager.AchievementType.OwnFiftyDiamond);
        AchievementManager.Instance.SaveAchievementAsync();
        DataTable.SaveModel<PlayerModel>();
        DataTable.ClearInfiModeModel();
        DataTable.SaveAllModel();
    }
    private IEnumerator MainScenePlayGuide()
    {
        // The guide appears only until it has been completed once, and only when the player has at
        // least 3 gems.
        if (!playerModel.MainSceneFirstGuide && playerModel.GemNum >= 3)
        {



            Button btn = transform.Find("ModelBtn").Find("qianghuaBtn").GetComponent<Button>();

            // WaitForSecondsRealtime ignores Time.timeScale, so the delay holds even if the game
            // is paused.
            yield return new WaitForSecondsRealtime(0.1f);
            // A duration of float.MaxValue keeps the highlight until StopFlash is called from the
            // button listener below.
            maskController.StayFlash(btn.transform, 0.8f, 1.6f, 0.4f, 0.4f, float.MaxValue, true, null);

            btn.onClick.AddListener(() =>
            {
                maskController.StopFlash();
                playerModel.MainSceneFirstGuide = true;
                // The completion flag is saved immediately, so the guide does not come back after
                // a restart.
                DataTable.SaveModel<PlayerModel>();
            });



        }



    }



    private void Awake()
    {
        Debug.Log("初始化DataTable");
        // DataTable must be initialised here because Unity runs Awake before Start, and Init's
        // GetModel calls depend on it.
        DataTable.Init();
        AchievementManager.init(false);

        if (!GameObject.FindGameObjectWithTag("BGM"))
        {
            // The BGM and AudioAndVibrate prefabs are created only when no object with the
            // matching tag exists. Loading this scene again therefore does not add another copy.
            Instantiate(Resources.Load("Prefabs/BGM", typeof(GameObject)));
        }

        if (!GameObject.FindGameObjectWithTag("AudioAndVibrate"))
        {
            Instantiate(Resources.Load("Prefabs/AudioAndVibrate", typeof(GameObject)));
        }
    }

    void Start()
    {
        Init();
        Setbutton();
        JudgeGaming();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so a point is credited within one frame of its cooldown ending.
        EnergyRecovery();
    }

}
