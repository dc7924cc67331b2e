/*
 * Takes the child Slider found in Start and, on every Update, copies its value into Input.x with y
 * set to 0. UIinputType and Status are only stored here.
 */
using UnityEngine;
using UnityEngine.UI;

//屏幕输入：滑动条或左右点击区域，由Playercontrol读取
public class UIinputController : MonoBehaviour
{
    //输入方式 false:滑动条 true:左右点击区域(按T切换)
    public bool UIinputType = false;

    //滑动条的输入值(x为-1到1)
    public Vector2 Input;

    //点击区域的状态(由UIinputArea设置)
    public UIinputArea.Status Status = UIinputArea.Status.None;

    private Slider ScrollBar;

    void Start()
    {
        ScrollBar = GetComponentInChildren<Slider>();
    }

    void Update()
    {
        Input = new Vector2(ScrollBar.value, 0f);
    }
}
