/*
 * Prepares the start scene: Awake runs Loadstart, which initialises the data tables and
 * achievements. It then either resets a Player already in the scene or creates one from Resources.
 * It creates the StatsUI, BGM and AudioAndVibrate objects only when none with that tag exists.
 * When a Gem-tagged object is present, the player is placed on the right, the gem is collected
 * after a delay and CheckCurrentBack plays a night-to-day transition; otherwise the stats are
 * saved and the level text is refreshed. Start then adds the EventSystemScene and, at the end of
 * the frame, chooses between the start button and the skill choice, using getGem and statsui set
 * earlier in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LoadStart : MonoBehaviour
{
    /// <summary>
    /// Filled by tag lookup or instantiation in Loadstart and read later by Start and the
    /// coroutines.
    /// </summary>
    GameObject player;
    GameObject statsui;
    public GameObject DayBack;
    public GameObject NightBack;

    /// <summary>
    /// True when the scene was entered with a Gem present; Start uses it to pick a 4 s or 0.5 s
    /// delay before offering skills.
    /// </summary>
    bool getGem;

    public void Loadstart()
    {
        Debug.Log("初始化DataTable");
        DataTable.Init();
        AchievementManager.init();

        // 初始化玩家信息
        if ((player = GameObject.FindGameObjectWithTag("Player")) != null)
        {
            var playerStats = player.GetComponent<PlayerStats>();

            player.GetComponent<Playercontrol>().uping = false;
            player.GetComponent<PlayerStats>()._SkillShopShow = true;

            // 获取了宝石
            GameObject gem;
            if ((gem = GameObject.FindGameObjectWithTag("Gem")) != null)
            {
                // The player stands at x = 3 and faces via Turn(true), the mirror of x = -3 and
                // Turn(false) in the other branches; the y value is shared by all three
                // placements.
                player.transform.position = new Vector3(3f, -5.783497f, player.transform.position.z);
                // collectGem runs 0.4 s later in scaled time, so the tracking call and the
                // achievement checks below read GemNum as it was on entry.
                StartCoroutine(WaitBeforeGetGems(0.4f, gem));

                player.GetComponent<Playercontrol>().Turn(true);

                getGem = true;

                // 初始化深度记录
                DataTable.GetModel<InfiModeModel>().LastDepthRecord = 0f;
                DataTable.SaveModel<InfiModeModel>();

                // 埋点传输
                if (TA.Instance)
                {
                    // The last argument is true when GemNum + 1 exceeds the stored
                    // MaxLevelInConglin.
                    TA.Instance.Track_SUCCEED(playerStats.GemNum + 1, playerStats.DiamondNum, playerStats.HP, playerStats.GemNum + 1 > DataTable.GetModel<PlayerModel>().MaxLevelInConglin);
                }

                // Only the exact values 5, 10, 20 and 30 grow an achievement; for example, GemNum
                // 10 grows EleventLevel, while GemNum 11 grows none.
                if (playerStats.GemNum == 5)
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.SixLevel);
                }
                else if (playerStats.GemNum == 10)
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.EleventLevel);
                }
                else if (playerStats.GemNum == 20)
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.TwentyOneLevel);
                }
                else if (playerStats.GemNum == 30)
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.ThirtyOneLevel);
                }

                // The level text is refreshed at the end of this transition's fade, not at the end
                // of the frame.
                StartCoroutine(CheckCurrentBack());
            }
            else
            {
                player.transform.position = new Vector3(-3f, -5.783497f, player.transform.position.z);
                player.GetComponent<Playercontrol>().Turn(false);
                // Without a gem, the current player stats are copied into InfiModeModel and every
                // model is saved before the level text is refreshed.
                DataTable.GetModel<InfiModeModel>().SaveDateToModel(player.GetComponent<PlayerStats>());
                DataTable.SaveAllModel();

                getGem = false;
                // Deferred to the end of the frame so the StatsUI lookup runs after this method
                // has created StatsUI if it was missing.
                StartCoroutine(WaitforEndOfFrame(() =>
                {
                    GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").GetComponent<UIControl>().LevelTextShow();
                }));
            }


            // DonotAttack grows when the previous run ended with no attacks; resetting the count
            // lets DownAttackCheck's check for exactly 20 fire again next run.
            if (playerStats.AttackNum == 0)
            {
                AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.DonotAttack);
            }
            playerStats.AttackNum = 0;

            AchievementManager.Instance.ReflashAchievementData(AchievementManager.AchievementType.FiveHurt);
            AchievementManager.Instance.ReflashAchievementData(AchievementManager.AchievementType.TwentyAttack);
            AchievementManager.Instance.SaveAchievementAsync();

            // 对玩家进行初始化
            player.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            player.GetComponent<Animator>().SetFloat("Velocity", 0);
            player.GetComponent<Animator>().SetTrigger("isDefault");
            // canMove stays false here; nothing in this class sets it back to true.
            player.GetComponent<Playercontrol>().canMove = false;
            // 设置玩家条件为true
            InitPlayer();
        }
        else
        {
            // No player exists yet: one is created from Prefabs/Player at x = -3, flipped with
            // ScaleX = -1 and locked in place, and the day background is shown with no transition.
            player = Instantiate(Resources.Load("Prefabs/Player", typeof(GameObject))) as GameObject;
            player.transform.position = new Vector3(-3f, -5.783497f, -1f);
            player.GetComponent<Spine.Unity.SkeletonMecanim>().skeleton.ScaleX = -1;
            player.GetComponent<Playercontrol>().canMove = false;
            InitCheckCurrentBack();
        }


        //实例化UI预制体
        if ((statsui = GameObject.FindGameObjectWithTag("StatsUI")) == null)
        {
            statsui = Instantiate(Resources.Load("Prefabs/StatsUI", typeof(GameObject))) as GameObject;
            statsui.transform.position = Vector3.zero;
            // The level text refresh waits for the end of the frame instead of running inside
            // Awake.
            StartCoroutine(WaitforEndOfFrame(() =>
            {
                statsui.transform.Find("UIControl").GetComponent<UIControl>().LevelTextShow();
            }));
        }


        //实例化游戏音乐播放
        if (GameObject.FindGameObjectWithTag("BGM") == null)
        {
            // Created only when no object with the tag exists, so repeated scene loads do not add
            // another copy from here.
            GameObject.Instantiate(Resources.Load("Prefabs/BGM", typeof(GameObject)));
        }

        if (GameObject.FindGameObjectWithTag("AudioAndVibrate") == null)
        {
            GameObject.Instantiate(Resources.Load("Prefabs/AudioAndVibrate", typeof(GameObject)));
        }
    }

    private void InitPlayer()
    {
        // Re-arms an existing player: condition set true, Depth back to 0, and DepthRecord
        // starting from CanuseDepth rather than 0.
        player.GetComponent<PlayerStats>().condition = true;

        player.GetComponent<PlayerStats>().Depth = 0;
        player.GetComponent<PlayerStats>().DepthRecord = player.GetComponent<PlayerStats>().CanuseDepth;
    }


    public void ScenesLoad()
    {
        // EventSystemScene is added alongside the current scene rather than replacing it.
        SceneManager.LoadScene("EventSystemScene", LoadSceneMode.Additive);
        GameObject inputScrollBar;
        if ((inputScrollBar = GameObject.FindGameObjectWithTag("InputScrollBar")) == null)
        {
            inputScrollBar = Instantiate(Resources.Load("Prefabs/InputScrollBar", typeof(GameObject))) as GameObject;
            SceneManager.MoveGameObjectToScene(inputScrollBar, SceneManager.GetSceneByName("EventSystemScene"));
            DontDestroyOnLoad(inputScrollBar);
            // A newly made scroll bar hides only its InputArea child, while an existing one is
            // hidden through the CanvasGroup on its root.
            var inputArea = inputScrollBar.transform.Find("InputArea");
            inputArea.GetComponent<CanvasGroup>().alpha = 0f;
            inputArea.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        else
        {
            inputScrollBar.GetComponent<CanvasGroup>().alpha = 0f;
            inputScrollBar.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }
    private void Awake()
    {
        Loadstart();
    }

    void Start()
    {
        ScenesLoad();
        // Runs at the end of the first frame and relies on statsui having been set by Loadstart in
        // Awake.
        StartCoroutine(WaitforEndOfFrame(() =>
        {
            var startButton = statsui.transform.Find("UIControl").Find("MapLevelInfo").Find("StartButton");
            var skillController = GameObject.FindGameObjectWithTag("SkillController").GetComponent<SkillController>();

            if (skillController._SkillShopShow)
            {
                // With the shop shown and GamesFirstGuided set, the start button stays hidden and
                // unclickable until returnbtn is pressed; with the shop shown but the flag false,
                // the button is left as it is.
                if (DataTable.GetModel<PlayerModel>().GamesFirstGuided)
                {
                    startButton.GetComponent<CanvasGroup>().alpha = 0f;
                    startButton.GetComponent<CanvasGroup>().blocksRaycasts = false;

                    // WaitForSecondsRealtime ignores Time.timeScale; with a gem, the 4 s delay
                    // outlasts the 2 s night hold plus the 1 s gradient in CheckCurrentBack.
                    if (getGem) StartCoroutine(WaitBeforeShowSkill(4f, skillController));
                    else StartCoroutine(WaitBeforeShowSkill(.5f, skillController));

                    skillController.returnbtn.onClick.AddListener(() =>
                    {
                        startButton.GetComponent<CanvasGroup>().alpha = 1f;
                        startButton.GetComponent<CanvasGroup>().blocksRaycasts = true;
                        AudioController.Instance.PlaySound(AudioName.按键);
                    });
                }
            }
            else
            {
                startButton.GetComponent<CanvasGroup>().alpha = 1f;
                startButton.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }));
    }

    // 一开始会直接切换成黎明背景
    void InitCheckCurrentBack()
    {
        DayBack.SetActive(true);
        NightBack.SetActive(false);
    }

    IEnumerator CheckCurrentBack()
    {
        // Hides the map level panel, start button included, for the length of the transition.
        var mapLevelInfoCanvasGroup = GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").Find("MapLevelInfo").GetComponent<CanvasGroup>();
        mapLevelInfoCanvasGroup.alpha = 0f;
        mapLevelInfoCanvasGroup.blocksRaycasts = false;

        DayBack.SetActive(false);
        NightBack.SetActive(true);
        // Scaled time, so a changed Time.timeScale lengthens or shortens the night hold.
        yield return new WaitForSeconds(2f);
        statsui.transform.Find("UIControl").Find("Mask").GetComponent<MaskController>().
            BlackGradient(1f,
                        // 这是在开始淡入的时候
                        () =>
                        {
                            DayBack.SetActive(true);
                            NightBack.SetActive(false);
                        },
                        // 这是在结束淡出的时候
                        () =>
                        {
                            statsui.transform.Find("UIControl").GetComponent<UIControl>().LevelTextShow();
                        });
    }

    /// <summary>
    /// Runs the action after the current frame has rendered, so objects created or set up this
    /// frame are in place first.
    /// </summary>
    IEnumerator WaitforEndOfFrame(Action action)
    {
        yield return new WaitForEndOfFrame();
        action();
    }

    IEnumerator WaitBeforeShowSkill(float seconds, SkillController skillController)
    {
        yield return new WaitForSecondsRealtime(seconds);
        skillController.RandomThreeSkill();
    }

    IEnumerator WaitBeforeGetGems(float seconds, GameObject gem)
    {
        yield return new WaitForSeconds(seconds);
        gem.GetComponent<GemControl>().collectGem();
    }

}
