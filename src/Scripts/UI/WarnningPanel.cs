/*
 * Shows a warning made of two images for StayDuration seconds of real time, unaffected by
 * Time.timeScale. ShowWarnning loads both sprites from Resources under Sprites/Warnning, then the
 * coroutine sets the group's alpha to 1 and later back to 0. Awake sets the static Instance and
 * hides the panel, so it must have run before any call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//提示面板：显示猴子的表情和一句文字(都是图片)，停留一会后消失
public class WarnningPanel : MonoBehaviour
{
    public static WarnningPanel Instance;

    public float StayDuration = 1.5f;

    private CanvasGroup canvasGroup;
    private Image FaceImage;
    private Image TextImage;

    void Awake()
    {
        Instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        FaceImage = transform.Find("Face").GetComponent<Image>();
        TextImage = transform.Find("Text").GetComponent<Image>();
    }

    //face:表情图片名 text:文字图片名
    public void ShowWarnning(string face, string text)
    {
        // Stops an earlier show so that its timer cannot hide this one early.
        StopAllCoroutines();
        FaceImage.sprite = Resources.Load<Sprite>("Sprites/Warnning/" + face);
        TextImage.sprite = Resources.Load<Sprite>("Sprites/Warnning/" + text);
        StartCoroutine(WarnningShowAnimation());
    }

    IEnumerator WarnningShowAnimation()
    {
        canvasGroup.alpha = 1;
        yield return new WaitForSecondsRealtime(StayDuration);
        canvasGroup.alpha = 0;
    }
}
