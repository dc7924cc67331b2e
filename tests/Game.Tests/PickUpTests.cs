/*
 * Plays the first run level to check pickups and traps: bananas heal, diamonds count, and a gem
 * attaches to the monkey, shows the warning panel and lifts it. It also checks the skills that
 * change these pickups, and the spider net and volcano. Steps use the same touch, event and wait
 * commands as the combat tests.
 */
using UnityEngine;
using Xunit;

// 职责 19-20：拾取（香蕉、钻石、宝石）与陷阱（蜘蛛网、火山）
public class PickUpTests : RunWorld
{
    [Fact]
    public void BananaHealsDiamondAddsOneAndTheGemHooksOnAndSendsTheMonkeyUp()
    {
        GoDown();
        // The bat takes one HP so the banana has something to heal.
        Do("touch Flyenemy(Clone) Player(Clone) Stay");
        Stats.KillEnemyHeals = 100;                                  // 怪物香蕉技能的掉落几率
        Do("touch Player(Clone)/DownAttackCheckArea Groundenemy(Clone)");
        Do("event Player(Clone) OnAttackEndEvent");
        Do("touch Player(Clone)/DownAttackCheckArea Groundenemy(Clone)");
        Do("touch Banana(Clone) Player(Clone)");
        Do("wait 0.1");
        // The banana brings 2/3 back to 3/3.
        Assert.Equal("3/3", Text(UI + "Stats/HP/Text"));

        Do("touch Player(Clone)/DownAttackCheckArea Mineral1(Clone)");
        Do("touch Diamond(Clone) Player(Clone)");
        Do("wait 0.1");
        Assert.Equal("1", Text(UI + "Diamond/Text"));

        Do("touch Gem(Clone) Player(Clone)");
        // Touching the gem parents it under the monkey and shows the warning panel.
        Assert.Equal(Monkey.transform, Find("Gem(Clone)").transform.parent);
        Assert.Equal(1, Alpha("StatsUI(Clone)/WarnningPanel"));
        Do("wait 1");
        Assert.True(Monkey.GetComponent<Rigidbody2D>().velocity.y > 0);
    }

    [Fact]
    public void DepositDoublesDiamondsWhileRisingMagnetPullsAndTheGemIsTakenOnce()
    {
        GoDown();
        Learn(10);                                                   // 存款
        Learn(12);                                                   // 磁铁
        Learn(13);                                                   // 血宝石：拿到宝石回1点血
        Stats.HP = 1;
        Do("touch Player(Clone)/DownAttackCheckArea Mineral1(Clone)");
        Do("touch Diamond(Clone) Player(Clone)");                   // 下落时：1颗
        Do("wait 0.1");
        // While falling, a diamond counts as 1 even with Deposit.
        Assert.Equal(1, Stats.DiamondNum);

        Do("touch Gem(Clone) Player(Clone)");
        Do("touch Gem(Clone) Player(Clone)");
        // Blood gem heals 1 to 2 on the first touch; the second touch adds nothing because the gem
        // is taken once.
        Assert.Equal(2, Stats.HP);
        Do("event Player(Clone) OnAttackEndEvent");
        Do("touch Player(Clone)/DownAttackCheckArea Mineral1(Clone)#2");
        var pulled = Find("Diamond(Clone)").transform;
        float far = Vector3.Distance(pulled.position, Monkey.transform.position);
        Do("wait 1.2");
        // The magnet pulls the diamond more than one unit closer within 1.2 seconds.
        Assert.True(Vector3.Distance(pulled.position, Monkey.transform.position) < far - 1);
        Do("touch Diamond(Clone) Player(Clone)");                   // 上升时：2颗
        Do("wait 0.1");
        // Rising with the gem, Deposit doubles the diamond: 1 + 2 = 3.
        Assert.Equal(3, Stats.DiamondNum);
    }

    [Fact]
    public void TheSpiderNetDarkensTheViewAWhileAndTheVolcanoWarnsThenErupts()
    {
        StartRun();
        Stats.PlayerToSetLevel = 2;
        Do("touch Entry Player(Clone)");
        Do("wait 2.5");
        Do("touch SpriderNet(Clone) Player(Clone)");
        Assert.True(Stats.inNet);
        // The net darkens the view: the background mask at 0.9 and the other mask layer at 1.
        Assert.Equal(0.9f, Alpha(UI + "Mask/mask_bg"));
        Assert.Equal(1, Alpha(UI + "Mask/mask_al"));
        var volcano = Find("Volcano(Clone)");
        while (GameObject.Find("Remind(Clone)") == null) Do("wait 0.1");
        Assert.False(volcano.transform.Find("Magma").gameObject.activeSelf);
        Assert.True(Monkey.transform.position.y <= volcano.transform.position.y);
        Do("wait 2.1");
        Assert.Null(GameObject.Find("Remind(Clone)"));
        Do("touch Volcano(Clone)/Magma Player(Clone) Stay");
        // Once the warning is gone, the magma takes HP from 3 to 2.
        Assert.Equal(2, Stats.HP);

        Assert.False(Stats.inNet);                                   // 网的黑幕约3秒后散去
        Assert.Equal(0, Alpha(UI + "Mask/mask_bg"));
        Assert.Null(GameObject.Find("SpriderNet(Clone)"));
        Do("wait 1.2");
        Assert.Null(GameObject.Find("Volcano(Clone)"));             // 喷发一阵后火山消失
    }
}
