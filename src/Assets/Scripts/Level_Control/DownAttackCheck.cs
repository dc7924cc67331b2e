/*
 * Detects what the player's downward attack hits through a trigger on a child of the player:
 * living enemies and minerals with HP left. Each target counts once per attack via AttackHashMap,
 * adds to the attack count, vibrates the phone, bounces the player away, plays a sound and, for
 * enemies, briefly slows time. When the damage call returns true, DepthRecord grows and a floating
 * "+N米" label is shown. AttackEnd must run between attacks or the same targets stay ignored. Start
 * needs a parent with Playercontrol, PlayerStats and Rigidbody2D, plus a FlowTextCanvas-tagged
 * canvas.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class DownAttackCheck : MonoBehaviour
{
    // 碰撞检测的HashMap
    public Dictionary<int, string> AttackHashMap = new Dictionary<int, string>();
    private HashSet<Collider2D> _Collider2DSet = new HashSet<Collider2D>();

    Playercontrol player;
    PlayerStats playerStats;
    Rigidbody2D playerRigidbody2D;
    Canvas FlowTextCanvas;
    GameObject DepthUpdatePrefab;
    GameObject MineralBreakPrefab;
    Transform playerRoot;

    /// <summary>
    /// Last bounce speed computed by Rebound; coefscale is the fraction of the incoming speed kept.
    /// </summary>
    public float coef;
    public float coefscale = 0.8f;

    /// <summary>
    /// Bounce speed is the larger of |vx| and |vy|, capped at 99, times coefscale; for example,
    /// velocity (2, -15) gives 15 × 0.8 = 12, so a straight-up direction yields (0, 12).
    /// </summary>
    void Rebound(Vector2 direction)
    {
        direction.Normalize();
        float limitspeed = 99f;

        float x_Vel = Mathf.Max(Mathf.Sqrt(playerRigidbody2D.velocity.x * playerRigidbody2D.velocity.x), Mathf.Sqrt(playerRigidbody2D.velocity.y * playerRigidbody2D.velocity.y));
        coef = coefscale * Mathf.Min(x_Vel, limitspeed);
        Vector2 directionMove = new Vector2(coef * direction.x, coef * direction.y);
        // v -= v - d leaves v equal to directionMove, so the old velocity is replaced, not
        // blended.
        playerRigidbody2D.velocity -= playerRigidbody2D.velocity - directionMove;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.gameObject.tag == "Enemy" && collision.transform.gameObject.GetComponent<EnemyControl>().isDeath == false)
        {
            // 把胡怪物挖了解释掉
            if (AttackHashMap.ContainsKey(collision.gameObject.GetInstanceID()))
            {
                // Already hit during this attack; ignored until AttackEnd clears the map.
                return;
            }

            playerStats.AttackNum++;
            // Fires only when the count lands exactly on 20; LoadStart resets AttackNum to 0 when
            // its scene starts.
            if (playerStats.AttackNum == 20)
            {
                AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.TwentyAttack);
            }

            AttackHashMap.Add(collision.gameObject.GetInstanceID(), collision.gameObject.name);

            //震动手机
            PhoneVibrate.Instance.WeakVibrate();

            Debug.Log("digEnemy");

            player.OnAttack();

            // Points from the target to the player, so the bounce pushes the player away; Rebound
            // normalises it.
            Vector2 direction = new Vector2(playerRigidbody2D.transform.position.x - collision.transform.position.x, playerRigidbody2D.transform.position.y - collision.transform.position.y);
            Rebound(direction);

            AudioController.Instance.PlaySound(AudioName.攻击怪物);


            // Only a true result from Gethurt adds HitEnemyDepthAdd to DepthRecord and shows the
            // label, which floats for about 1.3 s.
            if (collision.gameObject.GetComponent<EnemyControl>().Gethurt(playerStats.Damage, playerStats.isKillEnemyGetsDiamond(), playerStats.isKillEnemyHeals()) == true)
            {
                playerStats.DepthRecord += playerStats.HitEnemyDepthAdd;
                GameObject depthUpdateItem = Instantiate(DepthUpdatePrefab, FlowTextCanvas.transform);
                depthUpdateItem.transform.Find("Text").GetComponent<Text>().text = "+" + playerStats.HitEnemyDepthAdd + "米";
                StartCoroutine(DepthUpdateShow(1f, depthUpdateItem, collision.transform.position));
            }

            // 修改时间轴
            StartCoroutine(SlowTimeWhenAttack());
        }
        else if (collision.transform.gameObject.tag == "Mineral" && collision.transform.gameObject.GetComponent<MineralControl>().MineralHP > 0)
        {
            // 把这个矿石挖了解释掉
            if (AttackHashMap.ContainsKey(collision.gameObject.GetInstanceID()))
            {
                return;
            }

            playerStats.AttackNum++;
            if (playerStats.AttackNum == 20)
            {
                AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.TwentyAttack);
            }

            AttackHashMap.Add(collision.gameObject.GetInstanceID(), collision.gameObject.name);

            //震动手机
            PhoneVibrate.Instance.WeakVibrate();
            player.OnAttack();

            Debug.Log("digMineral");
            Vector2 direction = new Vector2(playerRigidbody2D.transform.position.x - collision.transform.position.x, playerRigidbody2D.transform.position.y - collision.transform.position.y);
            Rebound(direction);
            Debug.Log("Rebound +" + collision.tag);
            // 创建击碎矿石的动画生效特效
            GameObject mineralBreakItem = Instantiate(MineralBreakPrefab);
            mineralBreakItem.transform.position = collision.transform.position + .3f * Vector3.up;
            // The effect's animator trigger is "Mineral" followed by the mineral's type, and the
            // effect object is destroyed after 1 s.
            mineralBreakItem.GetComponent<Animator>().SetTrigger("Mineral" + collision.GetComponent<MineralControl>().type);
            Destroy(mineralBreakItem, 1f);

            AudioController.Instance.PlaySound(AudioName.敲碎石头);

            // Same pattern as for enemies, using HitMineralDepthAdd when SetMineral returns true;
            // minerals do not start the time slowdown.
            if (collision.gameObject.GetComponent<MineralControl>().SetMineral(playerStats.Damage, playerStats.isDoubleDiamond()) == true)
            {
                playerStats.DepthRecord += playerStats.HitMineralDepthAdd;
                GameObject depthUpdateItem = Instantiate(DepthUpdatePrefab, FlowTextCanvas.transform);
                depthUpdateItem.transform.Find("Text").GetComponent<Text>().text = "+" + playerStats.HitMineralDepthAdd + "米";
                StartCoroutine(DepthUpdateShow(1f, depthUpdateItem, collision.transform.position));
            }
        }
    }

    /// <summary>
    /// 攻击结束后调用，用于清空碰撞检测的HashMap，保证下一次攻击有效
    /// </summary>
    public void AttackEnd()
    {
        AttackHashMap.Clear();
    }

    // 协程 实现击刀减速
    IEnumerator SlowTimeWhenAttack()
    {
        // 攻击下落时，整个世界慢速
        Time.timeScale = 0.2f;
        // Time.timeScale is global: 0.2 for 7 frames, then +0.1 per frame for 8 frames up to about
        // 1.0, then set exactly to 1 to drop float drift; frames are counted by yield, so the
        // effect lasts about 15 frames at any scale.
        for (int i = 0; i < 7; ++i)
        {
            yield return 0;
        }
        for (int i = 0; i < 8; ++i)
        {
            Time.timeScale = Time.timeScale + 0.1f;
            yield return 0;
        }
        Time.timeScale = 1;
    }

    public IEnumerator DepthUpdateShow(float duration, GameObject item, Vector3 objPos)
    {
        float AppearDur = 0.3f; // 淡入时长
        float IdleDur = 0.7f;  // 淡入后待机时长
        float DisappDur = 0.3f; // 淡出时长
        float AppearSpeed = 1f / AppearDur;
        float timer = 0f;
        float SplashSpeed = 3 / DisappDur; // 闪烁三次为规则

        // Each frame, the world point is projected through Camera.main into screen space, so the
        // label stays over the hit spot while the camera moves.
        item.GetComponent<RectTransform>().anchoredPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, objPos);

        // 淡入并且向上
        timer = 0f;
        while (timer < AppearDur)
        {
            // AppearSpeed is 1 / 0.3 ≈ 3.33 units per second, so the point rises about one world
            // unit during the 0.3 s appear phase.
            objPos = objPos + Vector3.up * AppearSpeed * Time.deltaTime;
            item.GetComponent<RectTransform>().anchoredPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, objPos);
            yield return 0;
            timer += Time.deltaTime;
        }

        // 逗留在原地
        timer = 0f;
        while (timer < IdleDur)
        {
            item.GetComponent<RectTransform>().anchoredPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, objPos);
            yield return 0;
            timer += Time.deltaTime;
        }

        // 淡出和闪烁
        float flashalpha = 0f;
        CanvasGroup canvasGroup = item.GetComponent<CanvasGroup>();
        timer = 0f;
        while (timer < DisappDur)
        {
            item.GetComponent<RectTransform>().anchoredPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, objPos);
            // SplashSpeed is 3 / 0.3 = 10 per second, so flashalpha reaches about 3 during the
            // fade, giving three sine cycles that push alpha down and up; alpha is forced to 0
            // before the label is destroyed.
            flashalpha += (SplashSpeed * Time.deltaTime);
            canvasGroup.alpha += -Mathf.Sin((flashalpha * 2f * Mathf.PI));
            yield return 0;
            timer += Time.deltaTime;
        }
        canvasGroup.alpha = 0;
        Destroy(item);
    }

    private void Start()
    {
        player = transform.parent.GetComponent<Playercontrol>();
        playerStats = transform.parent.GetComponent<PlayerStats>();
        playerRigidbody2D = transform.parent.GetComponent<Rigidbody2D>();

        playerRoot = transform.parent.Find("SkeletonUtility-SkeletonRoot");
        FlowTextCanvas = GameObject.FindGameObjectWithTag("FlowTextCanvas").GetComponent<Canvas>();

        DepthUpdatePrefab = Resources.Load("Prefabs/DepthUpdate") as GameObject;
        MineralBreakPrefab = Resources.Load("Prefabs/MineralBreak") as GameObject;
    }
}
