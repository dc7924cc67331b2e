using System.Collections.Generic;
using System.Linq;
using TapTap.Achievement;
using Xunit;
using Type = AchievementManager.AchievementType;

// 职责 24：成就
public class AchievementTests : World
{
    static AchievementManager.Achievement Saved(Type type) { return DataTable.GetModel<PlayerModel>().Achievements.Find(a => a.Type == type); }

    static List<string> TapTapReached()
    {
        List<string> ids = null;
        TapAchievement.GetLocalUserAchievementList((list, error) => ids = list.Select(b => b.id).ToList());
        return ids;
    }

    [Fact]
    public void KillsAndTheGemOfARunAreCountedTheGemGoesToTapTapAndAllIsSaved()
    {
        StartRun();
        Dive();
        Do("touch Player(Clone)/DownAttackCheckArea Flyenemy(Clone)");
        Do("touch Gem(Clone) Player(Clone)");
        Do("wait 1");
        Do("touch Exit Player(Clone)");
        Do("wait 2");
        HomeFromPause();
        Assert.Equal(new[] { "firstgem" }, TapTapReached());

        Restart();
        DataTable.Init();
        Assert.True(Saved(Type.FirstMonster).IsReached);
        Assert.Equal((1f, false), (Saved(Type.FiveHundredBat).Steps, Saved(Type.FiveHundredBat).IsReached));
        Assert.True(Saved(Type.FirstGem).IsReached);
        Assert.Equal(1f, Saved(Type.ThreeHundredGem).Steps);
    }

    [Fact]
    public void AnAchievementIsReachedOnceAtItsGoalAndOnlyThoseWithATapTapIdGoThere()
    {
        DataTable.Init();
        AchievementManager.init();
        AchievementManager.Instance.AchievementGrowSteps(Type.ThousandDiamond, 999);
        Assert.False(Saved(Type.ThousandDiamond).IsReached);
        Assert.Empty(TapTapReached());

        AchievementManager.Instance.AchievementGrowSteps(Type.ThousandDiamond, 1);
        AchievementManager.Instance.AchievementGrowSteps(Type.ThousandDiamond, 1);
        Assert.Equal((1000f, true), (Saved(Type.ThousandDiamond).Steps, Saved(Type.ThousandDiamond).IsReached));

        AchievementManager.Instance.AchievementGrowSteps(Type.NineBananas, 9);
        Assert.True(Saved(Type.NineBananas).IsReached);
        Assert.Equal(new[] { "1000diamonds" }, TapTapReached());
    }

    // 绳子不够回到地面：一次下探的计数清零，没攻击过才算"不攻击"；结算回主界面：一局的计数清零，累计的保留
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ARopeShortReturnEndsTheDescentCountsAndSettlingEndsTheRunCounts(bool hit)
    {
        DataTable.Init();
        Saved(Type.OwnTenSkill).Steps = 4;
        Saved(Type.FiveHundredBat).Steps = 7;
        DataTable.SaveModel<PlayerModel>();
        Restart();

        StartRun();
        Dive();
        if (hit) Do("touch Player(Clone)/DownAttackCheckArea Mineral1(Clone)");
        Do("touch Flyenemy(Clone) Player(Clone) Stay");
        Do("wait 0.1");
        Assert.Equal(1f, Saved(Type.FiveHurt).Steps);
        Do("wait 20");
        Do("touch Exit Player(Clone)");
        Do("wait 4");
        HomeFromPause();

        Restart();
        DataTable.Init();
        Assert.Equal(0f, Saved(Type.FiveHurt).Steps);
        Assert.Equal(!hit, Saved(Type.DonotAttack).IsReached);
        Assert.Equal(0f, Saved(Type.OwnTenSkill).Steps);
        Assert.Equal(7f, Saved(Type.FiveHundredBat).Steps);
    }
}
