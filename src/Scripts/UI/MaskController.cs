/*
 * Drives a full-screen UI mask made of two CanvasGroup layers: a dimming background and a scalable
 * visible-area shape that closes in around a point and opens again. StayFlash starts the FlashIn
 * coroutine, which follows a transform while easing the shape in, holding it and easing it out,
 * then hides the mask and runs a callback. StopFlash cuts any running coroutine short with a quick
 * EndFlash reset. SetTargetAndFlash arms a mode that Update animates frame by frame, and
 * BlackGradient fades the background to dark and back with a midpoint callback. Every public
 * method needs Init, run from Start, to have found both children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MaskController : MonoBehaviour
{
    GameObject MaskBG;
    GameObject VisiableArea;

    /// <summary>
    /// Used only by the Update-driven modes: as a Lerp factor in one-flash mode and as scale units
    /// per second in two-flash mode.
    /// </summary>
    public float flashSpeed = 1f;         //场景淡入淡出速率
    /// <summary>
    /// Alpha change per second in Gradient, multiplied by Time.deltaTime.
    /// </summary>
    public float GradientSpeed = 1f;         //场景淡入淡出速率
    EventPermeate eventPermeate;
    static Transform target = null;
    /// <summary>
    /// Phase counter for two-flash mode: 0 shrinking, 1 growing, 2 done. At 2 no switch case
    /// matches, so Update leaves the mask alone.
    /// </summary>
    public int flashNums;

    //场景状态
    public FlashStats isInFlash = FlashStats.None;
    //场景状态
    public bool inFlash = false;
    //场景状态
    public bool inGradient = false;

    //场景结束大小
    float endScale;

    //场景状态枚举
    public enum FlashStats
    {
        None, // 0
        OneFlash, // 1
        TwoFlash, // 2
        Gradient, // 3
    };

    /// <summary>
    /// Finds the children named mask_bg and mask_al by exact name and hides both without blocking
    /// raycasts; each must carry a CanvasGroup.
    /// </summary>
    private void Init()
    {
        MaskBG = transform.Find("mask_bg").gameObject;
        VisiableArea = transform.Find("mask_al").gameObject;
        MaskBG.GetComponent<CanvasGroup>().alpha = 0;
        MaskBG.GetComponent<CanvasGroup>().blocksRaycasts = false;
        VisiableArea.GetComponent<CanvasGroup>().alpha = 0;
        VisiableArea.GetComponent<CanvasGroup>().blocksRaycasts = false;
        eventPermeate = GetComponent<EventPermeate>();
        inFlash = false;
    }


    /// <summary>
    /// Runs on unscaled time, so it keeps animating while Time.timeScale is 0. Each frame it places
    /// the shape at the target's position minus the main camera's position, so a moving target
    /// stays inside it.
    /// </summary>
    IEnumerator FlashIn(Transform tar, float EndScale, float fadeinDuration, float fadeoutDuration, float idleDuration, System.Action FinishAction)
    {
        //淡入过程
        float Timer = 0;
        float scale = 22;
        // k fits scale = (Timer - fadeinDuration)² · k + EndScale, giving 22 at Timer 0 and
        // EndScale at the end. For example, EndScale 2 and fadeinDuration 1 give k = 20, so the
        // scale is 22 at 0, 7 at 0.5 and 2 at 1.
        float k = (22 - EndScale) / (fadeinDuration * fadeinDuration);
        Timer = 0;
        while (Timer < fadeinDuration)
        {
            VisiableArea.transform.position = tar.position - Camera.main.transform.position;
            scale = (Timer - fadeinDuration) * (Timer - fadeinDuration) * k + EndScale;
            VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(scale, scale);
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }

        scale = 0;
        //停留过程
        Timer = 0;
        // Hold phase: the scale stays at the last fade-in value while the shape keeps following
        // the target.
        while (Timer < idleDuration)
        {
            VisiableArea.transform.position = tar.position - Camera.main.transform.position;
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }

        //淡出过程
        Timer = 0;
        while (Timer < fadeoutDuration)
        {
            VisiableArea.transform.position = tar.position - Camera.main.transform.position;
            // Mirrors the fade-in, starting at EndScale and climbing back to 22. With EndScale 2
            // and fadeoutDuration 1, Timer 0.5 gives 0.25·20+2 = 7.
            scale = Timer * Timer * (22 - EndScale) / (fadeoutDuration * fadeoutDuration) + EndScale;
            VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(scale, scale);
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }

        //复位场景
        VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(22, 22);
        // Hides both layers and leaves the root CanvasGroup interactive and blocking raycasts,
        // whatever StayFlash set.
        MaskBG.GetComponent<CanvasGroup>().alpha = 0;
        MaskBG.GetComponent<CanvasGroup>().blocksRaycasts = false;
        MaskBG.GetComponent<CanvasGroup>().interactable = false;
        VisiableArea.GetComponent<CanvasGroup>().alpha = 0;
        VisiableArea.GetComponent<CanvasGroup>().blocksRaycasts = false; ;
        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        if (tar.gameObject && eventPermeate)
        {
            eventPermeate.target = tar.gameObject;
        }

        // inFlash is cleared before FinishAction runs, so the callback can start a new StayFlash.
        inFlash = false;
        if (null != FinishAction)
        {
            FinishAction();
        }
    }

    /// <summary>
    /// A call made while a flash is running is ignored, so the first caller's parameters and
    /// FinishAction win. BGalpha sets how dark the background is. isBlocksRaycasts decides whether
    /// the background swallows input and whether the target goes to the EventPermeate at the start.
    /// </summary>
    public void StayFlash(Transform tar, float BGalpha, float EndScale, float fadeinDuration, float fadeoutDuration, float idleDuration, bool isBlocksRaycasts = false, System.Action FinishAction = null)
    {
        if (inFlash)
        {
            return;
        }
        inFlash = true;
        MaskBG.GetComponent<CanvasGroup>().alpha = BGalpha;
        MaskBG.GetComponent<CanvasGroup>().blocksRaycasts = isBlocksRaycasts;
        MaskBG.GetComponent<CanvasGroup>().interactable = isBlocksRaycasts;
        if (isBlocksRaycasts)
        {
            GetComponent<CanvasGroup>().interactable = true;
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            eventPermeate.target = tar.gameObject;
        }

        VisiableArea.GetComponent<CanvasGroup>().alpha = 1;
        VisiableArea.GetComponent<CanvasGroup>().blocksRaycasts = false;

        // The shape starts centred at scale 22, the same value FlashIn begins from, so the first
        // frame does not jump.
        VisiableArea.transform.position = Vector3.zero;
        VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(22, 22);

        StartCoroutine(FlashIn(tar, EndScale, fadeinDuration, fadeoutDuration, idleDuration, FinishAction));
    }


    //强制结束的场景渐变
    IEnumerator EndFlash()
    {
        //淡入过程
        float Timer = 0;
        // Fixed 0.1 s recovery on unscaled time using scale = Timer²·k + 5 with k = 1700. The
        // shape snaps to 5 and grows back to 22; at Timer 0.05 it is 0.0025·1700+5 = 9.25.
        float fadeinDuration = 0.1f;
        float scale = 22;
        float EndScale = 5;
        float k = (22 - EndScale) / (fadeinDuration * fadeinDuration);
        Timer = 0;
        while (Timer < fadeinDuration)
        {
            scale = Timer * Timer * k + EndScale;
            VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(scale, scale);
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }

        //复位场景
        VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(22, 22);
        MaskBG.GetComponent<CanvasGroup>().alpha = 0;
        MaskBG.GetComponent<CanvasGroup>().blocksRaycasts = false;
        MaskBG.GetComponent<CanvasGroup>().interactable = false;
        VisiableArea.GetComponent<CanvasGroup>().alpha = 0;
        VisiableArea.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
    /// <summary>
    /// Stops every coroutine on this component, including a running FlashIn or Gradient, so their
    /// FinishAction and HalfFinishAction are not invoked. Clearing inFlash lets StayFlash start
    /// again at once.
    /// </summary>
    public void StopFlash()
    {
        StopAllCoroutines();
        inFlash = false;
        StartCoroutine(EndFlash());
    }
    /// <summary>
    /// Arms the Update-driven mode instead of a coroutine. tar becomes the shape's position
    /// directly, with no camera offset. It has no guard and overwrites whatever is in progress.
    /// </summary>
    public void SetTargetAndFlash(Vector3 tar, float alpha, bool isTwoflash)
    {
        MaskBG.GetComponent<CanvasGroup>().alpha = alpha;
        MaskBG.GetComponent<CanvasGroup>().blocksRaycasts = false;
        VisiableArea.GetComponent<CanvasGroup>().alpha = 1;
        VisiableArea.GetComponent<CanvasGroup>().blocksRaycasts = false;
        VisiableArea.transform.position = tar;
        VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(22, 22);
        endScale = isTwoflash ? 22 : 0;   // 一次：收拢到 0；两次：收拢后再放开
        flashNums = 0;
        if (isTwoflash)
        {
            isInFlash = FlashStats.TwoFlash;
        }
        else
        {
            isInFlash = FlashStats.OneFlash;
        }
    }
    /// <summary>
    /// Alpha climbs from 0 by GradientSpeed·Time.deltaTime per frame until it passes HalfDuration,
    /// then falls back. With GradientSpeed 1 and HalfDuration 1, each half takes about one second.
    /// It uses scaled time, so it stalls while Time.timeScale is 0.
    /// </summary>
    IEnumerator Gradient(float HalfDuration, System.Action HalfFinishAction,System.Action FinishAction)
    {
        for (float i = 0f; i <= HalfDuration; i += GradientSpeed * Time.deltaTime)
        {
            MaskBG.GetComponent<CanvasGroup>().alpha = i;
            yield return 0;
        }
        // inGradient turns false at the dark midpoint, before HalfFinishAction runs, not when the
        // fade ends.
        inGradient = false;

        if (null != HalfFinishAction)
        {
            HalfFinishAction();
        }

        for (float i = HalfDuration; i >= 0f; i -= GradientSpeed * Time.deltaTime)
        {
            MaskBG.GetComponent<CanvasGroup>().alpha = i;
            yield return 0;
        }

        // The falling loop can stop with a small positive alpha, so both layers are set fully
        // hidden here.
        MaskBG.GetComponent<CanvasGroup>().alpha = 0;
        MaskBG.GetComponent<CanvasGroup>().blocksRaycasts = false;
        VisiableArea.GetComponent<CanvasGroup>().alpha = 0;
        VisiableArea.GetComponent<CanvasGroup>().blocksRaycasts = false;

        if (null != FinishAction)
        {
            FinishAction();
        }
    }
    /// <summary>
    /// Resets both layers to hidden, then starts the fade; it does not stop a Gradient that is
    /// already running.
    /// </summary>
    public void BlackGradient(float HalfDuration = 1f, System.Action HalfFinishAction = null, System.Action FinishAction  = null)
    {
        MaskBG.GetComponent<CanvasGroup>().alpha = 0;
        MaskBG.GetComponent<CanvasGroup>().blocksRaycasts = false;
        VisiableArea.GetComponent<CanvasGroup>().alpha = 0;
        VisiableArea.GetComponent<CanvasGroup>().blocksRaycasts = false;
        inGradient = true;

        StartCoroutine(Gradient(HalfDuration,HalfFinishAction, FinishAction));
    }


    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        //一次场景
        if (isInFlash == FlashStats.OneFlash)
        {
            // Each frame the Lerp moves the scale a fraction flashSpeed·Time.deltaTime of the
            // remaining gap toward endScale, so the motion slows near the end. For example, scale
            // 22, flashSpeed 1 and deltaTime 0.02 give 21.56. It stops once the scale falls below
            // endScale + 0.1, and the layers stay visible afterwards.
            if (VisiableArea.GetComponent<RectTransform>().localScale.x >= (endScale + 0.1f))
            {
                float x = Mathf.Lerp(VisiableArea.GetComponent<RectTransform>().localScale.x, endScale, flashSpeed * Time.deltaTime);
                VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(x, x);
            }
        }
        //两次场景
        else if (isInFlash == FlashStats.TwoFlash)
        {
            switch (flashNums)
            {
                case 0:
                    // Shrinks linearly by flashSpeed per second. Once at or below 0.1 it is pinned
                    // to exactly 0, even if this frame's step went below zero.
                    float x = VisiableArea.GetComponent<RectTransform>().localScale.x - flashSpeed * Time.deltaTime;
                    VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(x, x);
                    if (VisiableArea.GetComponent<RectTransform>().localScale.x <= 0.1f)
                    {
                        VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(0, 0);
                        flashNums++;
                    }
                    break;
                case 1:
                    float y = VisiableArea.GetComponent<RectTransform>().localScale.x + flashSpeed * Time.deltaTime;
                    VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(y, y);
                    // Grows back linearly and snaps to endScale (22) once within 0.1 of it; with
                    // flashSpeed 1 each half takes about 22 seconds. It then hides both layers,
                    // which ends the effect.
                    if (VisiableArea.GetComponent<RectTransform>().localScale.x >= endScale - 0.1f)
                    {
                        VisiableArea.GetComponent<RectTransform>().localScale = new Vector2(endScale, endScale);
                        flashNums++;
                        MaskBG.GetComponent<CanvasGroup>().alpha = 0;
                        MaskBG.GetComponent<CanvasGroup>().blocksRaycasts = false;
                        VisiableArea.GetComponent<CanvasGroup>().alpha = 0;
                        VisiableArea.GetComponent<CanvasGroup>().blocksRaycasts = false;
                    }
                    break;
            }
        }

    }
}
