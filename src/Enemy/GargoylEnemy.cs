/*
 * Runs a stationary enemy that alternates between idling and breathing fire on a timer. Init reads
 * both phase lengths and the fire's damage from EnemyStats, then finds the child "Fire" and hides
 * it. FixedUpdate adds time to one shared Timer; when the current phase's length is exceeded, it
 * resets Timer and switches phase. Entering Attack shows the fire, sets isAttack and triggers
 * isFireStart, while leaving it only triggers isFireEnd; hiding the fire is left to
 * Fire.FireEndEvent. While dead, the state is forced to Idle and the fire is hidden on every step.
 */
using UnityEngine;
using Spine.Unity;

public class GargoylEnemy : MonoBehaviour
{
    private static readonly string SpritesPath = @"Sprites/Gargoyl/stone";
    private enum Stats {  Idle, Attack };
    /// <summary>
    /// These defaults are replaced in Init by Param0 and Param1.
    /// </summary>
    public float IdleDuration = 4F;
    public float AttackDuration = 2F;
    public float rotationZ;   
    private EnemyControl enemyControl;
    private GameObject Fire;
    private float ScaleY;
    private Stats _stats;
    private Animator animator;
    private SkeletonMecanim skeletonMecanim;
    private float Timer;
    private RaycastHit2D info;

    void Init()
    {
        _stats = Stats.Idle;
        animator = GetComponent<Animator>();
        Fire=transform.Find("Fire").gameObject;
        Fire.SetActive(false);
        skeletonMecanim = GetComponent<SkeletonMecanim>();
        enemyControl = GetComponent<EnemyControl>();
        IdleDuration=GetComponent<EnemyStats>().properties.Param0;
        AttackDuration=GetComponent<EnemyStats>().properties.Param1;
        // The child Fire deals whatever Hurt value this enemy's properties hold.
        Fire.GetComponent<Fire>().hurt =GetComponent<EnemyStats>().properties.Hurt;
        ScaleY =transform.localScale.y;
        // 修改mesh render的贴图
        var mainTex = (Resources.Load(SpritesPath + GetComponent<EnemyStats>().properties.SpriteID + "_Material") as Material).GetTexture("_MainTex");
        if (mainTex)
        {
            MeshRenderer MeshRenderer = GetComponent<MeshRenderer>();
            MaterialPropertyBlock props = new MaterialPropertyBlock();
            MeshRenderer.GetPropertyBlock(props);
            props.SetTexture("_MainTex", mainTex);
            MeshRenderer.SetPropertyBlock(props);
        }
    }
    void Start()
    {
        Init();
    }

    void Update()
    {
        if (!enemyControl.isDeath)
        {
            switch (_stats)
            {
                case Stats.Idle:
                    break;
                case Stats.Attack:
                    break;
            }
        }

    }

    void FixedUpdate()
    {
        if (!enemyControl.isDeath)
        {
            // Inside FixedUpdate, deltaTime is the fixed step, e.g. IdleDuration 4 with a 0.02
            // step takes about 200 steps before the first attack.
            Timer += Time.deltaTime;
            switch (_stats)
            {
                case Stats.Idle:
                    if (Timer > IdleDuration)
                    {
                        Timer = 0;
                        _stats = Stats.Attack;
                        Fire.SetActive(true);
                        animator.SetBool("isAttack", true);
                        Fire.GetComponent<Animator>().SetTrigger("isFireStart");
                    }
                    break;
                case Stats.Attack:
                    if(Timer> AttackDuration)
                    {
                        Timer = 0;
                        _stats = Stats.Idle;
                        // The fire is not hidden here; Fire.FireEndEvent hides it and clears
                        // isAttack.
                        Fire.GetComponent<Animator>().SetTrigger("isFireEnd");
                    }
                    break; 
            }
        }
        else
        {
            _stats = Stats.Idle;
            Fire.SetActive(false);
        }

    }


}
