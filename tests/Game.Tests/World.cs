// 每个测试从一个全新的世界开始：新的 PlayerPrefs 目录、重置的 DataTable、宿主注册的场景与预制体。
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test class; xUnit builds a new instance for each test, so the constructor and
/// Dispose wrap each one.
/// </summary>
public abstract class World : IDisposable
{
    /// <summary>
    /// A unique temp folder per instance, so no test reads another test's saves.
    /// </summary>
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        // This environment variable and the static state cleared below are process-wide, which is
        // why parallel test runs are disabled for the assembly.
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataDir);
        Scenes.Register();
        // TapTap 与数数的服务器记录跨过重启仍在，只在测试之间清空
        ((System.Collections.IDictionary)typeof(TapTap.Achievement.TapAchievement).GetField("reached", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        ThinkingAnalytics.ThinkingAnalyticsAPI.Tracked.Clear();
        Restart();
    }

    /// <summary>A fresh start of the game on the same saved data, as after closing the app.</summary>
    protected void Restart()
    {
        Engine.Reset();
        // Seed 0 keeps random draws repeatable unless a test reseeds after this call.
        UnityEngine.Random.InitState(0);
        DataTable.isInstantiate = false;
        // Clearing the cached models makes the next DataTable.Init read them from saved data
        // again.
        DataTable._ModelDictionary.Clear();
        DataTable._ModelList.Clear();
    }

    protected void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // Unity's LoadScene only completes on the next frame, so a frame is run before the method
        // returns.
        Engine.RunFrame();
    }

    protected static string Do(string command) { return Program.Command(command); }
    protected static GameObject Find(string path) { return Program.Find(path); }
    protected static string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>游客登录，经加载界面到主界面。</summary>
    protected void EnterMenu()
    {
        Load("EntranceScene");
        Do("wait 0.1");
        Do("tap AnonymouslyBtn");
        Do("wait 3");
    }

    /// <summary>从主界面选丛林地图开始一局，到 LandScene。</summary>
    protected void StartRun()
    {
        EnterMenu();
        Do("tap conglinBtn");
        Do("tap startBtn");
        Do("wait 4");
    }

    /// <summary>在 LandScene 点开始，碰入口下到 Level1-1。</summary>
    protected static void Dive()
    {
        Do("tap StatsUI(Clone)/UIControl/MapLevelInfo/StartButton");
        Do("touch Entry Player(Clone)");
        Do("wait 2");
    }

    /// <summary>下井拿到宝石回到地面，技能商店随后打开。</summary>
    protected static void GemTrip()
    {
        Dive();
        Do("touch Gem(Clone) Player(Clone)");
        Do("wait 1");
        Do("touch Exit Player(Clone)");
        Do("wait 7");
    }

    /// <summary>暂停里回主界面，确认后经加载界面到主界面。</summary>
    protected static void HomeFromPause()
    {
        Do("tap StatsUI(Clone)/Pause/PauseBtn");
        Do("tap StatsUI(Clone)/Pause/Panel/PausePanel/Home");
        Do("tap StatsUI(Clone)/Pause/Panel/TipsPanel/Home");
        Do("wait 4");
    }

    public void Dispose()
    {
        if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        // Any exception the engine recorded during the test fails it; the save folder is deleted
        // first, so it goes away either way.
        Assert.Empty(Engine.Exceptions);
    }
}
