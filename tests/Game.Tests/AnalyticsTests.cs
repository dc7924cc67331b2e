using System.Collections.Generic;
using System.Linq;
using ThinkingAnalytics;
using UnityEngine;
using Xunit;

// 职责 25：数数埋点
public class AnalyticsTests : World
{
    /// <summary>
    /// Returns the properties of the most recent event with this name. Enumerable.Last throws if no
    /// such event was tracked, so a missing event fails the test here.
    /// </summary>
    static Dictionary<string, object> Last(string name) { return ThinkingAnalyticsAPI.Tracked.Last(t => t.EventName == name).Properties; }

    [Fact]
    public void ASettledRunTracksEachEventWithItsProperties()
    {
        // Three gems are written to the save before the restart, so the menu loads them and can
        // pay for exactly one helmet upgrade.
        DataTable.Init();
        DataTable.GetModel<PlayerModel>().GemNum = 3;
        DataTable.SaveModel<PlayerModel>();
        Restart();
        EnterMenu();
        Do("tap upleftbtn");
        Do("tap upgradebtn");
        Do("tap upgradebtn");   // 宝石已不够：不再上报
        // Seeding Unity's Random makes the run after this point repeat the same way, so the
        // touched objects exist as the steps expect.
        Random.InitState(7);
        Do("tap conglinBtn");
        Do("tap startBtn");
        Do("wait 4");
        Dive();
        Do("touch Flyenemy(Clone) Player(Clone) Stay");
        Do("touch Gem(Clone) Player(Clone)");
        Do("wait 1");
        Do("touch Exit Player(Clone)");
        Do("wait 7");
        Do("tap StatsUI(Clone)/SkillShop/PropButton");
        Do("tap StatsUI(Clone)/SkillShop/Return");
        Do("tap StatsUI(Clone)/UIControl/MapLevelInfo/StartButton");
        Random.InitState(4);
        Do("touch Entry Player(Clone)");
        Do("wait 2");
        Random.InitState(1);
        Do("touch AdventureTrigger(Clone) Player(Clone)");
        Do("wait 1");
        Do("tap StatsUI(Clone)/Adventure/Panel/RightButton");   // 无视受伤的蝙蝠
        Do("wait 20");
        // Takes tortoise hits until the HP text starts with '0', at most 10 times. The 2.1 s wait
        // lets each touch land after the hurt cooldown.
        for (int i = 0; i < 10 && Text("StatsUI(Clone)/UIControl/Stats/HP/Text")[0] != '0'; i++)
        {
            Do("touch Tortoiseenemy(Clone) Player(Clone) Stay");
            Do("wait 2.1");
        }
        Do("event Player(Clone) OnDeathEvent");
        Do("wait 3");
        Do("tap StatsUI(Clone)/UIControl/SettlePanel/Home");

        // HURT is left out because how many fire depends on how many loop passes it took.
        var names = ThinkingAnalyticsAPI.Tracked.Select(t => t.EventName).Where(n => n != "HURT").ToArray();
        Assert.Equal(new[] { "UPGRADE", "SUCCEED", "SKILL", "ADVENTURE", "ROPESHORT", "DEATH", "GAMEOVER" }, names);
        // Property values are compared by position, so changing the order in which properties are
        // added breaks these asserts.
        Assert.Equal(new object[] { "头盔", 1f, 3f }, Last("UPGRADE").Values);
        // This checks the first HURT, from the bat, not the tortoise hits that follow.
        Assert.Equal(new object[] { 1f, 4f, 2001f }, ThinkingAnalyticsAPI.Tracked.First(t => t.EventName == "HURT").Properties.Values);
        Assert.Equal(new object[] { 1f, 0f, 3f, true }, Last("SUCCEED").Values);
        Assert.Equal(2f, Last("SKILL")["level_number"]);
        Assert.Equal(new object[] { 2f, 0f, 4f, 2f, true }, Last("ADVENTURE").Values);
        Assert.Equal(new object[] { 2f, 0f, 4f, -15f }, Last("ROPESHORT").Values);
        Assert.Equal(new object[] { 2f, 0f, 2f }, Last("DEATH").Values);
        Assert.Equal(new object[] { 2f, 0f, 2f, 1f, "死亡" }, Last("GAMEOVER").Values);
    }

    // 结算的方式：暂停里回主界面；未结束的一局（关掉了游戏）在主界面选择结算。之前的纪录在，就不是新纪录
    [Fact]
    public void GameOverSaysHowTheRunWasLeftAndSucceedSaysWhetherItIsANewRecord()
    {
        StartRun();
        GemTrip();
        Assert.Equal(true, Last("SUCCEED")["new_record"]);
        HomeFromPause();
        Assert.Equal("暂停退出", Last("GAMEOVER")["over_way"]);

        Do("tap startBtn");
        Do("wait 4");
        Do("tap StatsUI(Clone)/SkillShop/Return");
        GemTrip();
        Assert.Equal(false, Last("SUCCEED")["new_record"]);
        // Restarting right after the trip leaves the run unsettled, so the menu offers the
        // unfinished-run window.
        Restart();
        EnterMenu();
        Do("tap UnFinishGame(Clone)/Background/no");
        Assert.Equal(new object[] { 2f, 0f, 2f, 1f, "主界面选择" }, Last("GAMEOVER").Values);
    }
}
