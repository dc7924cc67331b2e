/*
 * Shows a short message toast through a static Instance set in Start. Each ShowTips call cancels
 * any running toast, sets the text and position, and replays a fade-in, hold and fade-out. The
 * animation runs on unscaled time, so it works while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TipsShow : MonoBehaviour
{
    private Text text;
    private CanvasGroup canvasGroup;

    public static TipsShow Instance;

    Vector3 DefaultPos;
    // Start is called before the first frame update
    void Start()
    {
        canvasGroup = this.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        text = this.transform.Find("Text").GetComponent<Text>();
        Instance = this;
        DefaultPos = transform.position;
    }

    /// <summary>
    /// Moves back to the position captured in Start, undoing a position set by the other overload.
    /// </summary>
    public void ShowTips(string textstring = null,float StayDuration = 0.8f)
    {
        transform.position = DefaultPos;
        StopAllCoroutines();
        Debug.Log("Tips " + textstring);
        if (null != text)
        {
            text.text = textstring;
        }
        StartCoroutine(TipsShowAnimation(StayDuration));
    }
    public void ShowTips(Vector3 ShowPos, string textstring = null, float StayDuration = 0.8f)
    {
        StopAllCoroutines();
        transform.position = ShowPos;
        Debug.Log("Tips " + textstring);
        if (null != text)
        {
            text.text = textstring;
        }
        StartCoroutine(TipsShowAnimation(StayDuration));
    }

    IEnumerator TipsShowAnimation(float StayDuration)
    {
        canvasGroup.alpha = 0;
        float Timer = 0;

        float FadeInDuration = 0.1f;
        float FadeOutDuration = 0.1f;

        // Both fades use this speed of 10 alpha per second, so each 0.1 s fade spans about 0 to 1.
        // A final assignment clears any leftover alpha.
        float Speed = 1f / FadeInDuration;

        Timer = 0;
        while (Timer < FadeInDuration)
        {
            canvasGroup.alpha += Speed * Time.unscaledDeltaTime;
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }

        yield return new WaitForSecondsRealtime(StayDuration);

        Timer = 0;
        while (Timer < FadeOutDuration)
        {
            canvasGroup.alpha -= Speed * Time.unscaledDeltaTime;
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }

        GetComponent<CanvasGroup>().alpha = 0;
    }
}
