/*
 * Tests the land scene, the dive into the mine and the way back up, the mine built from map data,
 * movement, rope length and depth, and pausing. Each test drives the game through Do commands and
 * checks scene names, UI texts, CanvasGroup alphas and model values. RunWorld adds shortcuts on
 * top of World: the monkey and its PlayerStats, an alpha read by path, and a count of root objects
 * by name. GoDown needs StartRun's land scene, and Fresh deletes the save folder before Restart so
 * the next run starts with no saved progress.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// 一局游戏的共用步骤：开始一局、下到矿洞、猴子与状态UI
public abstract class RunWorld : World
{
    /// <summary>
    /// Path prefix of the map info, gem counter and mask panels under the stats UI clone; tests
    /// append a child path to it.
    /// </summary>
    protected const string UI = "StatsUI(Clone)/UIControl/";
    /// <summary>
    /// Looked up again on every access, so it always reaches the current player clone after a scene
    /// change.
    /// </summary>
    protected static GameObject Monkey => Find("Player(Clone)");
    protected static PlayerStats Stats => Monkey.GetComponent<PlayerStats>();
    /// <summary>
    /// Reads the CanvasGroup alpha of the object at the path; the tests treat 1 as shown and 0 as
    /// hidden.
    /// </summary>
    protected static float Alpha(string path) { return Find(path).GetComponent<CanvasGroup>().alpha; }
    /// <summary>
    /// Counts entries of Engine.Roots() whose name matches exactly, e.g. the five Mineral1(Clone)
    /// objects of the first level.
    /// </summary>
    protected static int Count(string name) { return Engine.Roots().Count(g => g.name == name); }

    /// <summary>没有存档的全新开始。</summary>
    protected void Fresh()
    {
        // The check is needed because the folder may not exist yet; deleting it recursively before
        // Restart means the next load finds no save.
        if (System.IO.Directory.Exists(DataDir)) System.IO.Directory.Delete(DataDir, true);
        Restart();
    }

    /// <summary>技能商店买下1级技能的效果。</summary>
    protected static void Learn(int skillId)
    {
        var shop = Find("StatsUI(Clone)/SkillShop").GetComponent<SkillController>();
        var skill = shop.props.propList.Find(p => p.SkillId == skillId);
        // The level is set to 1 rather than incremented, so AdditiveSkill receives level 1 on
        // every call, unlike SkillTests.Learn.
        skill.level = 1;
        shop.AdditiveSkill(skill);
    }

    /// <summary>从主界面开始一局，点开始，碰入口下到 Level1-1；gems 为已拿到的宝石数(决定地图)。</summary>
    protected void GoDown(int gems = 0)
    {
        StartRun();
        Do("tap " + UI + "MapLevelInfo/StartButton");
        // The gem count is set after the start tap and before the entry is touched, because the
        // mine's maps are picked from it on the way down; GoDown(2) gives three listed maps in the
        // hard-mode test.
        Stats.GemNum = gems;
        Do("touch Entry Player(Clone)");
        // 1.5 seconds covers the black fade and the scene switch; the entry test finds Level1-1
        // active after 0.5 plus 1 second.
        Do("wait 1.5");
    }
}

// 职责 11-15、23：地面、下矿洞与返回、由地图数据搭出的矿洞、移动、绳长与深度、暂停
public class RunTests : RunWorld
{
    [Fact]
    public void LandSceneMakesTheRunAndAGemBroughtUpIsCountedOnce()
    {
        StartRun();
        // The results are discarded; the loop only looks up each object the land scene must
        // create.
        foreach (var made in new[] { "Player(Clone)", "StatsUI(Clone)", "BGM(Clone)", "AudioAndVibrate(Clone)", "DayBack" }) Find(made);
        Assert.Equal("第1层", Text(UI + "MapLevelInfo/LevelText"));
        Assert.Equal(1, Alpha(UI + "MapLevelInfo"));

        Do("tap " + UI + "MapLevelInfo/StartButton");
        Do("touch Entry Player(Clone)");
        Do("wait 1.5");
        // The same gem is touched twice, yet the counter below must read 1, so the second touch
        // adds nothing.
        Do("touch Gem(Clone) Player(Clone)");
        Do("touch Gem(Clone) Player(Clone)");
        Do("touch Exit Player(Clone)");
        Do("wait 2.5");
        Assert.Equal("LandScene", SceneManager.GetActiveScene().name);
        Find("NightBack");
        Assert.Equal("1", Text(UI + "Gem/Text"));
        // The saved InfiModeModel gem count has to match the gem counter text.
        Assert.Equal(1, DataTable.GetModel<InfiModeModel>()._GemNum);
        // Coming up from the first floor raises MaxMapLevel to 2, which is why the land screen
        // later reads floor 2.
        Assert.Equal(2, DataTable.GetModel<PlayerModel>().MaxMapLevel);
        Do("wait 3");
        Assert.Equal(1, Alpha("StatsUI(Clone)/SkillShop"));
        Do("tap StatsUI(Clone)/SkillShop/Return");
        Do("wait 3");
        Find("DayBack");
        Assert.Equal("第2层", Text(UI + "MapLevelInfo/LevelText"));
        Assert.Equal(1, Alpha(UI + "MapLevelInfo/StartButton"));
    }

    [Fact]
    public void EntryGoesDownBehindABlackFadeAndTheExitTakesTheMonkeyUpOnlyWhileRising()
    {
        StartRun();
        Do("tap " + UI + "MapLevelInfo/StartButton");
        Do("touch Entry Player(Clone)");
        Do("wait 0.5");
        Assert.True(Alpha(UI + "Mask/mask_bg") > 0.3f);
        Do("wait 1");
        Assert.Equal("Level1-1", SceneManager.GetActiveScene().name);
        // The land scene is unloaded, not kept underneath the mine scene.
        Assert.False(SceneManager.GetSceneByName("LandScene").isLoaded);

        Do("touch Exit Player(Clone)");          // 还在下落：出口不理会
        Do("wait 2.5");
        Assert.Equal("Level1-1", SceneManager.GetActiveScene().name);
        Do("wait 4");                            // 绳子用完，猴子上升
        Do("touch Exit Player(Clone)");
        Do("wait 2.5");
        Assert.Equal("LandScene", SceneManager.GetActiveScene().name);
        // Coming up with no gem leaves the counter at 0, yet the skill shop still opens.
        Assert.Equal("0", Text(UI + "Gem/Text"));
        Assert.Equal(1, Alpha("StatsUI(Clone)/SkillShop"));
    }

    [Fact]
    public void TheFirstLevelIsTheStartRockMapAndTheGemMap()
    {
        GoDown();
        // With 0 gems only 2001 is listed, although the 20-cell ground height shows that two
        // segments are built; the start rock segment is not in CurrentMapList.
        Assert.Equal(new[] { 2001 }, Stats.CurrentMapList);
        Assert.Equal(5, Count("Mineral1(Clone)"));
        Assert.Equal(1, Count("Flyenemy(Clone)"));
        Assert.Equal(1, Count("Groundenemy(Clone)"));
        Assert.Equal(1, Count("Gem(Clone)"));
        Assert.Equal(20, Find("Grid/Ground").GetComponent<UnityEngine.Tilemaps.Tilemap>().cellBounds.size.y);   // 两段各10格高
        Assert.Equal(1, Find("Flyenemy(Clone)").GetComponent<EnemyControl>().Hp);       // 敌人属性表：蝙蝠1血、蜘蛛2血
        Assert.Equal(2, Find("Groundenemy(Clone)").GetComponent<EnemyControl>().Hp);
        // Two segments are too few for the 20 m milestone, and a first dive has no last-depth
        // line.
        Assert.Equal(0, Count("Milestone(Clone)"));
        Assert.Equal(0, Count("LastDepthLine(Clone)"));
    }

    [Fact]
    public void HardModePicksMapsFromThePoolByGemsHeldAndLevelModeFollowsTheOrder()
    {
        // 2颗宝石：起始石头图、3号池里不重复的两张、宝石图；4段地图才有20米的里程碑
        Random.InitState(3);
        // With seed 3 and 2 gems, three maps are listed: two distinct picks from 1001 to 1003,
        // then 2001; with the start segment that makes the four segments the milestone needs.
        GoDown(2);
        var maps = Stats.CurrentMapList;
        Assert.Equal(3, maps.Count);
        Assert.NotEqual(maps[0], maps[1]);
        Assert.All(maps.Take(2), id => Assert.Contains(id, new[] { 1001, 1002, 1003 }));
        Assert.Equal(2001, maps[2]);
        Assert.Equal("20m", Find("Milestone(Clone)/Text").GetComponent<TextMesh>().text);

        // 宝石再多也只用最高的池，相邻两张不重复
        Fresh();
        // 9 gems give ten listed maps; only neighbours are checked against each other, so a map
        // may recur further apart.
        GoDown(9);
        maps = Stats.CurrentMapList;
        Assert.Equal(10, maps.Count);
        Assert.Contains(1003, maps);
        Assert.All(Enumerable.Range(1, 8), i => Assert.NotEqual(maps[i - 1], maps[i]));

        // 关卡模式：按 levelandmaporder 的第2关拼 1999、1002、1003、2001
        Fresh();
        // This part never taps the start button; PlayerToSetLevel is set to 2 before the entry is
        // touched, so the maps follow the level-2 order.
        StartRun();
        Stats.PlayerToSetLevel = 2;
        Do("touch Entry Player(Clone)");
        Do("wait 1.5");
        Assert.Equal(2, Count("Tortoiseenemy(Clone)"));
        Assert.Equal(1, Count("Volcano(Clone)"));
        Assert.Equal(1, Count("SpriderNet(Clone)"));
        Do("touch Tortoiseenemy(Clone) Player(Clone) Stay");
        Assert.Equal(2, Stats.HP);
    }

    // 职责 14：移动
    [Fact]
    public void KeysTurnAndMoveTheMonkeyOnlyAfterStart()
    {
        StartRun();
        // The starting x is kept to compare against after each key.
        float x = Monkey.transform.position.x;
        Do("key A 0.3");                         // 还没点开始：猴子不动
        Assert.Equal(x, Monkey.transform.position.x);
        Do("tap " + UI + "MapLevelInfo/StartButton");
        Do("key D 0.3");
        // 0.3 seconds of D must carry the monkey more than half a unit to the right.
        Assert.True(Monkey.transform.position.x > x + 0.5f);
        Assert.Equal(-1, Skeleton.ScaleX);       // 朝右
        Do("key LeftArrow 0.3");
        // After the left arrow only the sign of the velocity is checked, not the distance covered.
        Assert.True(Monkey.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Equal(1, Skeleton.ScaleX);        // 朝左
    }

    /// <summary>
    /// Read fresh from the monkey's SkeletonMecanim on each use; its ScaleX gives the facing.
    /// </summary>
    static Spine.Skeleton Skeleton => Monkey.GetComponent<Spine.Unity.SkeletonMecanim>().skeleton;

    [Fact]
    public void OnScreenInputMovesTheMonkeySpeedsAreLimitedAndTheGroundIsChecked()
    {
        GoDown();
        var body = Monkey.GetComponent<Rigidbody2D>();
        var control = Monkey.GetComponent<Playercontrol>();
        // Right after going down the monkey falls at the limit: the vertical speed is within 0.2
        // of -DSpeedLimit.
        Assert.InRange(body.velocity.y, -control.DSpeedLimit - 0.2f, -control.DSpeedLimit + 0.2f);

        // 滑动条：拖到最左
        Find("InputScrollBar(Clone)/ScrollBar").GetComponent<UnityEngine.UI.Slider>().value = -1;
        Do("wait 0.1");
        // A slider value of -1 gives exactly -HSpeedLimit, compared to 3 decimals.
        Assert.Equal(-control.HSpeedLimit, body.velocity.x, 3);
        Assert.Equal(1, Skeleton.ScaleX);
        // The slider goes back to 0 so it does not push the monkey during the tap-area part.
        Find("InputScrollBar(Clone)/ScrollBar").GetComponent<UnityEngine.UI.Slider>().value = 0;

        // T 换成左右点击区域：按住右半边向右，松开后停下
        Do("key T");
        var area = Find("InputScrollBar(Clone)/InputArea");
        // The press lands 10 pixels from the right edge, in the right half; the same event object
        // is reused for the release.
        var press = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(Screen.width - 10, 10) };
        UnityEngine.EventSystems.ExecuteEvents.Execute(area, press, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
        Do("wait 0.5");
        Assert.True(body.velocity.x > 0);
        Assert.Equal(-1, Skeleton.ScaleX);
        UnityEngine.EventSystems.ExecuteEvents.Execute(area, press, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
        Do("wait 0.5");
        // Releasing must stop the horizontal motion completely, not just slow it.
        Assert.Equal(0, body.velocity.x);

        // 落在地面格子上：着地；上升的速度也有上限
        var ground = Find("Grid/Ground").GetComponent<UnityEngine.Tilemaps.Tilemap>();
        // Scans column 0 from y = -30 to 9 for the first ground tile with no tile directly above
        // it, the top of the lowest surface in that range; First throws if there is none.
        var cell = Enumerable.Range(-30, 40).Select(y => new Vector3Int(0, y, 0)).First(c => ground.HasTile(c) && !ground.HasTile(new Vector3Int(0, c.y + 1, 0)));
        // The monkey is put half a cell across and 1.2 units above the cell's corner and stopped,
        // so one short wait lands it.
        Monkey.transform.position = ground.CellToWorld(cell) + new Vector3(0.5f, 1.2f, 0);
        body.velocity = Vector2.zero;
        Do("wait 0.02");
        Assert.True(control.isGrounded);
        Assert.True(Monkey.GetComponent<Animator>().GetBool("isGround"));
        // Touching the gem starts the rise; 2 seconds later the upward speed must be within 0.2 of
        // USpeedLimit.
        Do("touch Gem(Clone) Player(Clone)");
        Do("wait 2");
        Assert.InRange(body.velocity.y, control.USpeedLimit - 0.2f, control.USpeedLimit + 0.2f);
        control.uping = false;                   // 上升结束(回到地面时)：不会突然以最大速度下坠
        Do("wait 0.02");
        Assert.True(body.velocity.y > 0);
    }

    // 职责 15：绳长与深度
    [Fact]
    public void WhenTheRopeRunsOutTheMonkeyIsWarnedAndRisesAndTheDeepestPointIsShownNextTime()
    {
        GoDown();
        Assert.True(Stats.Depth > 0);
        // RestDepth is the rope that is left: DepthRecord minus the current Depth.
        Assert.Equal(Stats.DepthRecord - Stats.Depth, Stats.RestDepth);
        float y = Monkey.transform.position.y;                      // 绳子连到猴子，镜头跟着往下
        // The rope's second point sits 0.5 above the monkey's y, to 3 decimals.
        Assert.Equal(y + 0.5f, Find("Player(Clone)/Rope").GetComponent<LineRenderer>().positions[1].y, 3);
        // While descending, the camera stays 2 to 3 units below the monkey.
        Assert.InRange(Camera.main.transform.position.y, y - 3, y - 2);
        while (!Monkey.GetComponent<Playercontrol>().uping) Do("wait 0.1");
        // Once the rise begins, the warning panel is fully shown.
        Assert.Equal(1, Alpha("StatsUI(Clone)/WarnningPanel"));
        float deepest = DataTable.GetModel<InfiModeModel>().LastDepthRecord;
        // The saved deepest point is within half a unit of where the monkey turned.
        Assert.InRange(deepest, Monkey.transform.position.y - 0.5f, Monkey.transform.position.y + 0.5f);
        Do("wait 2");
        Assert.True(Monkey.GetComponent<Rigidbody2D>().velocity.y > 0);

        Do("touch Exit Player(Clone)");
        Do("wait 3");
        Do("tap StatsUI(Clone)/SkillShop/Return");
        Do("tap " + UI + "MapLevelInfo/StartButton");
        Do("touch Entry Player(Clone)");
        Do("wait 1.5");
        // On the next dive the last-depth line sits exactly at the recorded deepest y.
        Assert.Equal(deepest, Find("LastDepthLine(Clone)").transform.position.y);
    }

    [Fact]
    public void AShallowerDiveKeepsTheDeeperRecordAndDepthCountsBackWhileRising()
    {
        StartRun();
        // A record of -100 set before this dive must still be -100 when the dive turns, so the
        // shallower turning point does not overwrite it.
        DataTable.GetModel<InfiModeModel>().LastDepthRecord = -100;
        Do("tap " + UI + "MapLevelInfo/StartButton");
        Do("touch Entry Player(Clone)");
        while (!Monkey.GetComponent<Playercontrol>().uping) Do("wait 0.1");
        Assert.Equal(-100, DataTable.GetModel<InfiModeModel>().LastDepthRecord);
        float depth = Stats.Depth;
        Do("wait 3");
        // While rising, Depth drops by more than 5 within 3 seconds.
        Assert.True(Stats.Depth < depth - 5);
    }

    // 职责 23：暂停、继续、回主界面
    [Fact]
    public void PauseStopsTimeContinueResumesAndHomeAsksThenSettlesTheRun()
    {
        GoDown();
        Do("tap StatsUI(Clone)/Pause/PauseBtn");
        Assert.Equal(1, Alpha("StatsUI(Clone)/Pause/Panel"));
        var y = Monkey.transform.position.y;
        Do("wait 1");
        // With the pause panel open, the monkey's y stays the same for a whole second.
        Assert.Equal(y, Monkey.transform.position.y);
        Do("tap StatsUI(Clone)/Pause/Panel/PausePanel/Continue");
        Assert.Equal(0, Alpha("StatsUI(Clone)/Pause/Panel"));
        Do("wait 0.2");
        Assert.True(Monkey.transform.position.y < y);

        Do("tap StatsUI(Clone)/Pause/PauseBtn");
        Do("tap StatsUI(Clone)/Pause/Panel/PausePanel/Home");
        Assert.Equal(1, Alpha("StatsUI(Clone)/Pause/Panel/TipsPanel"));
        // The first Home only asks; the Home on the tips panel confirms.
        Do("tap StatsUI(Clone)/Pause/Panel/TipsPanel/Home");
        Do("wait 3");
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        // After going home the saved run is no longer marked as being played, and time runs at
        // scale 1 in the start scene.
        Assert.False(DataTable.GetModel<InfiModeModel>()._Gaming);
        Assert.Equal(1, Time.timeScale);
    }
}
