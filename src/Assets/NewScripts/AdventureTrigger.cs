/*
 * Starts one adventure when an object tagged Player enters this 2D trigger, then destroys the
 * trigger so it fires only once.
 */
using UnityEngine;

//奇遇触发器
//如果触碰到玩家就会奇遇启动
public class AdventureTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            //调用奇遇生成器
            GameObject.FindGameObjectWithTag("AdventureController").GetComponent<AdventureController>().AdventureStart();
            Debug.Log("Adventure");
            Destroy(gameObject);
        }
    }
}
