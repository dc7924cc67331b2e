// 一局游戏一侧：地面(LandScene)、矿洞(Level1-1)、EventSystemScene 三个场景，以及它们的脚本用 Resources.Load 取的预制体。
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers the in-run scenes and the prefabs the run scripts load by Resources path; like
    /// RegisterMenu, it only stores builders.
    /// </summary>
    static partial void RegisterRun()
    {
        // Both level scenes are built by the static methods below; EventSystemScene holds nothing
        // but an EventSystem.
        Engine.RegisterScene("LandScene", LandScene);
        Engine.RegisterScene("Level1-1", Level);
        Engine.RegisterScene("EventSystemScene", () => Build.Go("EventSystem", null, null, typeof(EventSystem)));

        Engine.RegisterPrefab("Prefabs/Player", Player);
        Engine.RegisterPrefab("Prefabs/StatsUI", StatsUI);
        Engine.RegisterPrefab("Prefabs/InputScrollBar", InputScrollBar);
        // Each enemy prefab is the shared Enemy body plus one behaviour type: Flyenemy,
        // Groundenemy, HedgehogEnemy for the Tortoiseenemy prefab, and GargoylEnemy, which also
        // gets a Fire trigger child.
        Engine.RegisterPrefab("Prefabs/Flyenemy", () => Enemy("Flyenemy", typeof(Flyenemy)));
        Engine.RegisterPrefab("Prefabs/Groundenemy", () => Enemy("Groundenemy", typeof(Groundenemy)));
        Engine.RegisterPrefab("Prefabs/Tortoiseenemy", () => Enemy("Tortoiseenemy", typeof(HedgehogEnemy)));
        Engine.RegisterPrefab("Prefabs/Gargoylenemy", () =>
        {
            var g = Enemy("Gargoylenemy", typeof(GargoylEnemy));
            Trigger("Fire", g.transform, null, typeof(Animator), typeof(Fire));
            return g;
        });
        Engine.RegisterPrefab("Prefabs/Mineral1", () =>
        {
            // Mineral1 is solid, because its CircleCollider2D is not a trigger. It is tagged
            // Mineral, has type set to 1 and has a DIamondPoint child.
            var m = Build.Go("Mineral1", null, "Mineral", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(MineralControl));
            m.GetComponent<MineralControl>().type = 1;
            Build.Go("DIamondPoint", m.transform);
            return m;
        });
        Engine.RegisterPrefab("Prefabs/Gem", () => Trigger("Gem", null, "Gem", typeof(GemControl)));
        Engine.RegisterPrefab("Prefabs/AdventureTrigger", () => Trigger("AdventureTrigger", null, null, typeof(AdventureTrigger)));
        Engine.RegisterPrefab("Prefabs/SpriderNet", () => Trigger("SpriderNet", null, null, typeof(SpriderNet)));
        Engine.RegisterPrefab("Prefabs/Volcano", () =>
        {
            // The volcano and its Magma child are separate triggers, so contact with each is
            // reported on its own object.
            var v = Trigger("Volcano", null, null, typeof(SpriteRenderer), typeof(VolcanoControl));
            Trigger("Magma", v.transform, null, typeof(MagmaHurt));
            return v;
        });
        Engine.RegisterPrefab("Prefabs/Remind", () => Build.Go("Remind", null, null, typeof(SpriteRenderer), typeof(RemindControl)));
        Engine.RegisterPrefab("Prefabs/Milestone", () =>
        {
            var m = Build.Go("Milestone", null, null, typeof(MilestoneControl));
            Build.Go("Text", m.transform, null, typeof(TextMesh));
            return m;
        });
        Engine.RegisterPrefab("Prefabs/LastDepthLine", () => Build.Go("LastDepthLine"));
        Engine.RegisterPrefab("Prefabs/Diamond", () => Trigger("Diamond", null, null, typeof(Diamond)));
        Engine.RegisterPrefab("Prefabs/Banana", () => Trigger("Banana", null, null, typeof(Banana)));
        Engine.RegisterPrefab("Prefabs/DoubleItem", () =>
        {
            // DoubleItem is only a holder for two child points, Point1 and Point2.
            var d = Build.Go("DoubleItem");
            Build.Go("Point1", d.transform);
            Build.Go("Point2", d.transform);
            return d;
        });
        Engine.RegisterPrefab("Prefabs/DepthUpdate", () =>
        {
            var d = Build.Ui("DepthUpdate", null, typeof(CanvasGroup));
            Build.Label("Text", d.transform);
            return d;
        });
        Engine.RegisterPrefab("Prefabs/MineralBreak", () => Build.Go("MineralBreak", null, null, typeof(Animator)));
        // BloodSlider is a UI slider with its own CanvasGroup and BloodSlider script.
        Engine.RegisterPrefab("Prefabs/BloodSlider", () => Build.Ui("BloodSlider", null, typeof(CanvasGroup), typeof(Slider), typeof(BloodSlider)));
        Engine.RegisterPrefab("Prefabs/OwnedSkillicon", () =>
        {
            var icon = Build.Btn("OwnedSkillicon", null).gameObject;
            // 空图标是透明的：SkillController 填入技能时才把 alpha 设为 1
            var canvasGroup = icon.AddComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            // With blocksRaycasts off, pointer rays pass through the empty icon, so it cannot be
            // tapped until that is switched back on.
            canvasGroup.blocksRaycasts = false;
            icon.AddComponent<OwnedSkillButton>();
            Build.Ui("Image", icon.transform, typeof(Image));
            return icon;
        });
        Engine.RegisterPrefab("Prefabs/Item", () => Build.Ui("Item", null, typeof(Image), typeof(CanvasGroup)));
        Engine.RegisterPrefab("Prefabs/FlyDia", () => Build.Go("FlyDia"));
    }

    static void LandScene()
    {
        MainCamera();
        // LoadStart's DayBack and NightBack are set straight from the two UI backgrounds built
        // here.
        var control = Build.Go("GameControl", null, null, typeof(UpdateFrames), typeof(LoadStart), typeof(SceneControl)).GetComponent<LoadStart>();
        control.DayBack = Build.Ui("DayBack", null, typeof(BGHWR));
        control.NightBack = Build.Ui("NightBack", null, typeof(BGHWR));
        // Entry gets a trigger collider, so the monkey reaches it through the host's touch
        // command.
        Trigger("Entry", null, null, typeof(Entry));
    }

    static void Level()
    {
        MainCamera();
        var grid = Build.Go("Grid", null, null, typeof(Mapcontrol)).transform;
        // Of the three tilemaps, only Ground and Spikes get colliders. Ground also joins the
        // Ground layer, and the Spikes collider is a trigger, so spikes report contact instead of
        // blocking. Background has no collider.
        Build.Go("Ground", grid, "Ground", typeof(Tilemap), typeof(TilemapCollider2D)).layer = LayerMask.NameToLayer("Ground");
        Build.Go("Background", grid, "Background", typeof(Tilemap));
        Build.Go("Spikes", grid, "Spikes", typeof(Tilemap), typeof(TilemapCollider2D), typeof(Spikes)).GetComponent<Collider2D>().isTrigger = true;
        Build.Go("GameControl", null, null, typeof(ReadJsonToCreate));
        Build.Go("Startpoint", null, null, typeof(Startpoint));
        Trigger("Exit", null, null, typeof(Exit));
    }

    static void MainCamera()
    {
        // The camera sits at z -10, in front of sprites at z 0. Unlike the menu's local helper, it
        // also carries CameraSizeControl and CameraControl.
        Build.Go("Main Camera", null, "MainCamera", typeof(Camera), typeof(CameraSizeControl), typeof(CameraControl)).transform.position = new Vector3(0, 0, -10);
    }

    // 带触发碰撞体的物体：猴子碰到的东西（接触由宿主的 touch 送来）
    static GameObject Trigger(string name, Transform parent, string tag, params Type[] components)
    {
        // The BoxCollider2D is added after the given components and made a trigger, so these
        // objects report overlaps and never block movement.
        var g = Build.Go(name, parent, tag, components);
        g.AddComponent<BoxCollider2D>().isTrigger = true;
        return g;
    }

    static GameObject Enemy(string name, Type kind)
    {
        // The behaviour type is added last, after EnemyStats and EnemyControl; the Enemy tag and
        // layer are the same for all four kinds.
        var e = Build.Go(name, null, "Enemy", typeof(CircleCollider2D), typeof(Animator), typeof(SkeletonMecanim), typeof(MeshRenderer), typeof(EnemyStats), typeof(EnemyControl), kind);
        e.layer = LayerMask.NameToLayer("Enemy");
        return e;
    }

    static GameObject Player()
    {
        // Unlike the trigger objects, the player has a Rigidbody2D and a solid capsule, with both
        // its tag and layer set to Player.
        var p = Build.Go("Player", null, "Player", typeof(Rigidbody2D), typeof(CapsuleCollider2D), typeof(Animator), typeof(SkeletonMecanim),
            typeof(MeshRenderer), typeof(PlayerStats), typeof(Playercontrol));
        p.layer = LayerMask.NameToLayer("Player");
        p.GetComponent<PlayerStats>().hurtcdtime = 2f;   // 受伤后的无敌时间：技能"延长到2.5/3/3.5秒"之前是2秒
        // The player's children are a trigger area for the downward attack, an empty SkillPack,
        // the Hook tagged Hook, and a Rope drawn by DrawLine.
        Trigger("DownAttackCheckArea", p.transform, null, typeof(DownAttackCheck));
        Build.Go("SkillPack", p.transform);
        Build.Go("Hook", p.transform, "Hook", typeof(Hookcontrol));
        Build.Go("Rope", p.transform, null, typeof(LineRenderer), typeof(DrawLine));
        return p;
    }

    // 屏幕输入：带标签的滑动条(UIinputController)和左右点击区域，两者在同一个根下
    static GameObject InputScrollBar()
    {
        var root = Build.Ui("InputScrollBar", null);
        // The InputScrollBar tag is how UIinputArea finds this UIinputController in Start, so the
        // tag must be on ScrollBar, not on the root.
        Build.Ui("ScrollBar", root.transform, typeof(CanvasGroup), typeof(Slider), typeof(UIinputController)).tag = "InputScrollBar";
        // A Unity slider defaults to a range of 0 to 1; lowering the minimum gives -1 to 1, with
        // the default value 0 in the middle.
        root.transform.Find("ScrollBar").GetComponent<Slider>().minValue = -1;   // 检视面板值：向左拖到 -1，向右到 1
        Build.Ui("InputArea", root.transform, typeof(CanvasGroup), typeof(UIinputArea));
        return root;
    }

    // 跨场景保留的游戏UI：状态(UIControl)、技能商店、奇遇、暂停、提示、飘字画布
    static GameObject StatsUI()
    {
        var root = Build.Go("StatsUI", null, "StatsUI");
        var ui = Build.Ui("UIControl", root.transform, typeof(UIControl)).transform;
        // The health text ends up at StatsUI/UIControl/Stats/HP/Text.
        Build.Label("Text", Build.Ui("HP", Build.Ui("Stats", ui).transform).transform);
        // Diamond and Gem are twin counters, each with a Text label and an Image.
        foreach (var counter in new[] { "Diamond", "Gem" })
        {
            var t = Build.Ui(counter, ui).transform;
            Build.Label("Text", t);
            Build.Ui("Image", t);
        }
        var info = Build.Ui("MapLevelInfo", ui, typeof(CanvasGroup)).transform;
        Build.Label("LevelText", info);
        Build.Btn("StartButton", info).gameObject.AddComponent<CanvasGroup>();
        var settle = Build.Ui("SettlePanel", ui, typeof(CanvasGroup)).transform;
        Build.Btn("Home", settle);
        Build.Label("LevelText", settle);
        Build.Label("GemText", settle);
        var mask = Build.Ui("Mask", ui, typeof(CanvasGroup), typeof(MaskController)).transform;
        mask.GetComponent<MaskController>().flashSpeed = 20f;   // 检视面板值：死亡时遮罩约1秒收拢
        // Both Mask children are UI objects here, unlike the StartScene mask, where mask_bg is a
        // plain object.
        Build.Ui("mask_bg", mask, typeof(CanvasGroup));
        Build.Ui("mask_al", mask, typeof(CanvasGroup));
        Build.Ui("DropItems", ui, typeof(DropItemController));

        var shop = Build.Ui("SkillShop", root.transform, typeof(CanvasGroup), typeof(SkillController));
        shop.tag = "SkillController";
        Build.Btn("Return", shop.transform);
        Build.Ui("Icons", Build.Ui("LearnedSkills", shop.transform).transform);
        for (int i = 0; i < 3; i++)
        {
            // The three slots are named PropButton, PropButton1 and PropButton2, but they all
            // share the PropButton tag.
            var prop = Build.Btn(i == 0 ? "PropButton" : "PropButton" + i, shop.transform).gameObject; // 同名按钮在输入里分不开
            prop.tag = "PropButton";
            prop.AddComponent<CanvasGroup>();
            prop.AddComponent<SkillButton>();
            Build.Ui("name", prop.transform, typeof(Image));
            Build.Ui("icon", prop.transform, typeof(Image));
            Build.Label("text", Build.Ui("cost", prop.transform).transform);
            Build.Label("describe", prop.transform);
            Build.Label("level", prop.transform);
        }

        var adventure = Build.Ui("Adventure", root.transform, typeof(CanvasGroup), typeof(AdventureController));
        adventure.tag = "AdventureController";
        var panel = Build.Ui("Panel", adventure.transform).transform;
        Build.Label("Text", panel);
        foreach (var button in new[] { "LeftButton", "RightButton", "MidButton" })
            Build.Btn(button, panel).gameObject.AddComponent<CanvasGroup>();

        // Continue and Home exist in both PausePanel and TipsPanel, so a bare name is ambiguous; a
        // full path such as StatsUI/Pause/Panel/TipsPanel/Home is needed.
        var pause = Build.Ui("Pause", root.transform, typeof(PausePanel)).transform;
        Build.Btn("PauseBtn", pause);
        var pausePanel = Build.Ui("Panel", pause, typeof(CanvasGroup)).transform;
        var choices = Build.Ui("PausePanel", pausePanel).transform;
        Build.Btn("Continue", choices);
        Build.Btn("Home", choices);
        var tipsPanel = Build.Ui("TipsPanel", pausePanel, typeof(CanvasGroup)).transform;
        Build.Btn("Continue", tipsPanel);
        Build.Btn("Home", tipsPanel);

        var warnning = Build.Ui("WarnningPanel", root.transform, typeof(CanvasGroup), typeof(WarnningPanel)).transform;
        Build.Ui("Face", warnning, typeof(Image));
        // This Text is an Image, not a label, unlike the Text under Tips below.
        Build.Ui("Text", warnning, typeof(Image));
        Build.Label("Text", Build.Ui("Tips", root.transform, typeof(CanvasGroup), typeof(TipsShow)).transform);
        // FlowTextCanvas gets its own Canvas and the FlowTextCanvas tag, and BloodSliderPanel sits
        // under it.
        var flowText = Build.Go("FlowTextCanvas", root.transform, "FlowTextCanvas", typeof(Canvas), typeof(FlowTextCanvasUpdateWorldCamera));
        Build.Ui("BloodSliderPanel", flowText.transform);
        return root;
    }
}
