/*
 * Drives the entrance scene through its login and start buttons, then checks the tip text, the
 * button sound and which scene becomes active. A test that needs an earlier login state first
 * writes it through DataTable or logs in, then calls Restart. Each test then follows the same
 * order: load the scene, wait a tick, tap a button, read the tip or the scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// 职责 1：登录并进入
public class EntranceTests : World
{
    [Fact]
    public void TapTapLoginTipNamesTheUserThenLoadingLeadsToTheMenu()
    {
        Load("EntranceScene");
        Do("wait 0.1");
        // 登录后本帧就开始换场景，提示要在这一帧里看
        Program.Tap(Find("Canvas/LoginBtn"));
        // The tip names the TapTap player and its CanvasGroup alpha is above zero, so the tip is
        // visible in this same frame.
        Assert.Equal("Tap Tap 用户：TapTap玩家 已登录", Text("TipsPlane/Tips/Text"));
        Assert.True(Find("TipsPlane/Tips").GetComponent<CanvasGroup>().alpha > 0);

        Do("wait 0.1");
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Do("wait 2");
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        // A fresh save reaches the menu with zero gems and full energy of 3/3.
        Assert.Equal("0", Text("Canvas/StatsText/GemNumText"));
        Assert.Equal("3/3", Text("Canvas/StatsText/TiliText"));
    }

    [Fact]
    public void GuestLoginSaysSignedInAndARestartFindsTheGuestStillSignedIn()
    {
        Load("EntranceScene");
        Do("wait 0.1");
        Program.Tap(Find("Canvas/AnonymouslyBtn"));
        Assert.Equal("登录成功！", Text("TipsPlane/Tips/Text"));
        // Assert.Single fails if the button sound was recorded more than once, so a login that
        // runs twice is caught.
        Assert.Single(Find("AudioAndVibrate(Clone)").GetComponent<AudioSource>().played, "按键");   // 只开始一次

        // The first guest login stays saved across Restart, so the second tap only reports that
        // the player is already signed in.
        Restart();
        Load("EntranceScene");
        Do("wait 0.1");
        Program.Tap(Find("Canvas/AnonymouslyBtn"));
        Assert.Equal("已登录", Text("TipsPlane/Tips/Text"));
        Do("wait 2");
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnExpiredTapTapSessionSaysTheLoginFailedAndTheNextTapSignsInAgain()
    {
        // The TapTap flag is saved before Restart, so the restarted entrance starts from that
        // login state; the first tap then reports a failure and the second tap signs in.
        DataTable.Init();
        DataTable.GetModel<PlayerModel>().isTapTapLogin = true;
        DataTable.SaveModel<PlayerModel>();
        Restart();
        Load("EntranceScene");
        Do("wait 0.1");
        Program.Tap(Find("Canvas/LoginBtn"));
        Assert.Equal("Tap Tap 登录失败,请稍后重试", Text("TipsPlane/Tips/Text"));
        Program.Tap(Find("Canvas/LoginBtn"));
        Assert.Equal("Tap Tap 用户：TapTap玩家 已登录", Text("TipsPlane/Tips/Text"));
    }

    [Fact]
    public void StartWithNoUserSaysNotSignedIn()
    {
        Load("EntranceScene");
        Do("wait 0.1");
        Do("tap Canvas/StartGameBtn");
        Assert.Equal("TapTap未登录，请登录！", Text("TipsPlane/Tips/Text"));
        // Without a signed-in user, tapping start only shows the tip and the entrance scene stays
        // active.
        Assert.Equal("EntranceScene", SceneManager.GetActiveScene().name);
    }
}
