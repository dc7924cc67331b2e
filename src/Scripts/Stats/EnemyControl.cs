/*
 * Handles an enemy's contact damage to the player, the damage it takes, its drops and its death.
 * Start copies Hurt and HP from the EnemyStats on the same object and caches the renderer pieces.
 * A collision with a Player whose PlayerStats.canhurt is set queues a hit for the end of the frame
 * and bumps a per-type attack achievement. Gethurt lowers Hp, flashes the mesh through the
 * _FillPhase shader property, and either shows a health bar or calls OnDeath. OnDeath spawns
 * drops, counts kill achievements and starts a falling, spinning exit that destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
    public float hurt;
    public float Hp;
    Animator animator;
    public bool isDeath;
    private EnemyStats enemyStats;

    private GameObject BloodSlider;
    private MaterialPropertyBlock matPropertyBlock;
    MeshRenderer meshRenderer;

    /// <summary>
    /// While set, Gethurt takes no damage and only logs.
    /// </summary>
    public bool isProtected;

    private void OnCollisionStay2D(Collision2D collision)
    {
        Attack(collision);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Attack(collision);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        Attack(collision);
    }

    private void Attack(Collision2D collision)
    {
        // Enter, stay and exit callbacks all come here, so a hit is queued on each callback in
        // which this holds. canhurt is checked now, but Hurt runs later, at the end of the frame.
        if (!isDeath && collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<PlayerStats>().canhurt)
        {
            StartCoroutine(OnEndofFrame(() =>
            {
                // The enemy's instance id is passed as the source of the hit.
                collision.gameObject.GetComponent<PlayerStats>().Hurt(hurt, gameObject.GetInstanceID(), true);
                // Types 1 to 4 each add one step to their own attack achievement; any other type
                // counts none.
                switch (enemyStats.properties.type)
                {
                    case 1:
                        {
                            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.BatAttack, 1);
                        }
                        break;
                    case 2:
                        {
                            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.SpiderAttack, 1);
                        }
                        break;
                    case 3:
                        {
                            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.TurtleAttack, 1);

                        }
                        break;
                    case 4:
                        {
                            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FireAttack, 1);
                        }
                        break;
                }
            }));
        }
    }

    /// <summary>
    /// Returns true only when this hit brings Hp to zero or below. A protected enemy returns false
    /// without a flash.
    /// </summary>
    public bool Gethurt(int damage = 1, bool isGetsDia = false, bool isGetsHeal = false)
    {
        if(!isProtected)
        {
            Hp -= damage;

            StartCoroutine(Flash());
            if (Hp <= 0)
            {
                OnDeath(isGetsDia, isGetsHeal);
                if(BloodSlider)
                {
                    BloodSlider.GetComponent<BloodSlider>().Unshow();
                }
                return true;
            }
            else
            {
                // The bar is created once under FlowTextCanvas/BloodSliderPanel and reused on
                // later hits, each time shown for this object.
                if (BloodSlider == null)
                {
                    BloodSlider = Instantiate
                        (Resources.Load("Prefabs/BloodSlider", typeof(GameObject)),
                        GameObject.FindGameObjectWithTag("FlowTextCanvas").transform.Find("BloodSliderPanel")) as GameObject;
                }
                BloodSlider.GetComponent<BloodSlider>().Show(this.gameObject);
            }
        }
        else
        {
            Debug.Log("Enemy is protected!!");
        }
        return false;
    }
    public void OnDeath(bool isGetsDia, bool isGetsHeal)
    {
        // With both flags, a DoubleItem appears 0.5 above, with the diamond and banana parented to
        // its Point1 and Point2 children at zero local offset. A single flag spawns only that
        // drop, 0.1 above; neither flag spawns nothing.
        if(isGetsDia & isGetsHeal)
        {
            var doubleItemPrefab = Resources.Load("Prefabs/DoubleItem", typeof(GameObject));
            GameObject doubleItem = (GameObject)Instantiate(doubleItemPrefab);
            doubleItem.transform.position = this.transform.position + new Vector3(0, 0.5f, 0);
            Transform dropBoxDiamondPoint = doubleItem.transform.Find("Point1");
            Transform dropBoxHealPoint = doubleItem.transform.Find("Point2");
            
            var dropDia = Resources.Load("Prefabs/Diamond", typeof(GameObject));
            var dropHeal = Resources.Load("Prefabs/Banana", typeof(GameObject));
            GameObject diamond = (GameObject)Instantiate(dropDia);
            GameObject banana = (GameObject)Instantiate(dropHeal);
            diamond.transform.parent = dropBoxDiamondPoint;
            diamond.transform.localPosition = Vector3.zero;
            banana.transform.parent = dropBoxHealPoint;
            banana.transform.localPosition = Vector3.zero;
        }
        else if (isGetsHeal)
        {
            var dropHeal = Resources.Load("Prefabs/Banana", typeof(GameObject));
            GameObject banana = (GameObject)Instantiate(dropHeal);
            banana.transform.position = this.transform.position + new Vector3(0, 0.1f, 0);
        }
        else if (isGetsDia)
        {
            var dropDia = Resources.Load("Prefabs/Diamond", typeof(GameObject));
            GameObject diamond = (GameObject)Instantiate(dropDia);
            diamond.transform.position = this.transform.position + new Vector3(0, 0.1f, 0);
        }
        // Set before the coroutines start, so Attack stops queuing hits during the death fall.
        isDeath = true;

        // FirstMonster counts every kill; the switch below adds one per-type counter.
        AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FirstMonster, 1);

        switch (enemyStats.properties.type)
        {
            case 1:
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FiveHundredBat, 1);

                }
                break;
            case 2:
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FiveHundredSpider, 1);

                }
                break;
            case 3:
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FirstTurTle, 1);

                }
                break;
            case 4:
                {
                    AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FirstStone, 1);

                }
                break;
        }


        StartCoroutine(Flash());
        StartCoroutine(OnDeathAnimation());
    }

    /// <summary>
    /// Destroys the enemy at once, skipping the fall in OnDeathAnimation.
    /// </summary>
    public void OnDeathEvent()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Speed grows by 15 units/s² up to a cap of 30 while it spins 720 / 120 = 6 degrees per frame
    /// (integer math). It runs at most 120 frames or until the enemy is 20 units below its start,
    /// then destroys it.
    /// </summary>
    IEnumerator OnDeathAnimation()
    {

        int frames = 120;
        float height = 20;
        int rotations = 2;
        float acceleration = 15f;
        float maxspeed = 30f;

        float _speed = 0;
        float dis = this.transform.position.y - height;

        for (int i = 0; i < frames && this.transform.position.y >= dis; i++)
        {
            gameObject.transform.position -= new Vector3(0, _speed * Time.deltaTime, 0);
            gameObject.transform.Rotate(0, 0, rotations * 360 / frames);

            if(_speed < maxspeed)
            {
                _speed += acceleration * Time.deltaTime;
            }

            yield return null;
        }

        Destroy(this.gameObject);
    }

    IEnumerator Flash()
    {

        float Duration = 0.2f;
        float Timer = 0;
        int isflash = 1;

        float hurtflashalapha = 0;
        // SplashSpeed = 1 / 0.2 = 5, so the phase goes from 0 to about 1 in 0.2 s, and |sin(phase
        // * pi)| makes one rise-and-fall pulse.
        float SplashSpeed = isflash / Duration;

        while (Timer <= Duration)
        {
            hurtflashalapha += SplashSpeed * Time.deltaTime;
            meshRenderer.GetPropertyBlock(matPropertyBlock);
            matPropertyBlock.SetFloat("_FillPhase", Mathf.Abs(Mathf.Sin(hurtflashalapha * Mathf.PI)));
            meshRenderer.SetPropertyBlock(matPropertyBlock);
            Timer += Time.deltaTime;
            yield return 0;
        }
        // Reset to 0 after the loop, so no partial tint is left from the last frame.
        matPropertyBlock.SetFloat("_FillPhase", 0);
        meshRenderer.SetPropertyBlock(matPropertyBlock);
    }

    /// <summary>
    /// Runs the action after the current frame has rendered; a null action is skipped.
    /// </summary>
    IEnumerator OnEndofFrame(System.Action action)
    {
        yield return new WaitForEndOfFrame();
        action?.Invoke();
    }

    private void Init()
    {
        // Stats are copied from EnemyStats, so later changes to properties do not reach hurt or
        // Hp.
        hurt = GetComponent<EnemyStats>().properties.Hurt;
        Hp = GetComponent<EnemyStats>().properties.HP;
        animator = GetComponent<Animator>();
        enemyStats = GetComponent<EnemyStats>();
        meshRenderer = GetComponent<MeshRenderer>();
        matPropertyBlock = new MaterialPropertyBlock();
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }
}
