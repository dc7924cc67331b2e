/*
 * Forwards pointer down, up and click events from this object to the object in target when it lies
 * beneath the pointer. PassEvent raycasts all UI under the pointer and runs the handler only on
 * the first hit equal to target. If target is not among the hits, nothing is sent. A click reaches
 * target twice, first as a submit and then as a click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventPermeate : MonoBehaviour,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler {
    //适用于 点击时下层物体响应
    [HideInInspector]
    public GameObject target;//穿透到下层的物体

    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent<IPointerDownHandler>(eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PassEvent<IPointerUpHandler>(eventData, ExecuteEvents.pointerUpHandler);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent<ISubmitHandler>(eventData, ExecuteEvents.submitHandler);
        PassEvent<IPointerClickHandler>(eventData, ExecuteEvents.pointerClickHandler);
    }

    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
        where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; i++)
        {
            if (target == results[i].gameObject)
            {
                ExecuteEvents.Execute(results[i].gameObject, data, function);
                break;
            }
        }
    }
}
