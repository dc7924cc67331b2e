/*
 * Tests the skill shop that opens after a run and the effect of each skill, both through shop taps
 * and through the local Learn, which raises a skill's level by one and passes it to AdditiveSkill.
 * Learn reuses the owned instance when the id is already owned, so a second call reaches level 2.
 * The shop tests seed Random so the three offers drawn are repeatable. The last test writes an
 * unfinished run into InfiModeModel before Restart and checks that its skills come back.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// 职责 21：技能商店与 16 个技能
public class SkillTests : World
{
    /// <summary>
    /// The three offer slots of the shop; each holds a SkillButton whose properties describe the
    /// offered skill.
    /// </summary>
    static readonly string[] Buttons = { "PropButton", "PropButton1", "PropButton2" };
    const string Shop = "StatsUI(Clone)/SkillShop/";

    static PlayerStats Player => Find("Player(Clone)").GetComponent<PlayerStats>();
    /// <summary>
    /// Found by tag, not by path.
    /// </summary>
    static SkillController Controller => GameObject.FindGameObjectWithTag("SkillController").GetComponent<SkillController>();
    static BaseSkill.Properties Skill(string button) => Find(Shop + button).GetComponent<SkillButton>().properties;

    // 与点下技能按钮相同：等级加一后加到身上
    static void Learn(int id)
    {
        // An owned skill has its own properties raised; otherwise the config entry from propList
        // is used.
        var skill = Controller.OwnedSkills.TryGetValue(id, out var owned) ? owned.properties : Controller.props.propList.Find(p => p.SkillId == id);
        skill.level++;
        Controller.AdditiveSkill(skill);
    }

    [Fact]
    public void AfterARunTheFirstSkillIsFreeAShortOneIsRefusedAndTheLearnedOneIsKept()
    {
        UnityEngine.Random.InitState(1);
        StartRun();
        GemTrip();
        Assert.Equal(1f, Find(Shop.TrimEnd('/')).GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0f, Time.timeScale);
        // While the first skill is free, all three offers show cost 0.
        Assert.All(Buttons, b => Assert.Equal("0", Text(Shop + b + "/cost/text")));

        // The free pick must be a skill that is not one-time, so it stays owned and shows up among
        // the learned icons.
        string free = Buttons.First(b => !Skill(b).isdisposable);
        var learned = Skill(free);
        Do("tap " + Shop + free);
        string other = Buttons.First(b => b != free);
        // After the free pick, the other offers show their first price, cost[0].
        Assert.Equal(Skill(other).cost[0].ToString(), Text(Shop + other + "/cost/text"));
        Do("tap " + Shop + other);
        // The purchase is refused with the tip shown, and the button stays active.
        Assert.Equal("钻石不足", Text("StatsUI(Clone)/Tips/Text"));
        Assert.True(Find(Shop + other).activeSelf);

        // The wait lets the owned-skill icon appear before it is tapped.
        Do("wait 1");
        Do("tap " + Shop + "LearnedSkills/Icons/OwnedSkillicon(Clone)");
        Assert.Equal(learned.SkillDescribe, Text("StatsUI(Clone)/Tips/Text"));
        Do("tap " + Shop + "Return");
        // Returning from the shop sets timeScale back from 0 to 1.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Find("StatsUI(Clone)/UIControl/MapLevelInfo/StartButton").GetComponent<CanvasGroup>().alpha);
        // Single requires exactly one saved skill, at level 1.
        var saved = DataTable.GetModel<InfiModeModel>().skills.Single();
        Assert.Equal((learned.SkillId, 1), (saved.SkillId, saved.level));
    }

    [Fact]
    public void ShopDrawsThreeDifferentSkillsByWeightLevelsOwnedOnesAndDropsMaxedOnes()
    {
        UnityEngine.Random.InitState(2);
        StartRun();
        // With _FirstSkill cleared, offers show their price; the level-2 offer below costs 6.
        Player._FirstSkill = false;
        Learn(10); // 存款只有1级：已满
        Learn(3);  // 好事成双 1/3 级
        // Sized 17 so that ids up to 16 index the array directly.
        var counts = new int[17];
        for (int n = 0; n < 100; n++)
        {
            Controller.RandomThreeSkill();
            var ids = Buttons.Select(b => Skill(b).SkillId).ToArray();
            Assert.Equal(3, ids.Distinct().Count());
            Assert.DoesNotContain(10, ids);
            foreach (var id in ids) counts[id]++;
        }
        // Across 100 draws of three, skill 1 must appear more than twice as often as skill 15; the
        // counts are printed on failure.
        Assert.True(counts[1] > 2 * counts[15], string.Join(",", counts)); // 权重 10 对 2

        string offered;
        while ((offered = Buttons.FirstOrDefault(b => Skill(b).SkillId == 3)) == null) Controller.RandomThreeSkill();
        Do("wait 1");
        // Skill 3 is owned at level 1, so it is offered as an upgrade to level 2.
        Assert.Equal("Lv.1-> Lv.2", Text(Shop + offered + "/level"));
        Assert.Equal("6", Text(Shop + offered + "/cost/text"));
        Player.DiamondNum = 7;
        Do("tap " + Shop + offered);
        // Paying 6 of 7 diamonds leaves 1, and at level 2 DoubleDiamonds goes from 10 to 20.
        Assert.Equal((2, 1, 20f), (Controller.OwnedSkills[3].properties.level, Player.DiamondNum, Player.DoubleDiamonds));

        // This third Learn takes skill 3 to level 3, so none of the 50 draws below may offer it.
        Learn(3);
        for (int n = 0; n < 50; n++)
        {
            Controller.RandomThreeSkill();
            Assert.DoesNotContain(3, Buttons.Select(b => Skill(b).SkillId));
        }
    }

    [Fact]
    public void ASkillBoughtBeforeTheOwnedIconsShowFliesToOneIconAndAllShow()
    {
        StartRun();
        Learn(3);
        Learn(4);
        Controller.RandomThreeSkill();
        Do("tap " + Shop + "PropButton");
        Do("wait 1");
        var icons = Find(Shop + "LearnedSkills/Icons").transform;
        // Skills learned before the shop shows must still end with exactly one fully shown icon
        // per owned skill.
        Assert.Equal(Controller.OwnedSkills.Count, Enumerable.Range(0, icons.childCount).Count(i => icons.GetChild(i).GetComponent<CanvasGroup>().alpha == 1));
    }

    [Fact]
    public void EachSkillTakesEffectAndItsSecondLevelAddsTheDifference()
    {
        StartRun();
        var p = Player;
        var control = p.GetComponent<Playercontrol>();
        // The base speed values are kept so that entry 11 measures only the change.
        float down = control.DSpeedLimit, gap = control.DownSpeedGap;
        p.HP = 1;
        Learn(1);
        // Skills 1 and 2 are one-time heals: from 1 HP they give 2 and 3.
        Assert.Equal(2f, p.HP);
        p.HP = 1;
        Learn(2);
        Assert.Equal(3f, p.HP);
        Assert.Empty(Controller.OwnedSkills); // 一次性技能不留在身上

        // Each row holds the skill id, a reader for its value, and the value after level 1 and
        // after level 2; for 11 the reader sums the change in DSpeedLimit and in DownSpeedGap, so
        // only that sum is checked: -1, then -2.
        var byLevel = new (int id, Func<float> value, float first, float second)[]
        {
            (3, () => p.DoubleDiamonds, 10, 20),
            (4, () => p.KillEnemyHeals, 10, 20),
            (5, () => p.HitMineralDepthAdd, 2, 3),
            (6, () => p.HitEnemyDepthAdd, 4, 5),
            (7, () => p.atdCost, 10, 7),
            (8, () => p.KillEnemyGetsDia, 7, 14),
            (11, () => control.DSpeedLimit - down + control.DownSpeedGap - gap, 1 - 2, 2 - 4),
            (13, () => p.BloodGemAdd, 1, 2),
            (14, () => p.HurtGetsDepth, 2, 4),
            (16, () => p.hurtcdtime, 2.5f, 3),
        };
        foreach (var (id, value, first, second) in byLevel)
        {
            Learn(id);
            Assert.Equal(first, value());
            Learn(id);
            Assert.Equal(second, value());
        }
        Learn(10);
        Learn(12);
        Learn(15);
        Assert.True(p.ifDeposit && p.ifMagnet && p.ifBloodGem && p.ifHurtGetsDepth && p.afraidtodie);
        // Skill 15 is held as a RebornSKill instance.
        Assert.IsType<RebornSKill>(Controller.OwnedSkills[15]);

        // 保养 2 级：每次回到地面恢复 2 点（拿到宝石时血宝石 2 级另加 2 点）
        Learn(9);
        Learn(9);
        Do("wait 1.5");
        p.TotalHP = 10;
        p.HP = 1;
        GemTrip();
        // From 1 HP, the 2 from skill 9 and the 2 from the level-2 blood gem skill 13 learned
        // above give 5.
        Assert.Equal(5f, p.HP);
    }

    [Fact]
    public void AnUnfinishedRunResumesWithItsSkillsAtTheirLevels()
    {
        DataTable.Init();
        var run = DataTable.GetModel<InfiModeModel>();
        run._Gaming = true;
        run._MapID = 1;
        // The skillconfig asset is wrapped in a propList object because JsonUtility cannot parse a
        // bare array.
        var config = JsonUtility.FromJson<SkillController.PropList>("{\"propList\":" + Resources.Load<TextAsset>("GameData/PropControl/skillconfig") + "}").propList;
        var good = config.Find(s => s.SkillId == 3);
        good.level = 2;
        var magnet = config.Find(s => s.SkillId == 12);
        magnet.level = 1;
        run.skills.AddRange(new[] { good, magnet });
        // Saving before Restart puts the unfinished run where the fresh start will find it.
        DataTable.SaveModel<InfiModeModel>();

        Restart();
        EnterMenu();
        // Answering yes to the unfinished-game prompt resumes the run.
        Do("tap UnFinishGame(Clone)/Background/yes");
        Do("wait 4");
        Assert.Equal(20f, Player.DoubleDiamonds);
        Assert.True(Player.ifMagnet);
        // The owned keys must be 3 and 12, in that order.
        Assert.Equal(new[] { 3, 12 }, Controller.OwnedSkills.Keys);
        Assert.Equal(2, Controller.OwnedSkills[3].properties.level);
    }
}
