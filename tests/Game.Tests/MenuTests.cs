/*
 * Covers the menu scene: loading, energy, the gem window, map choice, resuming or settling an
 * unfinished run, gear upgrades, tabs, the first-time guide, sound and tips. Most tests first edit
 * the save through Saved, which writes it and restarts, and then call EnterMenu. Timestamps are
 * written field by field from a DateTime, so a test sets how long ago something happened rather
 * than waiting for it. Reloaded reads the PlayerModel back from storage, so assertions can check
 * what was saved and not only what the screen shows. ThinkingAnalyticsAPI.Tracked is cleared first
 * in any test that counts tracked events.
 */
using System;
using System.Linq;
using ThinkingAnalytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// 职责 2、4–10、26、28：加载、体力、宝石弹窗、选图开始、未完成的一局、强化、页签、新手引导、音效与音乐、提示与弹窗
public class MenuTests : World
{
    const string Tip = "TipsPlane/Tips/Text", Tili = "Canvas/StatsText/TiliText", Gems = "Canvas/StatsText/GemNumText";
    const string GemRows = "Canvas/StatsText/TanChuang/AddGem/", Qh = "Canvas/Panel/Qianghua/";

    static PlayerModel Player => DataTable.GetModel<PlayerModel>();
    static string Scene => SceneManager.GetActiveScene().name;
    static bool Active(string path) => GameObject.Find(path) != null;

    /// <summary>改好存档再重开游戏（存档的时间由测试设定，不等真实时钟）。</summary>
    void Saved(Action<PlayerModel> change)
    {
        // Init gives a model to edit; SaveAllModel and PlayerPrefs.Save both run before Restart,
        // so the restarted game starts from the edited save.
        DataTable.Init();
        change(Player);
        DataTable.SaveAllModel();
        PlayerPrefs.Save();
        Restart();
    }

    /// <summary>
    /// Splits t into the six EnergyRecordTime fields, the moment energy recovery is counted from.
    /// </summary>
    static void EnergyTime(PlayerModel p, DateTime t) =>
        (p.EnergyRecordTimeYear, p.EnergyRecordTimeMonth, p.EnergyRecordTimeDay, p.EnergyRecordTimeHour, p.EnergyRecordTimeMinute, p.EnergyRecordTimeSecond) = (t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);

    /// <summary>
    /// Splits t into the six AddGemRTime fields, the time of the last free gem claim.
    /// </summary>
    static void FreeGemTime(PlayerModel p, DateTime t) =>
        (p.AddGemRTimeYear, p.AddGemRTimeMonth, p.AddGemRTimeDay, p.AddGemRTimeHour, p.AddGemRTimeMinute, p.AddGemRTimeSecond) = (t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);

    static PlayerModel Reloaded()
    {
        // Reads the stored copy through DataStorage, apart from the DataTable model the game
        // changes in memory.
        DataStorage.LoadModel<PlayerModel>(out var saved);
        return saved;
    }

    [Fact]
    public void LoadingBarFillsForASecondThenTheMenuOpens()
    {
        Load("EntranceScene");
        Do("wait 0.1");
        Do("tap AnonymouslyBtn");
        Do("wait 0.5");
        Assert.Equal("LoadingScene", Scene);
        // Half a second into the one-second bar, the fill must lie between 0.3 and 0.7.
        Assert.InRange(Find("Canvas/Panel/FilledBarBG/FilledBar").GetComponent<Image>().fillAmount, 0.3f, 0.7f);
        Do("wait 1");
        Assert.Equal("StartScene", Scene);
    }

    [Fact]
    public void EnergyPaysForARunAndTheWindowAddsOneUpToMax()
    {
        EnterMenu();
        Do("tap Canvas/StatsText/Background/Tili/Add");
        // At full energy of 3/3 the add button refuses another point.
        Assert.Equal("体力很充足，不能再加啦", Text(Tip));
        Do("tap conglinBtn");
        Do("tap startBtn");
        Assert.Equal("2/3", Text(Tili));
        // Spending a point starts recovery, and the saved flag shows it.
        Assert.True(Reloaded().EnergyRecovering);
        Do("wait 4");
        Assert.Equal("LandScene", Scene);

        HomeFromPause();
        Assert.Equal("2/3", Text(Tili));
        Do("tap Canvas/StatsText/Background/Tili/Add");
        Do("tap Canvas/StatsText/TanChuang/AddTili/AddBtn");
        Do("wait 1");
        Assert.Equal("3/3", Text(Tili));
        // The add window gives exactly one point, 2 to 3, and saves it; a second tap is refused at
        // max.
        Assert.Equal(3, Reloaded().CurrentEnergy);
        Do("tap Canvas/StatsText/TanChuang/AddTili/AddBtn");
        Assert.Equal("体力很充足，不能再加啦", Text(Tip));
    }

