using System.Collections.Generic;
using UnityEngine;
using Xunit;

// 职责 22：奇遇
public class AdventureTests : World
{
    const string Panel = "StatsUI(Clone)/Adventure/Panel/";

    static PlayerStats Player => Find("Player(Clone)").GetComponent<PlayerStats>();
    static float Shown => Find("StatsUI(Clone)/Adventure").GetComponent<CanvasGroup>().alpha;
    static float Alpha(string button) => Find(Panel + button).GetComponent<CanvasGroup>().alpha;

    [Fact]
    public void TouchingATriggerOpensAnEventWhoseChoicesLeadToItsEndAndTimeRunsAgain()
    {
        // 继续一局已拿到 2 颗宝石的游戏：矿洞由 1001~1003 组成，1002、1003 里有奇遇
        DataTable.Init();
        var run = DataTable.GetModel<InfiModeModel>();
        (run._Gaming, run._MapID, run._GemNum) = (true, 1, 2);
        DataTable.SaveModel<InfiModeModel>();
        Restart();
        UnityEngine.Random.InitState(8);
        EnterMenu();
        Do("tap UnFinishGame(Clone)/Background/yes");
        Do("wait 4");
        Dive();

        var trigger = Find("AdventureTrigger(Clone)");
        Do("touch AdventureTrigger(Clone) Player(Clone)");
        Do("wait 0.5");
        Assert.Equal(1f, Shown);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("一只受伤的蝙蝠挡住了去路，要帮助它吗？", Text(Panel + "Text"));
        Do("tap " + Panel + "LeftButton");
        Do("wait 0.7");
        Assert.Equal("蝙蝠为了报答你，送给你一些钻石。", Text(Panel + "Text"));
        Assert.Equal((0f, 1f), (Alpha("LeftButton"), Alpha("MidButton")));
        Do("tap " + Panel + "MidButton");
        Do("wait 1");
        Assert.Equal(0f, Shown);
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(Player.DiamondNum, 3, 6);
        Assert.Equal(Player.DiamondNum.ToString(), Text("StatsUI(Clone)/UIControl/Diamond/Text"));
        Assert.True(trigger == null);
    }

    [Fact]
    public void EveryEventComesOnceUntilAllAreUsedAndEachChoiceTakesItsEffect()
    {
        UnityEngine.Random.InitState(5);
        StartRun();
        Dive();
        var adventure = GameObject.FindGameObjectWithTag("AdventureController").GetComponent<AdventureController>();
        var p = Player;
        // 两轮：第一轮走左边/中间的选项，第二轮走右边的
        for (int round = 0; round < 2; round++)
        {
            var seen = new HashSet<string>();
            for (int n = 0; n < 5; n++)
            {
                adventure.AdventureStart();
                Do("wait 0.5");
                string text = Text(Panel + "Text");
                Assert.True(seen.Add(text), text);
                (float hp, int dia, int gem) = (p.HP, p.DiamondNum, p.GemNum);
                bool left = round == 0;
                if (text.Contains("泉水"))
                {
                    p.HP = hp = 1;
                    Do("tap " + Panel + (left ? "LeftButton" : "RightButton"));
                    Do("wait 0.7");
                    Do("tap " + Panel + "MidButton");
                    Assert.Equal(left ? p.TotalHP : 1, p.HP);
                }
                else if (text.Contains("蝙蝠"))
                {
                    Do("tap " + Panel + (left ? "LeftButton" : "RightButton"));
                    if (left) { Do("wait 0.7"); Do("tap " + Panel + "MidButton"); }
                    Do("wait 1");
                    Assert.InRange(p.DiamondNum - dia, left ? 3 : 0, left ? 6 : 0);
                }
                else if (text.Contains("秘籍"))
                {
                    Do("tap " + Panel + "MidButton");
                    Do("wait 0.7");
                    Do("tap " + Panel + "MidButton");
                    Do("wait 0.5");
                    Assert.Equal(1f, Find("StatsUI(Clone)/SkillShop").GetComponent<CanvasGroup>().alpha);
                    Assert.Equal("0", Text("StatsUI(Clone)/SkillShop/PropButton/cost/text"));
                    Do("tap StatsUI(Clone)/SkillShop/Return");
                }
                else if (text.Contains("强盗"))
                {
                    p.DiamondNum = dia = 3;
                    Do("tap " + Panel + (left ? "LeftButton" : "RightButton"));
                    Do("wait 0.7");
                    Assert.Equal(left ? "强盗抢走了你5颗钻石。" : "你被强盗打了一顿，失去了1点生命。", Text(Panel + "Text"));
                    Do("tap " + Panel + "MidButton");
                    Assert.Equal((left ? 0 : 3, left ? hp : hp - 1), (p.DiamondNum, p.HP));
                }
                else
                {
                    Do("tap " + Panel + "MidButton");
                    Do("wait 0.7");
                    Do("tap " + Panel + (left ? "LeftButton" : "RightButton"));
                    Do("wait 3");
                    // 商人送的宝石只加宝石，飞到之后不加钻石
                    Assert.Equal((left ? gem + 1 : gem, dia), (p.GemNum, p.DiamondNum));
                }
                Do("wait 0.5");
                Assert.Equal(0f, Shown);
                Assert.Equal(1f, Time.timeScale);
            }
        }
    }
}
