/*
 * Turns a screen press into a direction for the UIinputController tagged InputScrollBar. Pointer
 * down sets Left or Right according to which half of the screen was pressed, and pointer up sets
 * None. Update turns raycast blocking on only while that controller's UIinputType is true, so only
 * then can EventSystem raycasts reach this area.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//屏幕点击区域：按住左半边向左，按住右半边向右，松开为None
public class UIinputArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public enum Status
    {
        None,
        Left,
        Right,
    }

    private UIinputController InputController;
    private CanvasGroup canvasGroup;

    void Start()
    {
        InputController = GameObject.FindGameObjectWithTag("InputScrollBar").GetComponent<UIinputController>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        //只有在点击区域输入方式下才接收点击
        canvasGroup.blocksRaycasts = InputController.UIinputType;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press exactly at half the width, such as x 540 on a 1080-wide screen, counts as Right.
        if (eventData.position.x < Screen.width / 2f)
        {
            InputController.Status = Status.Left;
        }
        else
        {
            InputController.Status = Status.Right;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        InputController.Status = Status.None;
    }
}
