/*
 * Plays through the first run level with scripted touch, event and wait commands and checks
 * combat: downward attacks on minerals and enemies, the rewards and rope length they give, damage
 * and its invulnerable window, death, revival and how each enemy moves. Hit is a command prefix
 * that gets the target name appended. AttackEnd fires the animation event that must follow each
 * hit before the next hit counts. FlowTexts gathers the floating texts under every
 * DepthUpdate(Clone) across all roots so a test can read the metres gained.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// 职责 16-18：从上方攻击、受伤与死亡、怪物的行动
public class FightTests : RunWorld
{
    const string Hit = "touch Player(Clone)/DownAttackCheckArea ";
    const string AttackEnd = "event Player(Clone) OnAttackEndEvent";   // 攻击动画结束，下一次攻击才有效

    /// <summary>
    /// Texts are joined with commas in enumeration order, so "+1米,+3米" lists the mineral's text
    /// before the bat's.
    /// </summary>
    static string FlowTexts => string.Join(",", Engine.Roots().SelectMany(r => r.GetComponentsInChildren<UnityEngine.UI.Text>())
        .Where(t => t.transform.parent.name == "DepthUpdate(Clone)").Select(t => t.text));

    // 职责 16：从上方攻击
    [Fact]
    public void AttacksFromAboveBreakMineralsAndKillEnemiesForRope()
    {
        GoDown();
        float rope = Stats.DepthRecord;
        var rock = Find("Mineral1(Clone)").transform.position;
        Do(Hit + "Mineral1(Clone)");
        // The product is positive only when the monkey is above the rock and rising, or below it
        // and falling, that is, moving away from the rock.
        Assert.True((Monkey.transform.position.y - rock.y) * Monkey.GetComponent<Rigidbody2D>().velocity.y > 0);   // 从矿石上弹开
        Assert.Equal("+1米", FlowTexts);
        Do("touch Diamond(Clone) Player(Clone)");
        Do("wait 0.1");
        Assert.Equal("1", Text(UI + "Diamond/Text"));

        Do(AttackEnd);
        var bat = Find("Flyenemy(Clone)");
        Do(Hit + "Flyenemy(Clone)");
        Assert.True(bat.GetComponent<EnemyControl>().isDeath);
        Assert.True(Time.timeScale < 1);                             // 慢动作
        Assert.Equal("+1米,+3米", FlowTexts);
        Do(AttackEnd);
        Do(Hit + "Flyenemy(Clone)");                                 // 打已经死了的蝙蝠：不算
        // Only the mineral and the living bat count, so AttackNum is 2; the hit on the dead bat
        // left it unchanged.
        Assert.Equal(2, Stats.AttackNum);

        Do(Hit + "Groundenemy(Clone)");                              // 蜘蛛2点血：显示血条
        var blood = Find("StatsUI(Clone)/FlowTextCanvas/BloodSliderPanel/BloodSlider(Clone)");
        Do("wait 0.1");
        // The spider has 2 HP, so after one hit its bar shows 1 and is fully visible.
        Assert.Equal(1, blood.GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Equal(1, blood.GetComponent<CanvasGroup>().alpha);
        // Rope grew by 1 from the mineral plus 3 from the bat, 4 in all; the surviving spider
        // added nothing.
        Assert.Equal(rope + 4, Stats.DepthRecord);
        Do("wait 0.3");
        // After the extra 0.3 seconds the slow motion has ended and time scale is back to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void KilledEnemiesDropByChanceMineralsDropDoubleAndAShelledTortoiseTakesNoHit()
    {
        StartRun();
        Stats.PlayerToSetLevel = 2;
        Do("touch Entry Player(Clone)");
        Do("wait 1.5");
        Stats.KillEnemyGetsDia = 100;                                // 赏金猎人、怪物香蕉、好事成双的几率
        Stats.KillEnemyHeals = 100;
        Stats.DoubleDiamonds = 100;
        Do(Hit + "Flyenemy(Clone)");
        // With every chance at 100, the bat drops one DoubleItem whose Point1 holds a diamond and
        // whose Point2 holds a banana.
        Assert.Equal(1, Count("DoubleItem(Clone)"));
        Find("DoubleItem(Clone)/Point1/Diamond(Clone)");
        Find("DoubleItem(Clone)/Point2/Banana(Clone)");
        Stats.KillEnemyGetsDia = 0;
        Do(AttackEnd);
        Do(Hit + "Groundenemy(Clone)");
        Do(AttackEnd);
        Do(Hit + "Groundenemy(Clone)");
        // With the diamond chance set back to 0, killing the 2 HP spider over two hits drops only
        // a banana.
        Assert.Equal(1, Count("Banana(Clone)"));
        Assert.Equal(0, Count("Diamond(Clone)"));
        Do(AttackEnd);
        Do(Hit + "Mineral1(Clone)");
        Assert.Equal(2, Count("DoubleItem(Clone)"));
        // Double diamonds at 100 make the mineral's DoubleItem, the last one created, hold two
        // Diamond components.
        Assert.Equal(2, Engine.Roots().Last(g => g.name == "DoubleItem(Clone)").GetComponentsInChildren<Diamond>().Length);

        var tortoise = Engine.Roots().First(g => g.name == "Tortoiseenemy(Clone)").GetComponent<EnemyControl>();
        while (!tortoise.isProtected) Do("wait 0.1");
        Do(AttackEnd);
        Do(Hit + "Tortoiseenemy(Clone)");
        // The hit on the shelled tortoise leaves its HP at 3.
        Assert.Equal(3, tortoise.Hp);

        Stats.AttackNum = 19;                                        // 第20次攻击达成成就
        Do(AttackEnd);
        Do(Hit + "Gargoylenemy(Clone)");
        // The TwentyAttack achievement must have at least one step after the twentieth attack.
        Assert.True(DataTable.GetModel<PlayerModel>().Achievements.Find(a => a.Type == AchievementManager.AchievementType.TwentyAttack).Steps > 0);
    }

    // 职责 17：受伤与死亡
    [Fact]
    public void EnemiesHurtWithACoolDownAndAtZeroHpTheSettlePanelShows()
    {
        GoDown();
        Do("touch Flyenemy(Clone) Player(Clone) Stay");
        Do("touch Groundenemy(Clone) Player(Clone) Stay");          // 无敌时间内：不受伤
        // The bat touch cost one HP; the spider touch right after fell inside the invulnerable
        // window, leaving 2/3.
        Assert.Equal("2/3", Text(UI + "Stats/HP/Text"));
        Do("wait 2.1");
        Do("touch Groundenemy(Clone) Player(Clone) Stay");
        Do("wait 2.1");
        Do("touch Groundenemy(Clone) Player(Clone) Stay");
        Do("wait 0.1");
        // Each 2.1 second wait clears the invulnerable window, so the last two spider touches take
        // 2/3 down to 0/3.
        Assert.Equal("0/3", Text(UI + "Stats/HP/Text"));
        Assert.Contains("isDeath", Monkey.GetComponent<Animator>().triggers);
        // The death animation event starts the settle flow; two seconds later the panel is fully
        // visible with level 1 and 0 gems.
        Do("event Player(Clone) OnDeathEvent");
        Do("wait 2");
        Assert.Equal(1, Alpha(UI + "SettlePanel"));
        Assert.Equal("第1层", Text(UI + "SettlePanel/LevelText"));
        Assert.Equal("0", Text(UI + "SettlePanel/GemText"));
        Do("tap " + UI + "SettlePanel/Home");
        Do("wait 3");
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        // Going home also clears the run's in-progress flag in InfiModeModel.
        Assert.False(DataTable.GetModel<InfiModeModel>()._Gaming);
    }

    [Fact]
    public void AfraidToDiePaysDiamondsRebornRevivesOnceAndAnEnemyUnderAttackDoesNotHurt()
    {
        GoDown();
        Do(Hit + "Groundenemy(Clone)");
        Do("touch Groundenemy(Clone) Player(Clone) Stay");          // 正被攻击的怪物不伤人
        // The spider that is being attacked does not hurt the monkey, so HP stays 3.
        Assert.Equal(3, Stats.HP);
        Do(AttackEnd);

        Learn(7);                                                    // 贪生怕死1级：每点伤害10颗钻石
        Learn(15);                                                   // 重生
        Stats.HP = 1;
        Stats.DiamondNum = 15;
        Do("touch Groundenemy(Clone) Player(Clone) Stay");
        Do("wait 0.1");
        Assert.Equal("1/3", Text(UI + "Stats/HP/Text"));
        // At level 1 each damage point costs 10 diamonds, so 15 becomes 5 and HP stays at 1.
        Assert.Equal("5", Text(UI + "Diamond/Text"));
        Do("wait 2.1");
        Do("touch Groundenemy(Clone) Player(Clone) Stay");          // 钻石不够：扣血
        Do("wait 0.1");
        // With 5 diamonds, below the cost of 10, the damage comes off HP instead and takes it from
        // 1 to 0.
        Assert.True(Stats.isDeath);
        Do("event Player(Clone) OnDeathEvent");
        Do("wait 3.1");
        // Reborn revives the monkey about three seconds after the death event, with full HP and no
        // settle panel.
        Assert.False(Stats.isDeath);
        Assert.Equal("3/3", Text(UI + "Stats/HP/Text"));
        Assert.Equal(0, Alpha(UI + "SettlePanel"));

        Stats.HP = 0;                                                // 重生只有一次
        Do("wait 0.1");
        Do("event Player(Clone) OnDeathEvent");
        Do("wait 5");
        // The second death comes after Reborn is used up, so this time the settle panel shows.
        Assert.Equal(1, Alpha(UI + "SettlePanel"));
    }

    [Fact]
    public void SpikesAndTheGargoylesFireHurtToo()
    {
        StartRun();
        Stats.PlayerToSetLevel = 2;
        Do("touch Entry Player(Clone)");
        Do("wait 4");
        Do("touch Grid/Spikes Player(Clone)");
        // Spikes take HP from 3 to 2; the 2.1 second wait clears invulnerability before the fire
        // takes it to 1.
        Assert.Equal(2, Stats.HP);
        Do("wait 2.1");
        Do("touch Gargoylenemy(Clone)/Fire Player(Clone) Stay");
        Assert.Equal(1, Stats.HP);
    }

    // 职责 18：蝙蝠飞、碰墙回头；蜘蛛和乌龟走到边缘回头，乌龟缩壳；石像鬼一阵阵喷火
    [Fact]
    public void EnemiesMoveTurnShellUpAndBreatheFire()
    {
        StartRun();
        Stats.PlayerToSetLevel = 2;
        Do("touch Entry Player(Clone)");
        Do("wait 1.5");
        GameObject First(string name) => Engine.Roots().First(g => g.name == name);
        var bat = First("Flyenemy(Clone)").transform;
        var spider = First("Groundenemy(Clone)").transform;
        var tortoise = First("Tortoiseenemy(Clone)").GetComponent<EnemyControl>();
        var fire = First("Gargoylenemy(Clone)").transform.Find("Fire").gameObject;
        float tortoiseX = tortoise.transform.position.x;
        Do("touch Tortoiseenemy(Clone) Player(Clone)");             // 停着时被碰到：掉头，之后照样走
        // Samples six seconds in 0.1 second steps; a turn is a sign change between consecutive x
        // steps, for example +0.2 then -0.2 gives a negative product.
        float batX = bat.position.x, spiderX = spider.position.x, batV = 0, spiderV = 0, spiderY = spider.position.y;
        bool batTurned = false, spiderTurned = false, shelled = false;
        for (int i = 0; i < 60; i++)
        {
            Do("wait 0.1");
            float bv = bat.position.x - batX, sv = spider.position.x - spiderX;
            batTurned |= bv * batV < 0; spiderTurned |= sv * spiderV < 0;
            batV = bv; spiderV = sv; batX = bat.position.x; spiderX = spider.position.x;
            shelled |= tortoise.isProtected;
        }
        Assert.True(batTurned && spiderTurned && shelled);
        // The tortoise turned when touched while standing still and kept walking, so its x
        // changed.
        Assert.NotEqual(tortoiseX, tortoise.transform.position.x);
        Assert.InRange(bat.position.x, -4, 4);
        // The spider's y never changes, so it never walks off its platform.
        Assert.Equal(spiderY, spider.position.y);                   // 蜘蛛一直在平台上

        Assert.True(fire.activeSelf);                                // 喷火2秒，火焰动画结束时熄灭
        Assert.Contains("isFireEnd", fire.GetComponent<Animator>().triggers);
        // Firing the animation's FireEndEvent puts the fire out; 4.1 seconds later the gargoyle
        // breathes fire again.
        Do("event Gargoylenemy(Clone)/Fire FireEndEvent");
        Assert.False(fire.activeSelf);
        Do("wait 4.1");
        Assert.True(fire.activeSelf);
    }
}
