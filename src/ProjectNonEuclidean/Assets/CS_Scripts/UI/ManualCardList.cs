/*
 * Runs the bestiary panel: an open button, a row of cards that scrolls sideways, and a close
 * button. Init, called from Start, wires the buttons, shows the open button and hides the panel,
 * then loads card data from a JSON resource. It marks a card unlocked when the player's matching
 * kill achievement has any steps, and fills the unlocked child cards with their data. Open and
 * close swap visibility and raycast blocking between the button and the panel through their
 * CanvasGroups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManualCardList : MonoBehaviour                //对图鉴管理
{
    private Transform EnemyManualCardUI;                   //图鉴界面
    private Transform ManualCardsParent;                   //图鉴队列
    private Button OpenManualButton;                       //打开图鉴按钮
    private Button LeftButton;                             //图鉴界面左键
    private Button RightButton;                            //图鉴界面右键
    private Button CloseButton;                            //图鉴界面关闭按钮
    public List<ManualCardSerializable> manualCardSerializables = new List<ManualCardSerializable>();   //图鉴队列
    private Dictionary<int, GameObject> ManualCardsGameobjectDic = new Dictionary<int, GameObject>();   //图鉴队列
    private List<bool> IsUnlockDic = new List<bool>();                                                  //图鉴解锁队列
    /// <summary>
    /// Indexed by card type minus one, so type 1 maps to FiveHundredBat and type 4 to FirstStone;
    /// card types must lie between 1 and 4.
    /// </summary>
    private static readonly AchievementManager.AchievementType[] KillAchievements = { AchievementManager.AchievementType.FiveHundredBat,
        AchievementManager.AchievementType.FiveHundredSpider, AchievementManager.AchievementType.FirstTurTle, AchievementManager.AchievementType.FirstStone };   //按怪物type记录击杀数的成就

    void Init()                                                                    //初始化自动调用
    {
        EnemyManualCardUI = transform.Find("EnemyManualCardUI");                  //图鉴界面         
        ManualCardsParent = EnemyManualCardUI.Find("ManualCards");                //图鉴队列 
        OpenManualButton = transform.Find("EnemyManualButton").GetComponent<Button>();  //打开图鉴按钮
        LeftButton = EnemyManualCardUI.Find("LeftButton").GetComponent<Button>();     //图鉴界面左键
        RightButton = EnemyManualCardUI.Find("RightButton").GetComponent<Button>();   //图鉴界面右键
        CloseButton = EnemyManualCardUI.Find("CloseButton").GetComponent<Button>();   //图鉴界面关闭按钮

        OpenManualButton.onClick.AddListener(OpenButtonOnClick);                      //给打开图鉴按钮注册事件监听
        LeftButton.onClick.AddListener(LeftButtonOnClick);                            //给左键注册事件监听
        RightButton.onClick.AddListener(RightButtonOnClick);                          //给右键注册事件监听
        CloseButton.onClick.AddListener(CloseButtonOnClick);                          //给关闭按钮注册事件监听

        // Setting blocksRaycasts along with alpha keeps the hidden panel from catching clicks
        // while it is invisible.
        OpenManualButton.gameObject.GetComponent<CanvasGroup>().alpha = 1f;            //打开图鉴界面
        OpenManualButton.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;   //打开图鉴界面拦截线
        EnemyManualCardUI.GetComponent<CanvasGroup>().alpha = 0f;                        //关闭图鉴界面
        EnemyManualCardUI.GetComponent<CanvasGroup>().blocksRaycasts = false;            //关闭图鉴界面拦截线

        var TextAsset = Resources.Load<TextAsset>("GameData/ManualConfig/enemymanuals"); //手动添加新卡需要修改
        string cardsJson = TextAsset.ToString();
        // The file holds a bare JSON array, which JsonUtility cannot read at top level, so it is
        // wrapped in an object whose manualCards field matches ManualCardSerializableList.
        cardsJson = "{\"manualCards\" :" + cardsJson + "}";
        ManualCardSerializableList manualCardSerializableList = JsonUtility.FromJson<ManualCardSerializableList>(cardsJson);
        manualCardSerializables = manualCardSerializableList.manualCards;           //读取图鉴信息
        foreach (var card in manualCardSerializables)                              //击杀过该类怪物的图鉴解锁
        {
            // A card unlocks when the achievement for its type has more than zero steps; the
            // player's achievement list must contain that type.
            IsUnlockDic.Add(DataTable.GetModel<PlayerModel>().Achievements.Find(a => a.Type == KillAchievements[card.type - 1]).Steps > 0);
        }

        // Child i gets key i + 1, and key k reads its unlock flag and card data at index k - 1. So
        // child order must match the JSON order, and there must be no more children than cards.
        for (int i = 0; i < ManualCardsParent.childCount; i++)
        {
            ManualCardsGameobjectDic.Add(i + 1, ManualCardsParent.GetChild(i).gameObject);      //读取图鉴队列
        }
        foreach (var cardList in ManualCardsGameobjectDic)
        {
            if (IsUnlockDic[cardList.Key - 1])                                      //判断字典只有现在的解锁队列
            {
                cardList.Value.GetComponent<ManualCard>().SetContext(manualCardSerializables[cardList.Key - 1]);    //将对应图鉴传给实际图鉴
                cardList.Value.GetComponent<ManualCard>().IsUnlocking = true;       //图鉴显示
            }
            // UpdateUnlocking runs for every card, but only the unlocked ones rewrite their
            // children.
            cardList.Value.GetComponent<ManualCard>().UpdateUnlocking();
        }
    }

    private void LeftButtonOnClick()
    {
        // Each click shifts the card row 475 local units right; RightButtonOnClick shifts it the
        // same amount left, with no limit either way.
        ManualCardsParent.localPosition += new Vector3(475f, 0, 0);                //挪动图鉴队列
    }

    private void RightButtonOnClick()

    {
        ManualCardsParent.localPosition -= new Vector3(475f, 0, 0);                //挪动图鉴队列
    }

    private void CloseButtonOnClick()                                             //关闭图鉴界面
    {
        OpenManualButton.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        OpenManualButton.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        EnemyManualCardUI.GetComponent<CanvasGroup>().alpha = 0f;
        EnemyManualCardUI.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    private void OpenButtonOnClick()                                             //打开图鉴界面
    {
        OpenManualButton.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
        OpenManualButton.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        EnemyManualCardUI.GetComponent<CanvasGroup>().alpha = 1f;
        EnemyManualCardUI.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    void Start()
    {
        Init();
    }
}
