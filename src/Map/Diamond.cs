/*
 * Pickup that adds diamonds. It uses the same spawn spin and fly-to-UI collection as Banana, but
 * targets the diamond image. On arrival it adds one diamond and one ThousandDiamond achievement
 * step. A second diamond and step are added when the player's ifDeposit and Playercontrol.uping
 * are both true. Magnet pull works as for Banana, with a tighter 0.1 stop distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Diamond : MonoBehaviour
{
    GameObject player;
    PlayerStats playerStats;
    Transform DiaUI;
    bool isGet = false;
    private float timer;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && isGet == false)
        {
            StartCoroutine(DisAppearAnimation());
            isGet = true;
        }
    }

    void Start()
    {
        StartCoroutine(AppearAnimation());
        DiaUI = GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").Find("Diamond").Find("Image");
        player = GameObject.FindGameObjectWithTag("Player");
        playerStats = player.GetComponent<PlayerStats>();
    }
    IEnumerator AppearAnimation()
    {
        int frames = 30;
        int rotations = 1;
        for (int i = 0; i < frames; i++)
        {
            gameObject.transform.Rotate(0, 0, rotations * 360 / frames);
            yield return null;
        }
    }
    IEnumerator DisAppearAnimation()
    {
        int frames = 60;
        int rotations = 2;
        AudioController.Instance.PlaySound("收集钻石");
        Vector3 UiPos = Camera.main.transform.position + DiaUI.position;
        while (true)
        {
            UiPos = Camera.main.transform.position + DiaUI.position;
            if (!(UiPos.y - transform.position.y >= 0.5f))
            {
                break;
            }
            gameObject.transform.position = Vector3.MoveTowards(transform.position, UiPos, 3);
            gameObject.transform.Rotate(0, 0, rotations * 360 / frames);
            yield return null;
        }
        // 为玩家加钻石
        playerStats.SetDiamond(1);
        AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.ThousandDiamond, 1);
        // Both flags must be true at the moment of collection for the bonus diamond.
        if (playerStats.ifDeposit == true && player.GetComponent<Playercontrol>().uping == true)
        {
            playerStats.SetDiamond(1);
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.ThousandDiamond, 1);
        }
        // Checked after the additions, so every diamond collected while the count is 50 or more
        // adds a step.
        if(playerStats.DiamondNum >= 50){
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.OwnFiftyDiamond, 1);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Flashes the _Alpha value along |sin(phase * PI)|. With SplashSpeed = 1 / 0.2 = 5, the phase
    /// goes from 0 to about 1 over 0.2 seconds, so alpha rises to 1 midway and falls back, then is
    /// set to 0. Renderer.material gives this renderer its own material instance.
    /// </summary>
    IEnumerator Flash()
    {
        float Duration = 0.2f;
        float Timer = 0;
        int SplashTimes = 1;
        float hurtflashalapha = 0;
        float SplashSpeed = SplashTimes / Duration;
        while (Timer <= Duration)
        {
            hurtflashalapha += SplashSpeed * Time.deltaTime;
            GetComponent<Renderer>().material.SetFloat("_Alpha", Mathf.Abs(Mathf.Sin(hurtflashalapha*Mathf.PI)));
            Timer += Time.deltaTime;
            yield return 0;
        }
        GetComponent<Renderer>().material.SetFloat("_Alpha", 0);

    }

    void Update()
    {
        if (playerStats.ifMagnet == true)
        {
            if (timer > 1)
            {
                // Pull stops only within 0.1 on both axes, closer than Banana's 0.5.
                if (Mathf.Abs(player.transform.position.y - transform.position.y) >= 0.1f || Mathf.Abs(player.transform.position.x - transform.position.x) >= 0.1f)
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
