/*
 * Resizes this RectTransform once at start so its height-to-width ratio matches the screen's. The
 * width stays as laid out, and the height becomes the width times screen height over screen width.
 * For example, a 1080 × 2400 screen gives a ratio of 2.22, so a 1000-wide image becomes 2222 tall.
 */
using UnityEngine;

public class BGHWR : MonoBehaviour
{
    private const float devHeight = 1920;
    private const float devWidth = 1080;       //  标准 高 / 宽
    public float Rate;    //  自适应后的 高 / 宽
    public RectTransform thistransform;
    public float startWidth;
    public float x;
    public float y;

    void Init() 
    {
        y = Screen.height;
        x = Screen.width;

        Rate = y / x;      // 当前 高 / 宽
        //得到当前的RectTransform图片大小
        thistransform = GetComponent<RectTransform>();
        //初始化自动适配前的尺寸 为屏幕大小
        startWidth = thistransform.rect.width;

        //重新设置图片的锚框大小，用来适应屏幕
        thistransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, startWidth);
        //为图片高度自动适配屏幕
        thistransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, startWidth * Rate);
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        
    }
}
