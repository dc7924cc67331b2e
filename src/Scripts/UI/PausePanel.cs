/*
 * Builds the pause menu. The pause button freezes Time.timeScale, shows the panel, pops its
 * children in and swaps the button sprite; Continue restores time scale 1, hides the panel and
 * swaps the sprite back. Home opens a confirmation panel nested in the pause panel. Its Home asks
 * the UIControl under the StatsUI-tagged object for the settle panel, and its Continue replays
 * Continue's handler. The animations use unscaled time, so they run while paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
    public Sprite PauseSprite;
    public Sprite ResumeSprite;

    CanvasGroup PausePanelCG;
    CanvasGroup TipsPanelCG;

    Button ContinueBtn;
    Button HomeBtn;
    Button PauseBtn;

    Button TipsContinueBtn;
    Button TipsHomeBtn;


    // Start is called before the first frame update
    void Start()
    {
        // Children are looked up by exact name. TipsPanel sits under Panel, so hiding Panel's
        // CanvasGroup also hides it visually.
        PausePanelCG = transform.Find("Panel").GetComponent<CanvasGroup>();
        ContinueBtn = PausePanelCG.transform.Find("PausePanel").Find("Continue").GetComponent<Button>();
        HomeBtn = PausePanelCG.transform.Find("PausePanel").Find("Home").GetComponent<Button>();
        PauseBtn = transform.Find("PauseBtn").GetComponent<Button>();

        TipsPanelCG = PausePanelCG.transform.Find("TipsPanel").GetComponent<CanvasGroup>();
        TipsContinueBtn = TipsPanelCG.transform.Find("Continue").GetComponent<Button>();
        TipsHomeBtn = TipsPanelCG.transform.Find("Home").GetComponent<Button>();

        PausePanelCG.alpha = 0;
        PausePanelCG.blocksRaycasts = false;
        TipsPanelCG.alpha = 0;
        TipsPanelCG.blocksRaycasts = false;

        PauseBtn.GetComponent<Image>().sprite = PauseSprite;

        PauseBtn.onClick.AddListener(() =>
        {
            Time.timeScale = 0.0f;
            AudioController.Instance.PlaySound("按键");

            StartCoroutine(ShowAnimation(PausePanelCG.gameObject));

            //回复按钮状态
            PauseBtn.GetComponent<Image>().sprite = ResumeSprite;
        });


        ContinueBtn.onClick.AddListener(() =>
        {
            Time.timeScale = 1.0f;
            AudioController.Instance.PlaySound("按键");

            PausePanelCG.alpha = 0;
            PausePanelCG.blocksRaycasts = false;

            //回复按钮状态
            PauseBtn.GetComponent<Image>().sprite = PauseSprite;
        });

        HomeBtn.onClick.AddListener(() =>
        {
            TipsPanelCG.alpha = 1;
            TipsPanelCG.blocksRaycasts = true;
        });

        TipsHomeBtn.onClick.AddListener(() =>
        {
            GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").GetComponent<UIControl>().CallSettlePanel();
        });
        TipsContinueBtn.onClick.AddListener(() =>
        {
            TipsPanelCG.alpha = 0;
            TipsPanelCG.blocksRaycasts = false;
            // Reuses Continue's listeners, so resuming from either panel restores time scale and
            // the sprite the same way.
            ContinueBtn.onClick.Invoke();
        });
    }
    IEnumerator DestroyGamingObjects()
    {
        // Waits until the end of the frame, then destroys the player, the InputScrollBar's parent
        // and the StatsUI object.
        yield return new WaitForEndOfFrame();
        Destroy(GameObject.FindGameObjectWithTag("Player"));
        Destroy(GameObject.FindGameObjectWithTag("InputScrollBar").transform.parent.gameObject) ;
        Destroy(GameObject.FindGameObjectWithTag("StatsUI"));
    }
    /// <summary>
    /// The child starts at scale k+1 = 3 and shrinks at k / 0.3 ≈ 6.67 per second of unscaled time.
    /// It is then set to exactly 1, because frame steps rarely land there.
    /// </summary>
    IEnumerator ChildShowAnimation(GameObject child)
    {
        float AnimationDuration = 0.3f;
        float Timer = 0;
        float k = 2.0f;
        float ScaleSpeed = k / AnimationDuration;
        child.transform.localScale = Vector3.one * (k + 1);
        Timer = 0;
        while (Timer <= AnimationDuration)
        {
            child.transform.localScale -= Vector3.one * ScaleSpeed * Time.unscaledDeltaTime;
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }
        child.transform.localScale = Vector3.one;
    }
    IEnumerator ShowAnimation(GameObject changeObj)
    {
        float SizeChangeDuration = 0.3f;
        float SizeChangeScale = 1.1f;

        changeObj.GetComponent<CanvasGroup>().alpha = 1;
        changeObj.GetComponent<CanvasGroup>().blocksRaycasts = true;
        Time.timeScale = 0;

        float Speed = SizeChangeScale / SizeChangeDuration;

        // The loop starts at 1, so child 0 keeps its scale while the others animate in parallel.
        for (int i = 1; i < changeObj.transform.childCount; i++)
        {
            StartCoroutine(ChildShowAnimation(changeObj.transform.GetChild(i).gameObject));
        }

        yield return new WaitForSecondsRealtime(0.3f);
    }
}
