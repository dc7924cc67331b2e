/*
 * Pickup that heals the player. On spawn it spins once over 30 frames. When the player touches it,
 * a sound plays and it flies toward the HP element of the stats UI while spinning. It then heals
 * the player by HealHp, advances the NineBananas achievement by one and deactivates. While the
 * player's ifMagnet is on, it is pulled toward the player once one second of time has built up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Banana : MonoBehaviour
{
    public int HealHp = 1;
    GameObject player;
    Transform BanaUI;
    /// <summary>
    /// Prevents a second touch from starting another collection coroutine.
    /// </summary>
    bool isGet = false;
    private float timer;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player"&&isGet==false)
        {
            StartCoroutine(DisAppearAnimation());
            isGet = true;
        }
    }

   void Start()
    {
        StartCoroutine(AppearAnimation());
        BanaUI = GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").Find("Stats").Find("HP");
        player = GameObject.FindGameObjectWithTag("Player");
    }
    IEnumerator AppearAnimation()
    {
        int frames = 30;
        int rotations = 1;
        for (int i = 0; i < frames; i++)
        {
            // Integer math: 1 * 360 / 30 = 12 degrees per frame, so 30 frames make one full turn.
            gameObject.transform.Rotate(0, 0, rotations * 360 / frames);
            yield return null;
        }
    }
    IEnumerator DisAppearAnimation()
    {
        int frames = 60;
        int rotations = 2;
        AudioController.Instance.PlaySound("收集钻石");
        // The target is the camera position plus the UI element's position, recomputed every frame
        // so it follows the moving camera.
        Vector3 UiPos=Camera.main.transform.position + BanaUI.position;
        while (true)
        {
            UiPos = Camera.main.transform.position + BanaUI.position;
            // Flight ends once the target is less than 0.5 above the banana; a target already
            // below it ends the loop at once.
            if (!(UiPos.y - transform.position.y >= 0.5f))
            {
                break;
            }
            // Moves at most 3 units per frame toward the target.
            gameObject.transform.position = Vector3.MoveTowards(transform.position, UiPos, 3);
            // 2 * 360 / 60 = 12 degrees per frame.
            gameObject.transform.Rotate(0, 0, rotations * 360 / frames);
            yield return null;
        }
        Debug.Log("DiaUI wordpos345 " + BanaUI.position);
        // 为玩家加血
        player.GetComponent<PlayerStats>().Heal(HealHp);
        AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.NineBananas, 1);
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (player.GetComponent<PlayerStats>().ifMagnet == true)
        {
            // timer grows only while the magnet is on and is never reset, so the one-second wait
            // happens once per banana.
            if (timer > 1)
            {
                // Pull stops once within 0.5 on both axes; each frame moves it at most 0.5 units.
                if (Mathf.Abs(player.transform.position.y - transform.position.y) >= 0.5f || Mathf.Abs(player.transform.position.x - transform.position.x) >= 0.5f)
                {
                    gameObject.transform.position = Vector3.MoveTowards(transform.position, player.transform.position, 0.5f);
                }
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
    }


   
}
