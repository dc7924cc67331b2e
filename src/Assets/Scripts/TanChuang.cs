/*
 * Runs two pop-up windows: one refills energy, and one grants gems through a timed free button and
 * three counter buttons. Init finds the child objects, hides the windows, wires the click handlers
 * and paints each counter button's progress. Every frame, Update recomputes the free button's
 * countdown and sprite, then checks whether the saved day has passed and, if so, resets the daily
 * counters. Counters, timestamps and totals live in the shared PlayerModel and are saved with
 * DataTable.SaveModel after changes. The actual energy or gem increase is deferred to a callback
 * handed to the FlyItems animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class TanChuang : MonoBehaviour
{
    public GameObject AddTili;
    public GameObject AddGem;

    private PlayerModel playerModel;
    /// <summary>
    /// Set by ShowFreeGem each frame: true when the free gem can be claimed now, false while the
    /// cooldown runs or after the daily cap is reached.
    /// </summary>
    public bool ShowFreeGemRemind = false;
    public Sprite ADSprite;
    public Sprite UninterableSprite;
    public Sprite InterableSpirte;

    private Button AddTiliCloseBtn;
    private Button AddGemCloseBtn;

    private Button AddTiliBtn;
    private Button AddGemFirstBtn;
    private Button AddGemSecondBtn;
    private Button AddGemThirdBtn;
    private Button AddGemFourthBtn;

    private Text SecondGemBtnText;
    private Text ThirdGemBtnText;
    private Text FourthGemBtnText;

    private Text RestTimes;
    /// <summary>
    /// Cooldown between free gem claims in seconds: 20*60 = 1200. It is compared against the
    /// seconds elapsed since the stored claim time.
    /// </summary>
    private int WaitFreeAddTime = 20*60;
    /// <summary>
    /// Daily cap on free claims. AGemFirstR counts every claim, including the first one that skips
    /// the cooldown.
    /// </summary>
    private int MaxTimes_AddGemFirst = 4;
    /// <summary>
    /// Presses each counter button needs. The reward fires only on the press that makes the counter
    /// equal this value: with 2, the first press goes 0 to 1 with no gem, and the second goes 1 to
    /// 2 and starts the gem flight.
    /// </summary>
    private int ADTimes_AddGemSecond = 2;
    private int ADTimes_AddGemThird = 3;
    private int ADTimes_AddGemFourth = 4;
    private void Init()
    {
        AddTili = transform.Find("AddTili").gameObject;
        AddGem = transform.Find("AddGem").gameObject;

        // playerModel must be set before CheckIfRefresh runs, so stale daily counters are cleared
        // before any label below is built from them.
        playerModel = DataTable.GetModel<PlayerModel>();
        CheckIfRefresh();

        // Start hidden: the backdrop image, both windows and the CantClick blocker stay off until
        // CallOut shows one window.
        GetComponent<Image>().enabled = false;
        AddTili.SetActive(false);
        AddGem.SetActive(false);
        transform.Find("CantClick").gameObject.SetActive(false);

        AddTiliCloseBtn = AddTili.transform.Find("CloseBtn").GetComponent<Button>();
        AddGemCloseBtn = AddGem.transform.Find("CloseBtn").GetComponent<Button>();

        AddTiliBtn = AddTili.transform.Find("AddBtn").GetComponent<Button>();
        AddGemFirstBtn = (AddGem.transform.Find("AddOne").transform.Find("AddBtn")).GetComponent<Button>();
        AddGemSecondBtn = (AddGem.transform.Find("AddThree").transform.Find("AddBtn")).GetComponent<Button>();
        AddGemThirdBtn = (AddGem.transform.Find("AddFive").transform.Find("AddBtn")).GetComponent<Button>();
        AddGemFourthBtn = (AddGem.transform.Find("AddEight").transform.Find("AddBtn")).GetComponent<Button>();

        RestTimes = AddGem.transform.Find("AddOne").transform.Find("RestText").GetComponent<Text>();
        SecondGemBtnText = AddGem.transform.Find("AddThree").transform.Find("RestText").GetComponent<Text>();
        ThirdGemBtnText = AddGem.transform.Find("AddFive").transform.Find("RestText").GetComponent<Text>();
        FourthGemBtnText = AddGem.transform.Find("AddEight").transform.Find("RestText").GetComponent<Text>();
        SetButton();
        // Paint the three counter buttons once at start. Buttons and texts must already be found
        // here, and afterwards each click handler repaints its own button.
        SecondGemBtnText.text = ShowProgressOfText(playerModel.AGemSecondR,ADTimes_AddGemSecond,AddGemSecondBtn);
        ThirdGemBtnText.text = ShowProgressOfText(playerModel.AGemThirdR,ADTimes_AddGemThird,AddGemThirdBtn);
        FourthGemBtnText.text = ShowProgressOfText(playerModel.AGemFourthR,ADTimes_AddGemFourth,AddGemFourthBtn);
    }


    /// <summary>
    /// Adds energy clamped to MaxEnergy. With MaxEnergy 10, current 8 plus 1 gives 9, while 9 plus
    /// 1 is not below 10, so the value is set to 10.
    /// </summary>
    private void AddEnergyFunc(int num)
    {
        if(playerModel.CurrentEnergy+num < playerModel.MaxEnergy)
        {
            playerModel.CurrentEnergy += num;
        }
        else
        {
            playerModel.CurrentEnergy = playerModel.MaxEnergy;
        }
        DataTable.SaveModel<PlayerModel>();
    }

    /// <summary>
    /// Seconds elapsed since the stored free-claim time. The result is negative if NowTime is
    /// earlier than that record.
    /// </summary>
    private float GetDateTimeGapBySecond(DateTime NowTime)
    {
        return (float)(NowTime - GetPlayerModelRecordTime(playerModel)).TotalSeconds;
    }
    /// <summary>
    /// Stored to whole seconds in six fields, so the sub-second part of datetime is dropped and
    /// later gaps are measured from the truncated time.
    /// </summary>
    private void SaveFreeAddGemRecordTime(DateTime datetime)
    {
        playerModel.AddGemRTimeYear = datetime.Year;
        playerModel.AddGemRTimeMonth = datetime.Month;
        playerModel.AddGemRTimeDay = datetime.Day;
        playerModel.AddGemRTimeHour = datetime.Hour;
        playerModel.AddGemRTimeMinute = datetime.Minute;
        playerModel.AddGemRTimeSecond = datetime.Second;
        DataTable.SaveModel<PlayerModel>();
    }

    /// <summary>
    /// Rebuilds the free-claim time from the six stored fields. The DateTime constructor throws if
    /// they do not form a valid date.
    /// </summary>
    private DateTime GetPlayerModelRecordTime(PlayerModel Model)
    {
        return new DateTime((int)Model.AddGemRTimeYear,(int)Model.AddGemRTimeMonth,(int)Model.AddGemRTimeDay
        ,(int)Model.AddGemRTimeHour,(int)Model.AddGemRTimeMinute,(int)Model.AddGemRTimeSecond);
    }

    /// <summary>
    /// Per-frame refresh of the free button. It first writes the remaining count, then overwrites
    /// it with a countdown while the cooldown runs. It picks the sprite that matches whether
    /// CanFreeAddGem would succeed.
    /// </summary>
    private void ShowFreeGem()
    {
        RestTimes = AddGem.transform.Find("AddOne").transform.Find("RestText").GetComponent<Text>();
        RestTimes.text = "今日剩余次数:" + (MaxTimes_AddGemFirst - playerModel.AGemFirstR);
        // The first free claim ignores the cooldown, so the button shows as available regardless
        // of elapsed time.
        if(playerModel.FirstFreeAddGem)
        {
            ShowFreeGemRemind = true;
            if(AddGemFirstBtn.GetComponent<Image>().sprite!=InterableSpirte)
            {
                AddGemFirstBtn.GetComponent<Image>().sprite = InterableSpirte;
            }
            return;
        }
        if(playerModel.AGemFirstR<MaxTimes_AddGemFirst)
        {   

            if(GetDateTimeGapBySecond(DateTime.Now)>= WaitFreeAddTime)
            {
                if(AddGemFirstBtn.GetComponent<Image>().sprite!=InterableSpirte)
                {
                    AddGemFirstBtn.GetComponent<Image>().sprite = InterableSpirte;
                }
                ShowFreeGemRemind = true;
            }
            else
            {
                // Remaining cooldown as MM:SS. After 1000 s elapsed, 1200 - 1000 = 200 gives
                // 200/60 = 3 and 200%60 = 20, shown as 03:20.
                string s1 = ( (int)(WaitFreeAddTime - GetDateTimeGapBySecond(DateTime.Now))/60 ).ToString("D2");
                string s2 = ( (int)(WaitFreeAddTime - GetDateTimeGapBySecond(DateTime.Now))%60).ToString("D2");
                string s =  s1 + ":" + s2;
                RestTimes.text = s;
                ShowFreeGemRemind = false;
                if(AddGemFirstBtn.GetComponent<Image>().sprite!=UninterableSprite)
                {
                    AddGemFirstBtn.GetComponent<Image>().sprite = UninterableSprite;
                }

            }


        }
        else
        {
            // Daily cap reached: the button is greyed out, and the remaining-count text written
            // above stays at 4 - AGemFirstR.
            if(AddGemFirstBtn.GetComponent<Image>().sprite!=UninterableSprite)
            {
                AddGemFirstBtn.GetComponent<Image>().sprite = UninterableSprite;
            }
            ShowFreeGemRemind = false;
        }
    }

    /// <summary>
    /// Builds the label for a counter button and sets its sprite. Below the target b, it shows
    /// progress a/b with ADSprite; at or above b, it shows the come-back-tomorrow text with
    /// UninterableSprite. The sprite is only assigned when it differs.
    /// </summary>
    private string ShowProgressOfText(int a,int b,Button button)
    {
        string s = null;
        if(a<b)
        {
           s = "当前进度" + a + "/" + b;
            if(button.GetComponent<Image>().sprite!=ADSprite)
            {
                button.GetComponent<Image>().sprite = ADSprite;
            }
        }
        else
        {
            s = "明日再领";
            if(button.GetComponent<Image>().sprite!=UninterableSprite)
            {
                button.GetComponent<Image>().sprite = UninterableSprite;
            }
            
        }
        return s;
    }

    /// <summary>
    /// Decides and records a free claim in one step. On success, the counter and claim time are
    /// saved before returning true, so the caller only plays the animation. On failure, a tip
    /// explains why and nothing is saved.
    /// </summary>
    private bool CanFreeAddGem()
    {
        if(playerModel.FirstFreeAddGem)//如果还没吃过第一顿免费饭
        {
            // The first claim still counts toward the daily cap, and it starts the cooldown
            // through the saved time.
            playerModel.FirstFreeAddGem = false;
            playerModel.AGemFirstR++;
            DataTable.SaveModel<PlayerModel>();
            SaveFreeAddGemRecordTime(DateTime.Now);
            return true;
        }
        else if(playerModel.AGemFirstR<MaxTimes_AddGemFirst)//如果不够最大次数
        {
            if( GetDateTimeGapBySecond(DateTime.Now) >= WaitFreeAddTime)//如果够时间间隔次数
            {
                playerModel.AGemFirstR++;
                SaveFreeAddGemRecordTime(DateTime.Now);
                return true;
            }
            else//如果没到间隔时间
            {
                // Same MM:SS countdown as in ShowFreeGem, shown as a tip instead of on the button.
                int rest = (int)(WaitFreeAddTime - GetDateTimeGapBySecond(DateTime.Now));
                int m = rest/60;
                int s = rest%60;
                string s1 = m.ToString("D2");
                string s2 = s.ToString("D2");
                string s3 = s1 + ":" +s2;
                TipsCall.CallOutTips("还需要" + s3 + "才能领取哦，待会儿再来吧");
                return false;
            }
        }
        else//免费的次数用完了
        {
            TipsCall.CallOutTips("今天的免费宝石领完啦，明天再来白嫖吧\\(>w<)/");
            return false;
        }
    }
    /// <summary>
    /// True only when the counter equals the target exactly, so a counter past the target gives no
    /// reward.
    /// </summary>
    private bool CanAddGemByAD(int currentTimes,int ADTimes)
    {
        if(currentTimes == ADTimes)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Keeps the counters only when the current year, month and day are each no greater than the
    /// recorded values. Otherwise it clears the gem counters, stores the new date and saves. Called
    /// from Init and every frame.
    /// </summary>
    private void CheckIfRefresh()
    {
        bool b = true;
        if(DateTime.Now.Year<= playerModel.DateRecordY)
        {
            if(DateTime.Now.Month<= playerModel.DateRecordMon)
            {
                if(DateTime.Now.Day<= playerModel.DateRecordD)
                {
                    b=false;
                }
            }
        }
        if(b == true)
        {
            playerModel.ClearAddGemRecord();
            playerModel.RefreshDateRecord();
            DataTable.SaveModel<PlayerModel>();
        }
    }
    /// <summary>
    /// Adds gems and saves, then finds QHStats under the grandparent's Panel/Qianghua and redraws
    /// its item for the current type after the change.
    /// </summary>
    private void AddGemFunc(int num)
    {
        playerModel.GemNum += num;
        DataTable.SaveModel<PlayerModel>();
        var a = transform.parent.parent.Find("Panel").transform.Find("Qianghua").GetComponent<QHStats>();
        a.SetItem(a.GetQHType());
    }
    private void SetButton()
    {
        // The handlers capture playerModel and the button fields, so SetButton must run after Init
        // has found them. It is called once; each further call would add duplicate listeners.
        AddTiliCloseBtn.onClick.AddListener(delegate {CloseWindow(AddTili);});
        AddGemCloseBtn.onClick.AddListener(delegate {CloseWindow(AddGem);});
        AddTiliBtn.onClick.AddListener(delegate
        { 
            // The energy check happens at click time, but energy is only added in the flight
            // callback. The clamp in AddEnergyFunc covers energy that fills up before the callback
            // runs.
            if(playerModel.CurrentEnergy < playerModel.MaxEnergy)
            {
                GameObject Go = Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                   Go.GetComponent<FlyItems>().StartFlyItems(
                   Resources.Load<GameObject>("Prefabs/FlyEnergy"),
                   AddTiliBtn.transform.position,
                   transform.parent.Find("Background").transform.Find("Tili").transform.Find("Image").transform.position,
                   1,
                   null,
                   delegate {AddEnergyFunc(1);},
                   0.2f,
                   false,
                   false
                   );
            }
            else
            {
                TipsCall.CallOutTips("体力很充足，不能再加啦");
            }
        });
        AddGemFirstBtn.onClick.AddListener(delegate
        {
            // CanFreeAddGem has already saved the claim, so only the flying gem and its AddGemFunc
            // callback remain.
            if(CanFreeAddGem())
            {
                GameObject Go = Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                   Go.GetComponent<FlyItems>().StartFlyItems(
                   Resources.Load<GameObject>("Prefabs/FlyGem"),
                   AddGemFirstBtn.transform.position,
                   transform.parent.Find("Background").transform.Find("Gem").transform.Find("Image").transform.position,
                   1,
                   null,
                   delegate {AddGemFunc(1);},
                   0.2f,
                   false,
                   false
                   );
            }
        });
        AddGemSecondBtn.onClick.AddListener(delegate 
        {
            // Every press below the target increments and saves the counter. Only the press that
            // reaches the target launches the gems, and the label is repainted after either
            // branch.
            if(playerModel.AGemSecondR<ADTimes_AddGemSecond)
            {
                playerModel.AGemSecondR ++;
                DataTable.SaveModel<PlayerModel>();
                if(CanAddGemByAD(playerModel.AGemSecondR,ADTimes_AddGemSecond))
                {
                    GameObject Go = Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                   Go.GetComponent<FlyItems>().StartFlyItems(
                   Resources.Load<GameObject>("Prefabs/FlyGem"),
                   AddGemSecondBtn.transform.position,
                   transform.parent.Find("Background").transform.Find("Gem").transform.Find("Image").transform.position,
                   3,
                   null,
                   delegate {AddGemFunc(1);},
                   0.2f,
                   true,
                   true
                   );
                }
            }
            else
            {
                TipsCall.CallOutTips("明天再来哦");
            }
            SecondGemBtnText.text = ShowProgressOfText(playerModel.AGemSecondR,ADTimes_AddGemSecond,AddGemSecondBtn);
        });
        // Same flow as the second button, with its own counter, target and label.
        AddGemThirdBtn.onClick.AddListener(delegate 
        {
            if(playerModel.AGemThirdR<ADTimes_AddGemThird)
            {
                playerModel.AGemThirdR ++;
                DataTable.SaveModel<PlayerModel>();
                if(CanAddGemByAD(playerModel.AGemThirdR,ADTimes_AddGemThird))
                {
                    GameObject Go = Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                   Go.GetComponent<FlyItems>().StartFlyItems(
                   Resources.Load<GameObject>("Prefabs/FlyGem"),
                   AddGemThirdBtn.transform.position,
                   transform.parent.Find("Background").transform.Find("Gem").transform.Find("Image").transform.position,
                   5,
                   null,
                   delegate {AddGemFunc(1);},
                   0.2f,
                   true,
                   true
                   );
                }
            }
            else
            {
                TipsCall.CallOutTips("明天再来哦");
            }
            ThirdGemBtnText.text = ShowProgressOfText(playerModel.AGemThirdR,ADTimes_AddGemThird,AddGemThirdBtn);
        });
        // Same flow again for the fourth button's counter, target and label.
        AddGemFourthBtn.onClick.AddListener(delegate 
        {
            if(playerModel.AGemFourthR<ADTimes_AddGemFourth)
            {
                playerModel.AGemFourthR ++;
                DataTable.SaveModel<PlayerModel>();
                if(CanAddGemByAD(playerModel.AGemFourthR,ADTimes_AddGemFourth))
                {
                    GameObject Go = Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                   Go.GetComponent<FlyItems>().StartFlyItems(
                   Resources.Load<GameObject>("Prefabs/FlyGem"),
                   AddGemFourthBtn.transform.position,
                   transform.parent.Find("Background").transform.Find("Gem").transform.Find("Image").transform.position,
                   8,
                   null,
                   delegate {AddGemFunc(1);},
                   0.2f,
                   true,
                   true
                   );
                }
            }
            else
            {
                TipsCall.CallOutTips("明天再来哦");
            }
            FourthGemBtnText.text = ShowProgressOfText(playerModel.AGemFourthR,ADTimes_AddGemFourth,AddGemFourthBtn);
        });
    }

    /// <summary>
    /// Shows a window: turns on the backdrop image, activates the window, plays its open animation
    /// and enables the CantClick blocker.
    /// </summary>
    public void CallOut(GameObject _gameobject)
    {
        GetComponent<Image>().enabled = true;
        _gameobject.SetActive(true);
        _gameobject.GetComponent<Animator>().Play("WindowOpen");
        transform.Find("CantClick").gameObject.SetActive(true);
    }
    /// <summary>
    /// Plays the close animation and turns off the CantClick blocker, then asks QHStats to reload
    /// its stats for its current QHType. The backdrop image is not turned off here.
    /// </summary>
    public void CloseWindow(GameObject _gameobject)
    {
        _gameobject.GetComponent<Animator>().Play("WindowClose");
        transform.Find("CantClick").gameObject.SetActive(false);
        var a = transform.parent.parent.Find("Panel").transform.Find("Qianghua").GetComponent<QHStats>();
        a.GetStats(a.QHType);
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// ShowFreeGem runs before CheckIfRefresh. On the frame a day change is detected, the free
    /// button is drawn from the old counters until the next frame.
    /// </summary>
    void Update()
    {
        ShowFreeGem();
        CheckIfRefresh();
    }



}
