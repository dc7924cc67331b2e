/*
 * Plays fly-in animations for banana and diamond pickups on the UI, reusing item objects through a
 * stack. NewDropItem pops an item, or instantiates the Item prefab when the stack is empty. It
 * sets the sprite and start position, then starts DropItemAnimation, which moves the item to the
 * HP or diamond icon and pushes it back hidden. Start fills in either target left unassigned in
 * the inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropItemController : MonoBehaviour   //Drop item manager
{
    public Stack<GameObject> Stack = new Stack<GameObject>();
    public RectTransform DiaDis;
    public RectTransform BanaDis;
    public int DropItemAniFrames = 10;

    public enum DropItemType
    { 
        Banana,
        Diamond
    }

    
    void Start()
    {
        if (DiaDis == null)
        {
            DiaDis = transform.parent.Find("Diamond").Find("Image").GetComponent<RectTransform>();
        }
        if (BanaDis == null)
        {
            BanaDis = transform.parent.Find("Stats").Find("HP").GetComponent<RectTransform>();
        }
    }

    private IEnumerator DropItemAnimation(GameObject _item,DropItemType type)  //Fly-in animation for dropped items
    {
        Vector2 dis=Vector2.zero;
        switch (type)
        {
            case DropItemType.Banana:
                dis = BanaDis.anchoredPosition;
                break;
            case DropItemType.Diamond:
                dis = DiaDis.anchoredPosition;
                break;
        }
        Debug.Log("dis  " + dis);
        // The whole offset is split into DropItemAniFrames equal steps, one per frame, since each
        // yield waits a frame. With 10 frames and an offset of (200, -100), the item moves (20,
        // -10) each frame.
        Vector2 _newPos = dis - _item.GetComponent<RectTransform>().anchoredPosition;
        for (int i = 0; i < DropItemAniFrames; i++)
        {
            _item.GetComponent<RectTransform>().anchoredPosition += _newPos / DropItemAniFrames;
            yield return 0;
        }

        // Hiding and pushing only after the last step means an item still in flight is never
        // handed out again.
        _item.GetComponent<CanvasGroup>().alpha = 0;
        Stack.Push(_item);
    }

    public void NewDropItem(DropItemType type,Vector2 ScreenPos)   //Invoke the animation of new drop item
    {
        Debug.Log("ScreenPos  "+ScreenPos);
        GameObject _item;
        if (Stack.Count == 0)
        {
            _item = Instantiate(Resources.Load("Prefabs/Item", typeof(GameObject)), transform) as GameObject;
        }
        else
        {
            _item = Stack.Pop();
        }
        switch (type)
        {
            case DropItemType.Banana:
                _item.GetComponent<Image>().sprite = Resources.Load("Sprites/GameObjectSprites/banana") as Sprite;
                break;
            case DropItemType.Diamond:
                _item.GetComponent<Image>().sprite = Resources.Load("Sprites/GameObjectSprites/scene_diamond02") as Sprite;
                break;
        }
        _item.GetComponent<RectTransform>().anchoredPosition = ScreenPos;
        _item.GetComponent<CanvasGroup>().alpha = 1;

        StartCoroutine(DropItemAnimation(_item,type));
    }
}
