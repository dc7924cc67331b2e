/*
 * Plays a collect animation. StartFlyItems spawns itemnum copies of a prefab under this object at
 * the start point, each tilted up to 25 degrees and optionally shifted up to one unit sideways. It
 * then starts one coroutine per copy that spins the copy toward the end point. The copies share
 * the ItemNum counter: each arrival hides its copy and calls OnItemArrive, and the last one calls
 * OnFinish, saves the PlayerModel and destroys this object a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyItems : MonoBehaviour
{
    private GameObject Item;
    private Vector3 StartPos;
    private Vector3 EndPos;
    private int ItemNum;
    public void StartFlyItems(GameObject item, Vector3 startpos, Vector3 endpos, int itemnum,System.Action OnFinish = null,System.Action OnItemArrive = null,float speed =0.3f, bool Israndompos = true, bool IsrandomSpeed = true)
    {
        Item = item;
        StartPos = startpos;
        EndPos = endpos;
        ItemNum = itemnum;
        transform.position = startpos;
        // With no items nothing would ever count ItemNum down, so the carrier is removed at once.
        if (itemnum <= 0)
        {
            Destroy(gameObject);
            return;
        }
        for (int i = 0; i < itemnum; i++)
        {
            GameObject temp = Instantiate(Item, transform);

            float randomX = 0f;
            if (Israndompos)
            {
                randomX = Random.Range(-1f, 1f);
            }

            float RandomRotationZ = Random.Range(-25, 25f);
            temp.transform.localPosition = Vector3.right * randomX;
            temp.transform.rotation = Quaternion.Euler(Vector3.forward * RandomRotationZ);
          
            
            StartCoroutine(DisAppearAnimation(temp.transform, OnFinish, OnItemArrive, speed, IsrandomSpeed));
        }
    }

    IEnumerator DisAppearAnimation(Transform item,System.Action OnFinish,System.Action OnItemArrive,float speed,bool IsrandomSpeed)
    {
        int frames = 60;//执行动画的总帧数
        int rotations = 2;
        bool isypositive = false;
        /*
         * 如果起始位置比终止位置低
         */
        Vector3 UIPos = EndPos;
        // The direction is fixed once, from the copy's starting height compared with the target's
        // height.
        if(item.position.y <= UIPos.y)
        {
            isypositive = true;
        }
        float randomspeed;
        if (IsrandomSpeed)
        {
            // With the default speed of 0.3, each copy moves between 0.2 and 0.4 units per frame,
            // because MoveTowards below is not scaled by frame time.
            randomspeed = Random.Range(speed-0.1f, speed+0.1f);
        }
        else
        {
            randomspeed = speed;
        }
        while((Mathf.Approximately(UIPos.y, item.position.y)) == false)
        {
            if (isypositive)
            {
                // Stops half a unit short of the target height, so copies vanish just before
                // reaching it.
                if (UIPos.y - item.position.y < 0.5f)
                {
                    break;
                }
                item.position = Vector3.MoveTowards(item.position, UIPos, randomspeed);
                
            }
            else
            {
                if (item.position.y - UIPos.y < 0.5f)
                {
                    break;
                }
                item.position = Vector3.MoveTowards(item.position, UIPos, randomspeed);
            }

            // Two turns spread over 60 frames gives 12 degrees per frame.
            item.Rotate(0, 0, rotations * 360f / frames);
            yield return null;
        }
        
        item.gameObject.SetActive(false);

        OnItemArrive?.Invoke();

        ItemNum--;
        if (ItemNum <= 0)
        {
            yield return new WaitForEndOfFrame();
            OnFinish?.Invoke();
            DataTable.SaveModel<PlayerModel>();
            Destroy(gameObject, 1);
        }
    }
}
