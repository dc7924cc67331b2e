/*
 * Calls PlayerStats.Hurt(1, -1) on every physics step that a Player-tagged collider stays inside
 * this trigger, but only while that player's canhurt flag is true.
 */
using UnityEngine;

public class MagmaHurt : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<PlayerStats>().canhurt)
        {
            collision.gameObject.GetComponent<PlayerStats>().Hurt(1, -1);
        }
    }
    void Start()
    {
 
    }

    // Update is called once per frame
    void Update()
    {

    }
}
