// 菜单一侧：入口（登录）、加载、主界面三个场景，以及它们的脚本用 Resources.Load 取的预制体。
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Nothing is built while registering: each scene or prefab is a lambda stored with Engine
    /// under the name the game's scripts load it by. Every build therefore makes fresh objects and
    /// calls these local helpers again.
    /// </summary>
    static partial void RegisterMenu()
    {
        // The MainCamera tag is what Camera.main looks up, and the login path reaches the
        // EntranceScene component through Camera.main. This local helper hides the static
        // MainCamera in RunScenes, which also adds camera scripts.
        GameObject MainCamera() => Build.Go("Main Camera", null, "MainCamera", typeof(Camera));

        // TipsCall 按标签找 TipsPlane 下的 Tips；TipsShow 取子物体 Text
        void TipsPlane() => Build.Label("Text", Build.Ui("Tips", Build.Go("TipsPlane", null, "TipsPlane").transform, typeof(CanvasGroup), typeof(TipsShow)).transform);

        Engine.RegisterScene("EntranceScene", () =>
        {
            var canvas = Build.Go("Canvas").transform;
            // The two login buttons are handed to TapTapManager's fields directly, as an inspector
            // would set them, while the buttons themselves sit on the Canvas.
            var tap = Build.Go("TapTapManager").AddComponent<TapTapManager>();
            tap.LoginBtn = Build.Btn("LoginBtn", canvas);
            tap.AnonymouslyBtn = Build.Btn("AnonymouslyBtn", canvas);
            // TapTapManager 登录后用 Camera.main.GetComponent<EntranceScene>() 开始游戏
            MainCamera().AddComponent<EntranceScene>().StartGameBtn = Build.Btn("StartGameBtn", canvas);
            // TipsPlane is built again in StartScene because each scene builder makes only its own
            // objects; TipsCall finds it by the TipsPlane tag.
            TipsPlane();
        });

        Engine.RegisterScene("LoadingScene", () =>
        {
            // The LoadingScene component sits on the Canvas root, and the bar's Image ends up at
            // Canvas/Panel/FilledBarBG/FilledBar.
            var loading = Build.Go("Canvas", null, null, typeof(LoadingScene)).transform;
            var barBG = Build.Go("FilledBarBG", Build.Go("Panel", loading).transform).transform;
            Build.Ui("FilledBar", barBG, typeof(Image));
        });

        Engine.RegisterScene("StartScene", () =>
        {
            MainCamera();
            Build.Go("EventSystem", null, null, typeof(EventSystem));
            TipsPlane();
            var ui = Build.Go("Canvas").transform;
            // The scale is computed once while building, so Screen.height must already hold the
            // phone height; Program.Main sets it before any scene loads. With a height of 1920 the
            // scale is 10/1920, about 0.0052, so 1920 pixels span 10 world units, the full height
            // an orthographic size of 5 shows.
            ui.localScale = Vector3.one * 10f / Screen.height; // 相机画布：像素按正交相机（半高 5）缩成世界单位
            var panel = Build.Ui("Panel", ui).transform;

            // 探险页：地图按钮、地图介绍、开始按钮
            var tanxian = Build.Go("Tanxian", panel, null, typeof(TanxianUI)).transform;
            var mapBtn = Build.Go("MapBtn", tanxian).transform;
            var mapPics = Build.Go("Pics", tanxian).transform;
            // Each map name yields a pair matched only by prefix: MapBtn/conglinBtn with a monpic
            // child, and Pics/conglinPic holding Text and MaxRecord labels. The same holds for
            // xueshan and didi.
            foreach (var map in new[] { "conglin", "xueshan", "didi" })
            {
                Build.Go("monpic", Build.Btn(map + "Btn", mapBtn).transform);
                var pic = Build.Go(map + "Pic", mapPics).transform;
                Build.Label("Text", pic);
                Build.Label("MaxRecord", pic);
            }
            Build.Btn("startBtn", mapBtn);
            Build.Btn("Moment", tanxian);

            // 强化页：四件装备、升级按钮、说明文字
            var qianghua = Build.Go("Qianghua", panel, null, typeof(QHStats)).transform;
            var btns = Build.Go("Btns", qianghua).transform;
            // Each of the four gear buttons gets its own Animator and a dengji label.
            foreach (var name in new[] { "upleftbtn", "uprightbtn", "downleftbtn", "downrightbtn" })
            {
                var gear = Build.Btn(name, btns);
                gear.gameObject.AddComponent<Animator>();
                Build.Label("dengji", gear.transform);
            }
            var up = Build.Btn("upgradebtn", btns).transform;
            Build.Btn("CantUp", up);
            Build.Go("RemindUI", up);
            // typeSprite is kept because QHBtns.TypeSprite is set from it below, and its parent
            // Pics is where the Monkey goes next.
            var typeSprite = Build.Ui("typesprite", Build.Go("Pics", qianghua).transform, typeof(Image));
            // 强化页上的猴子（UI 骨骼动画），缺骨骼数据时由 ReloadMonkeyUIAssetData 补上
            Build.Ui("Monkey", typeSprite.transform.parent, typeof(Spine.Unity.SkeletonGraphic), typeof(ReloadMonkeyUIAssetData));
            var texts = Build.Go("Texts", qianghua).transform;
            foreach (var name in new[] { "jieshaowenan", "owngemText", "needgemText" }) Build.Label(name, texts);
            var levelText = Build.Go("LevelText", texts).transform;
            foreach (var name in new[] { "dengjishuzhi", "dengji", "shuzhi" }) Build.Label(name, levelText);

            Build.Ui("LoadSlider", ui, typeof(Slider));

            // 宝石与体力，及加体力、加宝石的弹窗
            var stats = Build.Go("StatsText", ui, null, typeof(StatsText)).transform;
            Build.Label("GemNumText", stats);
            // CDText is nested under the TiliText label, not directly under StatsText.
            Build.Label("CDText", Build.Label("TiliText", stats).transform);
            var background = Build.Go("Background", stats).transform;
            foreach (var name in new[] { "Gem", "Tili" })
            {
                var item = Build.Go(name, background).transform;
                Build.Go("Image", item);
                Build.Btn("Add", item);
            }
            var tanChuang = Build.Ui("TanChuang", stats, typeof(Image), typeof(TanChuang)).transform;
            Build.Go("CantClick", tanChuang);
            foreach (var name in new[] { "AddTili", "AddGem" })
                Build.Btn("CloseBtn", Build.Go(name, tanChuang, null, typeof(Animator), typeof(TCAnimationEvent)).transform);
            // tanChuang.Find only sees children the loop above has made, so AddTili and AddGem
            // must exist before this line and the next loop.
            Build.Btn("AddBtn", tanChuang.Find("AddTili"));
            foreach (var name in new[] { "AddOne", "AddThree", "AddFive", "AddEight" })
            {
                // Each of the four rows gets its own AddBtn, so together with the one under
                // AddTili there are five objects named AddBtn. A bare name reaches only one of
                // them; the host's NAME#n form or a full path picks the others.
                var row = Build.Go(name, tanChuang.Find("AddGem")).transform;
                Build.Btn("AddBtn", row);
                Build.Label("RestText", row);
            }

            // QHBtns goes on Btns, not on Qianghua, and is attached last so that its fields can
            // point at objects built above. Gem/Image exists only because of the Gem and Tili
            // loop.
            var qhBtns = btns.gameObject.AddComponent<QHBtns>();
            qhBtns.gem = background.Find("Gem/Image").gameObject;
            qhBtns.LevelText = levelText.gameObject;
            qhBtns.TypeSprite = typeSprite;

            // 页签：强化、探险、成就
            var modelBtn = Build.Go("ModelBtn", ui, null, typeof(ModelBtn)).transform;
            // Only the strengthen and explore tabs get Animators; chengjiuBtn gets none, and
            // Chengjiu is an empty object.
            Build.Btn("qianghuaBtn", modelBtn).gameObject.AddComponent<Animator>();
            Build.Btn("tanxianBtn", modelBtn).gameObject.AddComponent<Animator>();
            Build.Btn("chengjiuBtn", modelBtn);
            Build.Go("Chengjiu", ui);

            // 怪物图鉴：打开按钮与图鉴界面（左右翻页、关闭），enemymanuals.json 的每种怪物一张卡
            var manual = Build.Go("Manual", ui, null, typeof(ManualCardList)).transform;
            Build.Btn("EnemyManualButton", manual).gameObject.AddComponent<CanvasGroup>();
            var manualUI = Build.Ui("EnemyManualCardUI", manual, typeof(CanvasGroup)).transform;
            var cards = Build.Ui("ManualCards", manualUI).transform;
            // There are four fixed card slots, ManualCard1 to ManualCard4, each with an Image plus
            // NameText and InfoText labels.
            for (int i = 1; i <= 4; i++)
            {
                var card = Build.Ui("ManualCard" + i, cards, typeof(ManualCard)).transform;
                Build.Ui("Image", card, typeof(Image));
                Build.Label("NameText", card);
                Build.Label("InfoText", card);
            }
            foreach (var name in new[] { "LeftButton", "RightButton", "CloseButton" }) Build.Btn(name, manualUI);

            // 新手引导的遮罩：点击经 EventPermeate 穿透到被照亮的按钮
            var mask = Build.Go("Mask", ui, null, typeof(CanvasGroup), typeof(EventPermeate), typeof(MaskController)).transform;
            Build.Go("mask_bg", mask, null, typeof(CanvasGroup));
            Build.Ui("mask_al", mask, typeof(CanvasGroup));

            Build.Go("SoundSetting", ui, null, typeof(Toggle), typeof(SoundSetting));
            // StartSceneUI is added last, so mask.GetComponent finds the MaskController the Mask
            // was built with above.
            ui.gameObject.AddComponent<StartSceneUI>().maskController = mask.GetComponent<MaskController>();
        });

        // Resources.Load returns null for a missing clip, which leaves that BGMController field
        // empty instead of failing the build.
        Engine.RegisterPrefab("Prefabs/BGM", () =>
        {
            var bgm = Build.Go("BGM", null, "BGM", typeof(AudioSource)).AddComponent<BGMController>();
            bgm.MainBGM = Resources.Load<AudioClip>("Audio/BGM/MainBGM");
            bgm.DownBGM = Resources.Load<AudioClip>("Audio/BGM/DownBGM");
            bgm.UpBGM = Resources.Load<AudioClip>("Audio/BGM/UpBGM");
            bgm.StartSceneBGM = Resources.Load<AudioClip>("Audio/BGM/StartSceneBGM");
            return bgm.gameObject;
        });
        // 常驻（PhoneVibrate 让它跨场景保留），TA 埋点也挂在这里
        Engine.RegisterPrefab("Prefabs/AudioAndVibrate", () => Build.Go("AudioAndVibrate", null, "AudioAndVibrate", typeof(AudioController), typeof(PhoneVibrate), typeof(TA)));
        Engine.RegisterPrefab("Prefabs/FlyItems", () => Build.Go("FlyItems", null, null, typeof(FlyItems)));
        Engine.RegisterPrefab("Prefabs/FlyEnergy", () => Build.Go("FlyEnergy"));
        Engine.RegisterPrefab("Prefabs/FlyGem", () => Build.Go("FlyGem"));

        // 弹窗：关闭动画结束时的动画事件 DestroyYON 销毁自己
        GameObject Window(string name)
        {
            // Both dialog prefabs below rely on Window creating the Background child, because they
            // look it up with Find to add their own labels.
            var window = Build.Go(name, null, null, typeof(Animator), typeof(Destroythis));
            var background = Build.Go("Background", window.transform).transform;
            Build.Btn("yes", background);
            Build.Btn("no", background);
            return window;
        }
        Engine.RegisterPrefab("Prefabs/YesOrNo", () =>
        {
            var window = Window("YesOrNo");
            Build.Label("Text", window.transform.Find("Background"));
            return window;
        });
        Engine.RegisterPrefab("Prefabs/UnFinishGame", () =>
        {
            var window = Window("UnFinishGame");
            var describe = Build.Go("SecondDescribe", window.transform.Find("Background")).transform;
            Build.Label("AreaText", describe);
            Build.Label("GemNumText", describe);
            return window;
        });
        Engine.RegisterPrefab("Prefabs/JQQD", () =>
        {
            // Unlike the two dialogs, JQQD has no Background and no Animator: it has only
            // TipsCall, the JQQD tag and a Return button.
            var window = Build.Go("JQQD", null, "JQQD", typeof(TipsCall));
            Build.Btn("Return", window.transform);
            return window;
        });

        // 旧版模式菜单的列表项
        Engine.RegisterPrefab("Prefabs/GoodsButton", () =>
        {
            // Both list items are built as root buttons with a null parent, and each carries its
            // control script and labels.
            var goods = Build.Btn("GoodsButton", null).gameObject;
            goods.AddComponent<GoodsButtonControl>();
            Build.Label("cost", goods.transform);
            Build.Ui("icon", goods.transform, typeof(Image));
            return goods;
        });
        Engine.RegisterPrefab("Prefabs/LevelButton", () =>
        {
            var level = Build.Btn("LevelButton", null).gameObject;
            level.AddComponent<LevelButtonControl>();
            Build.Label("levelnum", Build.Go("Enable", level.transform).transform);
            return level;
        });
    }
}
