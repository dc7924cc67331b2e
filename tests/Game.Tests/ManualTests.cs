/*
 * Seeds kill counts in the saved achievements, restarts and opens the enemy manual from the menu,
 * then checks which cards are filled and how paging and closing work. A card shows its enemy only
 * when that enemy's achievement has steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Type = AchievementManager.AchievementType;

// 职责 30：怪物图鉴
public class ManualTests : World
{
    const string Cards = "Canvas/Manual/EnemyManualCardUI/ManualCards";

    [Fact]
    public void TheManualOpensPagesAndClosesShowingOnlyTheEnemiesKilled()
    {
        DataTable.Init();
        // Two bat kills and one stone fill cards 1 and 4; cards 2 and 3 stay blank.
        DataTable.GetModel<PlayerModel>().Achievements.Find(a => a.Type == Type.FiveHundredBat).Steps = 2;
        DataTable.GetModel<PlayerModel>().Achievements.Find(a => a.Type == Type.FirstStone).Steps = 1;
        DataTable.SaveModel<PlayerModel>();
        Restart();
        EnterMenu();
        var cardUI = Find("EnemyManualCardUI").GetComponent<CanvasGroup>();
        Assert.Equal(0, cardUI.alpha);

        Do("tap EnemyManualButton");
        Assert.Equal((1f, 0f), (cardUI.alpha, Find("EnemyManualButton").GetComponent<CanvasGroup>().alpha));
        Assert.Equal("蝙蝠", Text(Cards + "/ManualCard1/NameText"));
        Assert.Equal("在洞穴中来回飞行，碰到墙壁就会掉头。", Text(Cards + "/ManualCard1/InfoText"));
        Assert.Equal("bat", Find(Cards + "/ManualCard1/Image").GetComponent<Image>().sprite.name);
        Assert.Equal("", Text(Cards + "/ManualCard2/NameText"));
        Assert.Equal("", Text(Cards + "/ManualCard3/NameText"));
        Assert.Equal("岩浆石", Text(Cards + "/ManualCard4/NameText"));

        Do("tap RightButton");
        Do("tap RightButton");
        Do("tap LeftButton");
        // Right, right, left leaves the card strip one page to the right, at x -475.
        Assert.Equal(-475f, Find(Cards).transform.localPosition.x);
        Do("tap CloseButton");
        // Closing hides the cards and shows the manual button again.
        Assert.Equal((0f, 1f), (cardUI.alpha, Find("EnemyManualButton").GetComponent<CanvasGroup>().alpha));
    }
}
