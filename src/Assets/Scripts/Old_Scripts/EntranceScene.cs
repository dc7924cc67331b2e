/*
 * Bootstraps the entry scene. Awake turns off Unity logging, initialises DataTable, creates the
 * BGM and AudioAndVibrate prefabs only when no object with that tag exists, and binds the start
 * button. StartGame waits for the current TDSUser; with none it shows a tip and stays here,
 * otherwise it sets up achievements and loads LoadingScene with StartScene as the target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TapTap.Achievement;
using TapTap.Bootstrap;

public class EntranceScene : MonoBehaviour
{
    public Button StartGameBtn;
    void Awake()
    {
        // From here on every Debug.Log call is muted, including the one on the next line.
        Debug.unityLogger.logEnabled = false;
        Debug.Log("初始化DataTable");
        DataTable.Init();
        // A new instance is made only when no object carrying this tag is present.
        if (!GameObject.FindGameObjectWithTag("BGM"))
        {
            GameObject.Instantiate(Resources.Load("Prefabs/BGM", typeof(GameObject)));
        }
        if (!GameObject.FindGameObjectWithTag("AudioAndVibrate"))
        {
            GameObject.Instantiate(Resources.Load("Prefabs/AudioAndVibrate", typeof(GameObject)));
        }
        StartGameBtn.onClick.AddListener(StartGame);
    }

    public async void StartGame()//开始游戏
    {
        AudioController.Instance.PlaySound("按键");
        TDSUser currentUser = await TDSUser.GetCurrent();
        // A null user ends the method after the tip, so achievements are not initialised and no
        // scene is loaded.
        if (currentUser == null)
        {
            TipsShow.Instance.ShowTips("TapTap未登录，请登录！", 0.8f);
            return;
        }
        TapAchievement.InitData();
        TapAchievement.SetShowToast(true); // 是否展示成就解锁时的Toast
        AchievementManager.init(false);
        // This must be set before LoadingScene is loaded.
        LoadingSceneData.SceneName = "StartScene";//设置loading转换到的场景
        SceneManager.LoadScene("LoadingScene");//到加载界面
    }
}
