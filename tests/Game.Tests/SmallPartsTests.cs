/*
 * Checks the vibration calls and the camera shake when the monkey hits an enemy and when it is
 * hurt, by reading Engine.Log and the camera's x over short waits. It also checks that the view,
 * the start point, the background and the flow-text canvas fit screens taller than 16:9 at a width
 * of 1080.
 */
using UnityEngine;
using Xunit;

// 职责 27：震动与镜头抖动；职责 31：屏幕适配与小部件
public class SmallPartsTests : World
{
    [Fact]
    public void AHitVibratesAndShakesTheCameraBrieflyAHurtHarderAndLonger()
    {
        Random.InitState(1);
        StartRun();
        Dive();
        var camera = Camera.main.transform;
        Do("touch Player(Clone)/DownAttackCheckArea Flyenemy(Clone)");
        // A hit gives the [100, 50] pattern and its shake is over within 0.5 s; being hurt gives
        // [100, 400] and is still shaking at 0.2 s.
        Assert.Contains("AndroidJavaObject com.telvarel.unity.Unity2Android.StartShock([100, 50], -1)", Engine.Log);
        Do("wait 0.1");   // 击中时慢动作
        Assert.NotEqual(0f, camera.position.x);
        Do("wait 0.4");
        Assert.Equal(0f, camera.position.x);

        Do("touch Groundenemy(Clone) Player(Clone) Stay");
        Assert.Contains("AndroidJavaObject com.telvarel.unity.Unity2Android.StartShock([100, 400], -1)", Engine.Log);
        Do("wait 0.2");
        Assert.NotEqual(0f, camera.position.x);
        Do("wait 0.3");
        Assert.Equal(0f, camera.position.x);
    }

    // 比 16:9 更长的屏幕：相机视野、起点随高宽比放大；背景按屏幕高宽比拉伸；飘字画布换到新场景的相机
    [Theory]
    [InlineData(1600)]
    [InlineData(2340)]
    public void TheViewAndTheBackgroundFitTheScreenAndTheFlowTextFollowsTheCamera(int height)
    {
        Screen.height = height;
        try
        {
            float ratio = height / 1080f;
            StartRun();
            var back = Find("DayBack").GetComponent<RectTransform>().rect;
            Assert.Equal(ratio, back.height / back.width, 3);
            Dive();
            // For 2340 the size is 5 × 2340 / 1080 ≈ 10.83; 1600 is not above 1920, so the size
            // stays 5 and the start point stays at 0.
            Assert.Equal(height > 1920 ? 5 * ratio : 5f, Camera.main.orthographicSize, 3);
            Assert.Equal(height > 1920 ? 5 * ratio : 0f, Find("Startpoint").transform.position.y, 3);
            Assert.Same(Camera.main, Find("StatsUI(Clone)/FlowTextCanvas").GetComponent<Canvas>().worldCamera);
        }
        finally { Screen.height = 1920; }
    }
}
