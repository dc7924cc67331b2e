/*
 * Shows the run's status UI, found under fixed child paths, and ends the run. Update copies HP,
 * diamonds and gems from the Player's PlayerStats every frame. LevelTextShow raises a level card
 * whose start button sets Playercontrol.canMove, and DeathSettleShow raises the settle panel.
 * CallSettlePanel is also reached from that panel's Home button: it saves the gaming flag as off,
 * reports the run, destroys the objects kept across scenes and returns to StartScene through
 * LoadingScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//游戏中的状态UI(StatsUI/UIControl)：血量、钻石、宝石、层数、结算面板
public class UIControl : MonoBehaviour
{
    //游戏模式 0:无尽模式
    public int GameModel;

    PlayerStats playerStats;

    Text HPText;
    Text DiamondText;
    Text GemText;

    CanvasGroup MapLevelInfoCG;
    Text LevelText;
    Button StartButton;

    CanvasGroup SettlePanelCG;
    Button SettleHomeBtn;

    void Awake()
    {
        //状态UI在LandScene和Level1-1之间保留
        DontDestroyOnLoad(transform.parent.gameObject);
    }

    void Start()
    {
        // An object tagged Player must already carry PlayerStats when Start runs, and the start
        // button later reads Playercontrol from that same object.
        playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();

        HPText = transform.Find("Stats").Find("HP").Find("Text").GetComponent<Text>();
        DiamondText = transform.Find("Diamond").Find("Text").GetComponent<Text>();
        GemText = transform.Find("Gem").Find("Text").GetComponent<Text>();

        MapLevelInfoCG = transform.Find("MapLevelInfo").GetComponent<CanvasGroup>();
        LevelText = MapLevelInfoCG.transform.Find("LevelText").GetComponent<Text>();
        StartButton = MapLevelInfoCG.transform.Find("StartButton").GetComponent<Button>();

        SettlePanelCG = transform.Find("SettlePanel").GetComponent<CanvasGroup>();
        SettleHomeBtn = SettlePanelCG.transform.Find("Home").GetComponent<Button>();

        // Alpha 0 hides the panel and blocksRaycasts false lets clicks pass through it;
        // DeathSettleShow raises both together.
        SettlePanelCG.alpha = 0;
        SettlePanelCG.blocksRaycasts = false;

        //开始下探：猴子可以移动，隐藏层数信息
        StartButton.onClick.AddListener(() =>
        {
            AudioController.Instance.PlaySound(AudioName.按键);
            playerStats.GetComponent<Playercontrol>().canMove = true;
            MapLevelInfoCG.alpha = 0;
            MapLevelInfoCG.blocksRaycasts = false;
            if (!DataTable.GetModel<PlayerModel>().GamesFirstGuided)
            {
                DataTable.GetModel<PlayerModel>().GamesFirstGuided = true;
                DataTable.SaveModel<PlayerModel>();
            }
        });

        SettleHomeBtn.onClick.AddListener(() =>
        {
            AudioController.Instance.PlaySound(AudioName.按键);
            CallSettlePanel();
        });
    }

    //显示本局的层数
    public void LevelTextShow()
    {
        // The level shown is GemNum plus one, so GemNum 2 gives 第3层.
        LevelText.text = "第" + (playerStats.GemNum + 1) + "层";
        MapLevelInfoCG.alpha = 1;
        MapLevelInfoCG.blocksRaycasts = true;
    }

    //刷新血量、钻石、宝石
    public void ReflashUI()
    {
        HPText.text = playerStats.HP + "/" + playerStats.TotalHP;
        DiamondText.text = playerStats.DiamondNum.ToString();
        GemText.text = playerStats.GemNum.ToString();
    }

    //死亡后显示结算面板
    public void DeathSettleShow()
    {
        SettlePanelCG.transform.Find("LevelText").GetComponent<Text>().text = "第" + (playerStats.GemNum + 1) + "层";
        SettlePanelCG.transform.Find("GemText").GetComponent<Text>().text = playerStats.GemNum.ToString();
        SettlePanelCG.alpha = 1;
        SettlePanelCG.blocksRaycasts = true;
    }

    //结束本局回到主界面，宝石、最高纪录和成就由StartSceneUI.JudgeGaming结算
    public void CallSettlePanel()
    {
        // Time scale is set back to 1 before leaving, so the next scenes do not inherit a paused
        // or scaled clock.
        Time.timeScale = 1.0f;

        var infiModeModel = DataTable.GetModel<InfiModeModel>();
        infiModeModel._Gaming = false;
        DataTable.SaveModel<InfiModeModel>();

        if (TA.Instance)
            TA.Instance.Track_GAMEOVER(playerStats.GemNum + 1, playerStats.DiamondNum, playerStats.RebornChance, playerStats.GemNum, playerStats.isDeath ? "死亡" : "暂停退出");

        //销毁跨场景保留的游戏物体
        Destroy(playerStats.gameObject);
        // This throws if no object carries the InputScrollBar tag, and it removes that object's
        // whole root, not just the tagged object.
        Destroy(GameObject.FindGameObjectWithTag("InputScrollBar").transform.root.gameObject);
        // Destroy waits until the end of the frame, so the lines below still run after this UI's
        // own root is removed.
        Destroy(transform.parent.gameObject);

        LoadingSceneData.SceneName = "StartScene";
        SceneManager.LoadScene("LoadingScene");
    }

    void Update()
    {
        ReflashUI();
    }
}