    [Fact]
    public void EnergyComesBackEveryTenMinutesUpToMaxAndNoneLeftStopsTheStart()
    {
        // 剩 0 点：显示倒计时，开始不了
        Saved(p => { p.CurrentEnergy = 0; p.EnergyRecovering = true; EnergyTime(p, DateTime.Now.AddSeconds(-90)); });
        EnterMenu();
        Assert.Equal("0/3", Text(Tili));
        // Recorded 90 seconds ago with a 600 second cycle leaves 510 seconds, 8:30, so the
        // countdown starts with "08 : ".
        Assert.StartsWith("08 : ", Text(Tili + "/CDText"));
        Do("tap conglinBtn");
        Do("tap startBtn");
        // With 0 energy the start is refused and the menu stays.
        Assert.Equal("没体力啦", Text(Tip));
        Do("wait 1");
        Assert.Equal("StartScene", Scene);

        // 在主界面等满 600 秒：回 1 点，记录时间前移 600 秒
        EnergyTime(Player, DateTime.Now.AddSeconds(-601));
        // Moving the in-memory record 601 seconds back while the menu is open completes one cycle
        // on the next tick.
        Do("wait 0.1");
        Assert.Equal("1/3", Text(Tili));
        Assert.Equal(1, Reloaded().CurrentEnergy);

        // 离开 1300 秒后再进：回 2 点
        Saved(p => { p.CurrentEnergy = 0; EnergyTime(p, DateTime.Now.AddSeconds(-1300)); });
        EnterMenu();
        // 1300 seconds is two full 600 second cycles plus 100, so 0 energy becomes 2.
        Assert.Equal("2/3", Text(Tili));

        // 离开两小时：只回到上限，不再恢复
        Saved(p => { p.CurrentEnergy = 1; EnergyTime(p, DateTime.Now.AddHours(-2)); });
        EnterMenu();
        Assert.Equal("3/3", Text(Tili));
        // Two hours is 12 cycles, capped at 3, and recovery turns off at max.
        Assert.False(Player.EnergyRecovering);

        // 记录在上月最后一晚，到次日早上过去的是 8 小时
        EnergyTime(Player, new DateTime(2026, 1, 31, 23, 0, 0));
        // The non-public gap method is called through reflection to test a month boundary: from
        // 23:00 on the last day of a month to 07:00 the next morning is 8 × 3600 = 28800 seconds.
        var gap = typeof(StartSceneUI).GetMethod("GetDateTimeGapBySecond", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.Equal(8 * 3600f, gap.Invoke(Find("Canvas").GetComponent<StartSceneUI>(), new object[] { new DateTime(2026, 2, 1, 7, 0, 0) }));
    }

    [Fact]
    public void GemWindowGivesTheFreeGemAndAdRowsWhenTheirProgressIsFull()
    {
        EnterMenu();
        Do("tap Canvas/StatsText/Background/Gem/Add");
        Do("tap " + GemRows + "AddOne/AddBtn");
        Do("wait 1");
        Assert.Equal("1", Text(Gems));
        Do("tap " + GemRows + "AddOne/AddBtn");
        // The free gem has a 20 minute cooldown; the pattern allows for the seconds that pass
        // between the claim and this tap.
        Assert.Matches("^还需要(20:00|19:5\\d)才能领取哦，待会儿再来吧$", Text(Tip));

        Do("tap " + GemRows + "AddThree/AddBtn");
        // The first ad view only moves progress to 1/2 and gives no gems; the second completes it
        // and gives 3, so 1 + 3 = 4.
        Assert.Equal("当前进度1/2", Text(GemRows + "AddThree/RestText"));
        Do("wait 1");
        Assert.Equal("1", Text(Gems));
        Do("tap " + GemRows + "AddThree/AddBtn");
        Do("wait 1");
        Assert.Equal("4", Text(Gems));
        Assert.Equal("明日再领", Text(GemRows + "AddThree/RestText"));
        Do("tap " + GemRows + "AddThree/AddBtn");
        Assert.Equal("明天再来哦", Text(Tip));
        Assert.Equal(4, Reloaded().GemNum);
    }

    [Fact]
    public void FreeGemEveryTwentyMinutesFourADayAndANewDayResetsTheCounts()
    {
        // Three of four free gems are used, the first free claim is off and the last claim was 21
        // minutes ago, past the cooldown, so one claim is left.
        Saved(p => { p.FirstFreeAddGem = false; p.AGemFirstR = 3; FreeGemTime(p, DateTime.Now.AddMinutes(-21)); });
        EnterMenu();
        Do("tap Canvas/StatsText/Background/Gem/Add");
        Assert.Equal("今日剩余次数:1", Text(GemRows + "AddOne/RestText"));
        Do("tap " + GemRows + "AddOne/AddBtn");
        Do("wait 1");
        Assert.Equal("1", Text(Gems));
        // Moving the claim time back again clears the cooldown, so the refusal comes from the
        // daily limit of 4.
        FreeGemTime(Player, DateTime.Now.AddMinutes(-21));
        Do("tap " + GemRows + "AddOne/AddBtn");
        Assert.Equal("今天的免费宝石领完啦，明天再来白嫖吧\\(>w<)/", Text(Tip));

        var yesterday = DateTime.Now.AddDays(-1);
        // A record date of yesterday makes the menu reset the free count to 4 and ad progress to
        // 0/2, and turn the first free claim back on.
        Saved(p => { p.AGemSecondR = 2; (p.DateRecordY, p.DateRecordMon, p.DateRecordD) = (yesterday.Year, yesterday.Month, yesterday.Day); });
        EnterMenu();
        Do("tap Canvas/StatsText/Background/Gem/Add");
        Assert.Equal("今日剩余次数:4", Text(GemRows + "AddOne/RestText"));
        Assert.Equal("当前进度0/2", Text(GemRows + "AddThree/RestText"));
        Assert.True(Reloaded().FirstFreeAddGem);
    }

    [Fact]
    public void MapsShowTheirTextAndRecordOnlyTheJungleStartsARun()
    {
        Saved(p => p.MaxLevelInConglin = 5);
        EnterMenu();
        Assert.Equal("最高纪录:5层", Text("Canvas/Panel/Tanxian/Pics/conglinPic/MaxRecord"));
        Assert.StartsWith("茂密的丛林", Text("Canvas/Panel/Tanxian/Pics/conglinPic/Text"));
        Do("tap xueshanBtn");
        Assert.Equal("敬请期待", Text(Tip));
        Assert.True(Active("Canvas/Panel/Tanxian/Pics/xueshanPic"));
        Do("tap startBtn");
        // Starting the snow map is refused without spending energy, which stays 3/3.
        Assert.Equal("不是说了敬请期待吗", Text(Tip));
        Assert.Equal("3/3", Text(Tili));

        Do("tap conglinBtn");
        Do("tap startBtn");
        Do("wait 0.5");
        Assert.Equal("LoadingScene", Scene);
        Do("wait 2");
        Assert.Equal("LandScene", Scene);
        var run = DataTable.GetModel<InfiModeModel>();
        Assert.True(run._Gaming);
        // A jungle run is saved as in progress with map ID 1, the ID the unfinished-run panel
        // shows as jungle.
        Assert.Equal(1, run._MapID);
    }

    void UnfinishedRun(int gems)
    {
        Saved(p =>
        {
            // The run model is changed inside the same callback so SaveAllModel writes it along
            // with the player.
            var run = DataTable.GetModel<InfiModeModel>();
            (run._Gaming, run._GemNum, run._MapID) = (true, gems, 1);
        });
        EnterMenu();
        Assert.Equal("区域:  丛林", Text("UnFinishGame(Clone)/Background/SecondDescribe/AreaText"));
        Assert.Equal(gems.ToString(), Text("UnFinishGame(Clone)/Background/SecondDescribe/GemNumText"));
    }

    [Fact]
    public void AnUnfinishedRunSettledFliesItsGemsInAndKeepsTheRecord()
    {
        ThinkingAnalyticsAPI.Tracked.Clear();
        UnfinishedRun(2);
        // Declining settles the run: its 2 gems are added, the record shows 2 levels, one GAMEOVER
        // event carries the menu choice and the in-progress flag clears.
        Do("tap UnFinishGame(Clone)/Background/no");
        Do("wait 1");
        Assert.Equal("2", Text(Gems));
        Assert.Equal("最高纪录:2层", Text("Canvas/Panel/Tanxian/Pics/conglinPic/MaxRecord"));
        var over = ThinkingAnalyticsAPI.Tracked.Single(e => e.EventName == "GAMEOVER").Properties;
        Assert.Equal("主界面选择", over["over_way"]);
        Assert.Equal(2, Reloaded().GemNum);
        Assert.False(DataTable.GetModel<InfiModeModel>()._Gaming);
        // The panel goes away only when its DestroyYON animation event fires.
        Do("event UnFinishGame(Clone) DestroyYON");
        Assert.False(Active("UnFinishGame(Clone)"));
    }

    [Fact]
    public void AnUnfinishedRunResumedGoesBackWithItsGemsAndNoEnergy()
    {
        UnfinishedRun(2);
        Do("tap UnFinishGame(Clone)/Background/yes");
        Do("wait 3");
        Assert.Equal("LandScene", Scene);
        Assert.Equal("2", Text("StatsUI(Clone)/UIControl/Gem/Text"));
        // Resuming keeps the run's 2 gems and spends no energy, which stays 3.
        Assert.Equal(3, Player.CurrentEnergy);
    }

    [Fact]
    public void UpgradesSpendGemsRaiseTheGearAndTooFewGemsSayNo()
    {
        ThinkingAnalyticsAPI.Tracked.Clear();
        Saved(p => p.GemNum = 9);
        EnterMenu();
        Do("tap qianghuaBtn");
        // The helmet is selected first at Lv.1, with a cost of 3.
        Assert.Equal("-  Lv.1  -", Text(Qh + "Texts/LevelText/dengji"));
        Assert.Equal("/3", Text(Qh + "Texts/needgemText"));
        Do("tap " + Qh + "Btns/upgradebtn");
        Do("wait 1");
        Assert.Equal("Lv.2", Text(Qh + "Btns/upleftbtn/dengji"));
        Assert.Equal("4\n5", Text(Qh + "Texts/LevelText/shuzhi"));
        Assert.Equal("/5", Text(Qh + "Texts/needgemText"));

        Do("tap " + Qh + "Btns/uprightbtn");
        Do("tap " + Qh + "Btns/upgradebtn");
        Do("wait 1");
        Assert.Equal("Lv.2", Text(Qh + "Btns/uprightbtn/dengji"));
        Assert.Equal("3", Text(Gems));
        var saved = Reloaded();
        // 9 gems minus 3 for the helmet and 3 for the rope leave 3; the save holds HP 4 and rope
        // length 55, which the run model uses as usable depth.
        Assert.Equal((3, 4f, 55f), (saved.GemNum, saved.HP, saved.Length));
        Assert.Equal(55f, DataTable.GetModel<InfiModeModel>().CanuseDepth);
        // UPGRADE events are tracked in purchase order, helmet then rope.
        Assert.Equal(new[] { "头盔", "绳子" }, ThinkingAnalyticsAPI.Tracked.Where(e => e.EventName == "UPGRADE").Select(e => e.Properties.Values.First()));

        Do("tap " + Qh + "Btns/upleftbtn");
        // Helmet Lv.2 costs 5 but only 3 gems are left, so the blocking CantUp button shows and
        // tapping it spends nothing.
        Assert.True(Active(Qh + "Btns/upgradebtn/CantUp"));
        Do("tap " + Qh + "Btns/upgradebtn/CantUp");
        Assert.Equal("宝石不够怎么能升级装备呢？", Text(Tip));
        Assert.Equal(3, Reloaded().GemNum);
    }

    [Fact]
    public void TheTopLevelShowsMaxAndCannotBeBought()
    {
        Saved(p => p.GemNum = 20);
        EnterMenu();
        Do("tap qianghuaBtn");
        Do("tap " + Qh + "Btns/downrightbtn");
        Assert.Equal("/5", Text(Qh + "Texts/needgemText"));
        Do("tap " + Qh + "Btns/upgradebtn");
        Do("wait 2");
        // 20 gems pay 5 for the first damage upgrade, leaving 15; the next upgrade costs 10.
        Assert.Equal("/10", Text(Qh + "Texts/needgemText"));
        Do("tap " + Qh + "Btns/upgradebtn");
        Assert.Equal(10, Find("FlyItems(Clone)").transform.childCount); // 飞出的是付掉的宝石
        Do("wait 1");
        Assert.Equal("-  Max  -", Text(Qh + "Texts/LevelText/dengji"));
        Assert.Equal("/-", Text(Qh + "Texts/needgemText"));
        Assert.True(Active(Qh + "Btns/upgradebtn/CantUp"));
        var saved = Reloaded();
        // 20 - 5 - 10 = 5 gems; damage reaches level 3, its max, so the cost shows /- and the
        // button stays blocked.
        Assert.Equal((5, 3, 3), (saved.GemNum, saved.DamageLevel, saved.Damage));
    }

    [Fact]
    public void TabsSlideBetweenUpgradeAndExploreAndOpenTheAchievementPage()
    {
        EnterMenu();
        var panel = Find("Canvas/Panel").GetComponent<RectTransform>();
        // The explore tab sits at x -400 and the upgrade tab at 400.
        Assert.Equal(-400f, panel.anchoredPosition.x);
        Do("tap qianghuaBtn");
        Do("wait 1");
        Assert.Equal(400f, panel.anchoredPosition.x);
        Assert.Equal("结实的头盔，让猴子能承受更多的伤害。", Text(Qh + "Texts/jieshaowenan"));
        Do("tap tanxianBtn");
        Do("wait 1");
        Assert.Equal(-400f, panel.anchoredPosition.x);
        Do("tap chengjiuBtn");
        // The achievement tab only logs that the TapTap achievement page opened.
        Assert.Contains("TapTap achievement page opened", Engine.Log);
    }

    [Fact]
    public void WithThreeGemsTheUpgradeTabIsSpotlitUntilTapped()
    {
        Saved(p => p.GemNum = 3);
        EnterMenu();
        // With 3 gems and no guide saved yet, the screen dims to 0.8 and the upgrade button is
        // marked.
        Assert.Equal(0.8f, Find("Canvas/Mask/mask_bg").GetComponent<CanvasGroup>().alpha);
        Assert.True(Active(Qh + "Btns/upgradebtn/RemindUI"));
        Do("tap Canvas/Mask");
        Do("wait 1");
        Assert.Equal(0f, Find("Canvas/Mask/mask_bg").GetComponent<CanvasGroup>().alpha);
        Assert.False(Find("Canvas/Mask").GetComponent<MaskController>().inFlash);   // 之后的照亮还能开始
        Assert.Equal(400f, Find("Canvas/Panel").GetComponent<RectTransform>().anchoredPosition.x);
        // Tapping the mask clears it, slides to the upgrade tab and saves the guide as done, so
        // after a restart it does not show again.
        Assert.True(Reloaded().MainSceneFirstGuide);

        Restart();
        EnterMenu();
        Assert.Equal(0f, Find("Canvas/Mask/mask_bg").GetComponent<CanvasGroup>().alpha);
        Assert.False(Active(Qh + "Btns/upgradebtn/RemindUI"));
    }

    [Fact]
    public void TheSoundToggleMutesBothIsSavedAndMusicFollowsTheScene()
    {
        EnterMenu();
        var bgm = Find("BGM(Clone)").GetComponent<AudioSource>();
        Assert.Equal("StartSceneBGM", bgm.clip.name);
        Do("tap Canvas/SoundSetting");
        Assert.True(bgm.mute);
        Assert.True(Find("AudioAndVibrate(Clone)").GetComponent<AudioSource>().mute);
        // One toggle mutes both the music and the sound source and saves the setting.
        Assert.True(Reloaded().SoundIsOff);

        Restart();
        EnterMenu();
        // After a restart the saved setting shows as an off toggle and the sound source is still
        // muted.
        Assert.False(Find("Canvas/SoundSetting").GetComponent<Toggle>().isOn);
        Assert.True(Find("AudioAndVibrate(Clone)").GetComponent<AudioSource>().mute);
        Do("tap conglinBtn");
        Do("tap startBtn");
        Do("wait 4");
        bgm = Find("BGM(Clone)").GetComponent<AudioSource>();
        Assert.Equal("MainBGM", bgm.clip.name);
        // The run scene switches to MainBGM and keeps it muted.
        Assert.True(bgm.mute);
    }

    [Fact]
    public void TipsFadeInAndOutAndTheGemWindowClosesByItsAnimation()
    {
        EnterMenu();
        var tips = Find("TipsPlane/Tips").GetComponent<CanvasGroup>();
        Do("tap didiBtn");
        Do("wait 0.2");
        // The tip alpha is compared to 2 decimal places.
        Assert.Equal(1f, tips.alpha, 2);
        Do("wait 1");
        Assert.Equal(0f, tips.alpha);

        Do("tap Canvas/StatsText/Background/Gem/Add");
        Assert.Equal("WindowOpen", Find(GemRows.TrimEnd('/')).GetComponent<Animator>().state);
        // While the gem window is open, the CantClick blocker is active.
        Assert.True(Active("Canvas/StatsText/TanChuang/CantClick"));
        Do("tap " + GemRows + "CloseBtn");
        Assert.Equal("WindowClose", Find(GemRows.TrimEnd('/')).GetComponent<Animator>().state);
        // The window hides only when its closing animation's CloseEvent fires, which also disables
        // the backing image.
        Do("event " + GemRows.TrimEnd('/') + " CloseEvent");
        Assert.False(Active(GemRows.TrimEnd('/')));
        Assert.False(Find("Canvas/StatsText/TanChuang").GetComponent<Image>().enabled);
    }
}
