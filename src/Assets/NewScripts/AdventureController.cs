/*
 * Runs the adventure popup. It draws a weighted random entry from a JSON config and shows it on a
 * panel with one or two buttons. A button can open a second panel, apply an effect to the player,
 * or close the popup. Start loads the config and caches the panel parts. AdventureStart draws an
 * entry, removes it from the pool and hands it to SetPanel, which fills the text and wires each
 * button through SetButton. A click either calls SetPanel again with a second panel, or closes the
 * popup and sends an analytics event; then CallAdventureFuncitons runs the button's function.
 * Opening sets Time.timeScale to 0 and closing sets it to 1, so every panel animation runs on
 * unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using TapTap.Common;
using UnityEngine;
using UnityEngine.UI;


public class AdventureController : MonoBehaviour
{
    //奇遇
    //当玩家走到奇遇地点  调用此脚本  随机一个奇遇
    //调整界面文字  选项按钮图片  等
    //根据按钮选择调用方法函数

    #region 列表内容
    public class AdventureList
    {
        /// <summary>
        /// JsonUtility fills this list by field name, so it must match the "AdventureProperties"
        /// key that AdventureListInit wraps around the config text.
        /// </summary>
        public List<BaseAdventure.Properties> AdventureProperties;
    }
    #endregion

    #region  自定义Unity比较好看的json脚本
    //没办法  Unity的脚本仅支持自己写的自定义的存储  不然就是显示为空什么都没有
    //字典类型的转化像我这样存储的json文件  是不显示的 没办法  所以我又
    //在Unity自己自定义了一个格式  然后用Unity的专属接口FromJson转化为我自己的自定义格式

    //没办法，不适应一定的输入格式  是可以报错的，但是读取出来是没有的，FromJson函数可以帮助UnityScript进行基本的反序列化转换
    #endregion

    private static readonly string AdventureJsonPath = "GameData/Adventure";
    /// <summary>
    /// The panel and button fields are overwritten in Init by child lookups, so any values set in
    /// the inspector are replaced at Start.
    /// </summary>
    public GameObject Panel;
    public GameObject AdventureText;

    public GameObject LeftButton;
    public GameObject RightButton;
    public GameObject MidButton;

    public GameObject Player;
    private PlayerStats playerStats;
    /// <summary>
    /// This is the pool still available to draw; AdventureStart removes each entry it shows.
    /// </summary>
    AdventureList adventureList;
    /// <summary>
    /// Holds the sum of the weights still in the pool. AdventureStart subtracts each drawn entry's
    /// weight to keep it in step with the list.
    /// </summary>
    int TotalWeight = 0;
    //将Json加载到脚本上
    private void AdventureListInit()
    {
        // Expects a top-level JSON array in a TextAsset at
        // Resources/GameData/Adventure/adventureconfig.
        string Jsonstr = Resources.Load<TextAsset>(AdventureJsonPath + "/adventureconfig").ToString();
        // JsonUtility cannot parse a top-level array, so the array is wrapped as the value of an
        // object whose key matches the AdventureList field.
        Jsonstr = "{\"AdventureProperties\" :" + Jsonstr + "}";

        adventureList = UnityEngine.JsonUtility.FromJson<AdventureList>(Jsonstr);
        foreach (BaseAdventure.Properties adventure in adventureList.AdventureProperties)
        {
            // The weights are added to TotalWeight without resetting it. A reload happens only
            // once the pool is empty, and by then every removal has subtracted its weight, which
            // brings the total back to 0.
            TotalWeight += adventure.Weight;
        }
    }

    //初始化面版
    private void Init()
    {
        AdventureListInit();
        // The popup starts invisible and lets clicks pass through until PanelAppearAnimation shows
        // it.
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        Panel = this.transform.Find("Panel").gameObject;
        AdventureText = Panel.transform.Find("Text").gameObject;
        LeftButton = Panel.transform.Find("LeftButton").gameObject;
        RightButton = Panel.transform.Find("RightButton").gameObject;
        MidButton = Panel.transform.Find("MidButton").gameObject;
        // Needs an object tagged Player to exist when Start runs; its PlayerStats is read and
        // changed by every button effect.
        Player = GameObject.FindGameObjectWithTag("Player");
        playerStats = Player.GetComponent<PlayerStats>();
    }

    //调用奇遇面板
    public void AdventureStart()
    {
        // Once every entry has been drawn, the config is loaded again so the pool refills.
        if (adventureList.AdventureProperties.Count <= 0)
        {
            AdventureListInit();
        }
        // The integer Random.Range excludes its maximum, so the roll is 0 to TotalWeight-1.
        int randomNumber = UnityEngine.Random.Range(0, TotalWeight);
        int sum = 0;
        int AdventureID = -1;
        Debug.Log("random" + randomNumber);
        // This walks the running sum and picks the first entry whose sum exceeds the roll. For
        // example, with weights 5, 3, 2 and a roll of 6, the sums are 5 then 8, so index 1 is
        // chosen.
        for (int i = 0; i < adventureList.AdventureProperties.Count; i++)
        {
            sum += adventureList.AdventureProperties[i].Weight;
            if (randomNumber < sum)
            {
                AdventureID = i;
                break;
            }
        }
        Debug.Log("result" + AdventureID);
        // The entry's own AdventureId is passed with it; that id is later sent to analytics when
        // the popup closes.
        SetPanel(adventureList.AdventureProperties[AdventureID].AdventureId, adventureList.AdventureProperties[AdventureID]);
        if (AdventureID >= 0)
        {
            // Removing the shown entry means each entry is drawn at most once per load of the
            // config.
            BaseAdventure.Properties temp = adventureList.AdventureProperties[AdventureID];
            TotalWeight -= temp.Weight;
            adventureList.AdventureProperties.RemoveAt(AdventureID);
        }

    }


    //根据ID调用面板  根据主面板如果需要的话调用二级面板
    //先调用的Panel函数接受的参数是全新的配置   二级面板调用时传入的参数仍然是原来的 然后面板名字中也应该带有原来的数据
    private void SetPanel(int Adventureid, BaseAdventure.Properties MainPanel = null, BaseAdventure.SecondPanel secondPanel = null)
    {
        // MainPanel takes precedence when both are given; if neither is given, the call returns
        // without changing anything.
        string Text;
        BaseAdventure.AdventureButton[] Buttons;
        BaseAdventure.SecondPanel[] SecondPanel;
        bool isMainPanel = false;
        if (MainPanel != null)
        {
            Text = MainPanel.MainPanelText;
            Buttons = MainPanel.Buttons;
            SecondPanel = MainPanel.SecondPanel;
            isMainPanel = true;
        }
        else if (secondPanel != null)
        {
            Text = secondPanel.PanelText;
            Buttons = secondPanel.Buttons;
            int Functions = secondPanel.Functions;
            SecondPanel = null;
            isMainPanel = false;
        }
        else return;

        // A second panel gets a shrink-then-pop transition on the already open popup, while a main
        // panel pops in at the end of this method after its content is set.
        if (!isMainPanel)
            StartCoroutine(PanelReflashAnimation(Panel));

        AdventureText.GetComponent<Text>().text = Text;

        //设置左右按钮
        if (Buttons.Length == 2)
        {
            // Two-button layout: left and right are shown and clickable, and the middle is hidden.
            // CanvasGroup alpha controls visibility and blocksRaycasts controls clicks.
            LeftButton.GetComponent<CanvasGroup>().alpha = 1;
            LeftButton.GetComponent<CanvasGroup>().blocksRaycasts = true;

            RightButton.GetComponent<CanvasGroup>().alpha = 1;
            RightButton.GetComponent<CanvasGroup>().blocksRaycasts = true;

            MidButton.GetComponent<CanvasGroup>().alpha = 0;
            MidButton.GetComponent<CanvasGroup>().blocksRaycasts = false;


            if (isMainPanel)
            {
                // The left button always opens SecondPanel[0], so a main entry needs at least one
                // second panel. The right button opens SecondPanel[1] when there are two;
                // otherwise it closes the popup and is reported as ignored.
                SetButton(Buttons[0], LeftButton, Adventureid, SecondPanel[0]);
                if (SecondPanel.Length == 2)
                    SetButton(Buttons[1], RightButton, MainPanel.AdventureId, SecondPanel[1]);
                else
                    SetButton(Buttons[1], RightButton, MainPanel.AdventureId, null, true);
            }
            else //如果是二级面板  那么会默认为忽视 点击都是会
            {
                // On a second panel no further panel is passed, so every click closes the popup.
                // Adventureid is still the id of the main entry.
                SetButton(Buttons[0], LeftButton, Adventureid);
                SetButton(Buttons[1], RightButton, Adventureid);
            }


        }
        //设置中间按钮
        else if (Buttons.Length == 1)
        {
            // One-button layout shows only the middle button. Any other button count leaves the
            // layout from the previous panel as it was.
            LeftButton.GetComponent<CanvasGroup>().alpha = 0;
            LeftButton.GetComponent<CanvasGroup>().blocksRaycasts = false;

            RightButton.GetComponent<CanvasGroup>().alpha = 0;
            RightButton.GetComponent<CanvasGroup>().blocksRaycasts = false;

            MidButton.GetComponent<CanvasGroup>().alpha = 1;
            MidButton.GetComponent<CanvasGroup>().blocksRaycasts = true;
            if (isMainPanel)
            {
                SetButton(Buttons[0], MidButton, Adventureid, SecondPanel[0]);
            }
            else
            {
                SetButton(Buttons[0], MidButton, Adventureid);
            }

        }

        if (isMainPanel)
            StartCoroutine(PanelAppearAnimation(Panel));
    }


    //设置了按钮的背景图片还有  有关面板切换现在的情况与调用结束退出面板
    private void SetButton(BaseAdventure.AdventureButton adventureButton, GameObject Btn, int AdventrueID, BaseAdventure.SecondPanel secondPanel = null, bool isIgnoreBtn = false)
    {
        // The sprite is loaded by the config's ButtonSprite name under
        // Resources/Sprites/UISprites/Adventure.
        Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UISprites/Adventure/" + adventureButton.ButtonSprite);
        // The same three buttons are reused for every panel, so old listeners are cleared first;
        // otherwise earlier panels' handlers would also fire on click.
        Btn.GetComponent<Button>().onClick.RemoveAllListeners();
        Btn.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (secondPanel != null)
            {
                SetPanel(AdventrueID, null, secondPanel);
            }
            else
            {
                // Closing restores Time.timeScale in PanelDisAppearAnimation. The event is sent
                // only when a TA instance exists, with GemNum+1 as the level and the config id
                // plus one.
                StartCoroutine(PanelDisAppearAnimation(Panel));
                if (TA.Instance)
                    TA.Instance.Track_ADVENTURE(playerStats.GemNum + 1, playerStats.DiamondNum, playerStats.HP, AdventrueID + 1, isIgnoreBtn);
            }

            // The effect runs after either branch, so one click can both switch to a second panel
            // and apply an effect. A Functions value of 0 or less means no effect.
            if (adventureButton.Functions > 0)
            {
                CallAdventureFuncitons(adventureButton.Functions, adventureButton.FunctionParams, Btn);
            }
        });
    }

    /// <summary>
    /// Pop-in with overshoot. The scale starts at 0.1 and grows at 1.1/0.3 ≈ 3.67 per second,
    /// reaching 1.1 after about 0.27 s. It then shrinks for the rest of the 0.3 s and snaps to 1.
    /// </summary>
    private IEnumerator PanelAppearAnimation(GameObject child)
    {

        float AnimationDuration = 0.3f;
        float Timer = 0;

        float scaleValue = 1.1f;
        bool flag = false;
        float speed = scaleValue / AnimationDuration;


        child.transform.localScale = Vector3.one * 0.1f;//开始变大的动画
        // Pausing the game here is why the loops below use Time.unscaledDeltaTime; scaled delta
        // would be 0 and the panel would not move.
        Time.timeScale = 0;//进入时停

        // The popup becomes visible only after its scale is set to 0.1, so it never shows a frame
        // at full size.
        this.GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        //面板晃动效果
        //这个效果要晃动两下
        Timer = 0;
        while (Timer <= AnimationDuration)
        {
            // The flag is never cleared, so once the scale reaches 1.1 it only shrinks until the
            // time runs out.
            if (child.transform.localScale.x >= 1.1f)
            {
                flag = true;
            }

            if (flag)
                child.transform.localScale -= Vector3.one * speed * Time.unscaledDeltaTime;
            else
                child.transform.localScale += Vector3.one * speed * Time.unscaledDeltaTime;

            // Waits one frame; the timer is advanced after the frame, so the loop runs about 0.3 s
            // of real time.
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }
        // 确保在动画结束时设置为初始值
        child.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Shrinks the panel from 1 at 0.7/0.3 ≈ 2.33 per second, reaching about 0.3 after 0.3 s, then
    /// hides it.
    /// </summary>
    private IEnumerator PanelDisAppearAnimation(GameObject child)
    {

        float AnimationDuration = 0.3f;
        float Timer = 0;
        float scaleValue = 0.7f;
        float speed = scaleValue / AnimationDuration;


        //这个效果要逐步变小缩小
        child.transform.localScale = Vector3.one; //标准为1
        // Resumes the game before the shrink, so gameplay continues while the popup closes.
        Time.timeScale = 1;

        Timer = 0;
        // Stops either when 0.3 s have passed or when the scale drops below 0.3, whichever comes
        // first.
        while (Timer <= AnimationDuration && child.transform.localScale.x >= 0.3f)
        {
            child.transform.localScale -= Vector3.one * speed * Time.unscaledDeltaTime;
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }
        this.GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        // Resetting the scale after hiding leaves the panel at normal size for the next open.
        child.transform.localScale = Vector3.one;
    }

    //面板中按钮切换效果 打开从小到大变大谈出效果
    private IEnumerator PanelReflashAnimation(GameObject child)
    {
        // Shrinks the panel as the closing animation does, then pops it back in as the opening one
        // does. It does not touch Time.timeScale, so the game stays paused while the popup moves
        // to a second panel.
        float AnimationDuration = 0.3f;
        float Timer = 0;
        float scaleValue = 0.7f;
        float speed = scaleValue / AnimationDuration;


        //这个效果要逐步变小缩小
        child.transform.localScale = Vector3.one; //标准为1

        Timer = 0;
        while (Timer <= AnimationDuration && child.transform.localScale.x >= 0.3f)
        {
            child.transform.localScale -= Vector3.one * speed * Time.unscaledDeltaTime;
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }

        //面板弹出效果
        Timer = 0;
        float scaleValue2 = 1.1f;
        bool flag = false;
        float speed2 = scaleValue2 / AnimationDuration;
        child.transform.localScale = Vector3.one * 0.1f;//开始变大的动画

        Timer = 0;
        while (Timer <= AnimationDuration)
        {
            if (child.transform.localScale.x >= 1.1f)
            {
                flag = true;
            }

            if (flag)
                child.transform.localScale -= Vector3.one * speed2 * Time.unscaledDeltaTime;
            else
                child.transform.localScale += Vector3.one * speed2 * Time.unscaledDeltaTime;

            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }
        // 确保在动画结束时设置为初始值
        child.transform.localScale = Vector3.one;
    }


    private void Start()
    {
        // The config and cached objects are ready only after this runs, so AdventureStart cannot
        // work before Start.
        Init();
    }

    //接受参数 进行处理
    private void CallAdventureFuncitons(int FuncitonId, float[] Params, GameObject button)
    {
        // Holds the amount for the diamond and gem cases. With two params it is a random value
        // inclusive of both ends, with one param it is that value, and with none it is 0.
        int value;
        switch (FuncitonId)
        {
            case 1://恢复满血HP
                playerStats.Heal(int.MaxValue);
                break;
            case 2://减少HP
                // Damage is skipped when HP is already 0 or less. Otherwise Params[0] must exist
                // and is the amount passed to Hurt.
                if (playerStats.HP <= 0)
                    return;
                playerStats.Hurt(Params[0]);
                break;
            case 3://技能选择
                // Sets the player's _FirstSkill flag, then asks the object tagged SkillController
                // for a random choice of skills.
                playerStats._FirstSkill = true;
                GameObject.FindGameObjectWithTag("SkillController").GetComponent<SkillController>().RandomThreeSkill();
                break;
            case 4://钻石
                {
                    //按照参数来随机
                    if (Params.Length == 2)
                    {
                        // The +1 makes the upper param inclusive, so [3, 5] yields 3, 4 or 5.
                        // Float params are truncated by the cast, so 2.9 becomes 2.
                        value = UnityEngine.Random.Range((int)Params[0], (int)Params[1] + 1);
                    }
                    else if (Params.Length == 1)
                    {
                        value = (int)Params[0];
                    }
                    else
                    {
                        value = 0;
                    }
                    // Diamonds are never added here directly; DiamondNum changes only through the
                    // callback given to StartFlyItems.
                    GameObject tmpFlyItem = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                    tmpFlyItem.GetComponent<FlyItems>().StartFlyItems(Resources.Load<GameObject>("Prefabs/FlyDia"),
                       button.transform.position + Camera.main.transform.position,
                       (GameObject.FindGameObjectWithTag("StatsUI")).transform.Find("UIControl").Find("Diamond").transform.position + Camera.main.transform.position,
                       value, null, () => { playerStats.DiamondNum++; }, 0.3f, true, true);
                }

                break;
            case 6://减少钻石
                {
                    //按照参数来随机
                    if (Params.Length == 2)
                    {
                        value = UnityEngine.Random.Range((int)Params[0], (int)Params[1] + 1);
                    }
                    else if (Params.Length == 1)
                    {
                        value = (int)Params[0];
                    }
                    else
                    {
                        value = 0;
                    }
                    // The loss is clamped so DiamondNum never goes below 0. For example, losing 5
                    // from 3 leaves 0.
                    if (playerStats.DiamondNum >= value)
                        playerStats.DiamondNum -= value;
                    else
                        playerStats.DiamondNum = 0;
                }
                break;
            case 7://宝石
                {
                    //按照参数来随机
                    if (Params.Length == 2)
                    {
                        value = UnityEngine.Random.Range((int)Params[0], (int)Params[1] + 1);
                    }
                    else if (Params.Length == 1)
                    {
                        value = (int)Params[0];
                    }
                    else
                    {
                        value = 0;
                    }
                    // Gems are added at once, and the fly effect that follows is given no
                    // callback.
                    playerStats.GemNum += value;
                    GameObject tmpFlyItem = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                    tmpFlyItem.GetComponent<FlyItems>().StartFlyItems(Resources.Load<GameObject>("Prefabs/FlyGem"),
                       button.transform.position,
                       (GameObject.FindGameObjectWithTag("StatsUI")).transform.Find("UIControl").Find("Gem").transform.position + Camera.main.transform.position,
                       value, null, null, 0.3f, true, true);
                }
                break;
            // Id 5 does nothing, and unknown ids only write a log line.
            case 5:
                break;
            default:
                Debug.Log("Call Function " + FuncitonId);
                break;
        }
    }
    void Update()
    {
        // Pressing 9 opens an adventure directly, without touching an AdventureTrigger.
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            AdventureStart();
        }
    }
}
