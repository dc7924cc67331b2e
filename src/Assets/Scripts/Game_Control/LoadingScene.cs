/*
 * Loads the scene named in the static LoadingSceneData.SceneName asynchronously while filling a
 * bar, and holds activation until loading reaches 0.9 and at least one second has passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// 设置 场景名字
public static class LoadingSceneData
{
    /// <summary>
    /// Shared across scenes; a caller sets it before this scene starts, and Awake only logs an
    /// error if it is still null.
    /// </summary>
    static string sceneName;
    public static string SceneName
    {
        get
        {
            return sceneName;
        }

        set
        {
            sceneName = value;
        }
    }
}

public class LoadingScene : MonoBehaviour
{
    private string sceneName;
    public Image FilledBar;

    void Awake()
    {
        if (LoadingSceneData.SceneName == null)
        {
            Debug.LogError("Did not find Scene Name");
        }
        else
        {
            sceneName = LoadingSceneData.SceneName;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (FilledBar == null)
        {
            FilledBar = transform.Find("Panel").Find("FilledBarBG").Find("FilledBar").GetComponent<Image>();
        }
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        async.allowSceneActivation = false; // 不允许加载的时候场景切换
        float timer = 0f;
        // Exits only when progress is above 0.89 and the timer is above 1 s, so the bar tracks
        // elapsed unscaled time, not load progress; a scene ready after 0.2 s still shows a full
        // one-second fill.
        while (async.progress <= 0.89 || timer <= 1f)
        {
            timer += Time.unscaledDeltaTime;
            FilledBar.fillAmount = timer / 1f;
            // progress在达到0.9的时候数据加载就完成了
            yield return null;
        }
        FilledBar.fillAmount = 1f;
        yield return new WaitForEndOfFrame();
        async.allowSceneActivation = true;  // 数据加载完成后才切换场景
    }
}
