/*
 * Drives a ground enemy that alternates between standing still unprotected and walking protected.
 * It uses the same ledge, ground and contact turning as Groundenemy. Update runs the ledge and
 * ground probes, and FixedUpdate handles the phase timer and the horizontal move. _currentV keeps
 * the walking speed and direction, while v is the speed actually applied, held at 0 while idle.
 * EnemyControl.isProtected is turned off in Idle and on in Moving, and the enemy starts in Idle.
 */
using UnityEngine;
using Spine.Unity;

public class HedgehogEnemy : MonoBehaviour
{
    private static readonly string SpritesPath = @"Sprites/tortoise/tortoise";
    private enum Stats { Moving, Idle}
    public float MovingDuration=3.0F;
    public float IdleDuration = 2F;
    public float v;
    public float downv;
    public float ColiderRX;
    public float ColiderRY;
    private float Timer;
    bool isground;
    bool ifrightground;
    bool ifleftground;
    /// <summary>
    /// Remembered walking velocity, copied back into v each Moving step.
    /// </summary>
    private float _currentV;
    private Animator animator;
    private SkeletonMecanim skeletonMecanim;
    private EnemyControl enemyControl;
    RaycastHit2D info;
    private Stats _stats;
    void Init()
    {
        downv = 2f;
        v = GetComponent<EnemyStats>().properties.Velocity;
        _currentV = v;
        this.ColiderRX = (GetComponent<CircleCollider2D>().radius)*transform.localScale.x;
        this.ColiderRY = (GetComponent<CircleCollider2D>().radius) * transform.localScale.y;
        animator = GetComponent<Animator>();
        enemyControl = GetComponent<EnemyControl>();
        _stats = Stats.Idle;
        skeletonMecanim = GetComponent<SkeletonMecanim>();
        if (v >= 0)
        {
            skeletonMecanim.skeleton.ScaleX = -skeletonMecanim.skeleton.ScaleX;
        }
        // Param0 is the idle time and Param1 the walking time, replacing the field defaults.
        IdleDuration = GetComponent<EnemyStats>().properties.Param0;
        MovingDuration = GetComponent<EnemyStats>().properties.Param1;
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
    void MidCheck()
    {
        info = Physics2D.Raycast(transform.position, Vector2.down, 0.1f, LayerMask.GetMask("Ground", "GroundEditor"));
        Debug.DrawLine(transform.position, transform.position + new Vector3(0, -0.1f, 0), Color.red);
        isground = false;
        if (info)
        {
            isground = true;
        }
        if (!isground)
        {
            transform.Translate(new Vector3(0, -downv * Time.deltaTime, 0));
        }
    }
    void Rightcheck()
    {
        info = Physics2D.Raycast(transform.position + new Vector3(ColiderRX, 0, 0), Vector2.down, GetComponent<CircleCollider2D>().radius+0.01f, LayerMask.GetMask("Ground", "GroundEditor"));
        Debug.DrawRay(transform.position, new Vector2(GetComponent<CircleCollider2D>().radius, 0), Color.red);
        ifrightground = false;
        if (info)
        {
            ifrightground = true;
        }
        // While idle, v is 0, so neither ledge check can turn the enemy; only collisions can.
        if (!ifrightground && v > 0)
        {
            Turnback();
        }
    }
    void Leftcheck()
    {
        info = Physics2D.Raycast(transform.position - new Vector3(ColiderRX, 0, 0), Vector2.down, GetComponent<CircleCollider2D>().radius+0.01f, LayerMask.GetMask("Ground", "GroundEditor"));
        Debug.DrawRay(transform.position, new Vector2(-GetComponent<CircleCollider2D>().radius, 0), Color.red);
        ifleftground = false;
        if (info)
        {
            ifleftground = true;
        }
        if (!ifleftground && v < 0)
        {
            Turnback();
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Mineral")
        {
            Turnback();

        }
    }
    void Turnback()
    {
        v = -v;
        // Negating _currentV as well means a turn during the idle phase still holds when walking
        // resumes.
        _currentV = -_currentV;
        skeletonMecanim.skeleton.ScaleX = -skeletonMecanim.skeleton.ScaleX;
    }



    void Start()
    {
        Init();

    }

    void Update()
    {
        Rightcheck();
        Leftcheck();
        MidCheck();
    }

    void FixedUpdate()
    {
        // The fixed step drives the timer, e.g. IdleDuration 2 with 0.02 steps switches to Moving
        // after about 100 steps.
        Timer += Time.deltaTime;
        if (_stats == Stats.Idle)
        {
            // Idle keeps v at zero and the enemy unprotected on every step, so outside writes to
            // either are overridden.
            if (v != 0)
            {
                v = 0;
            }
            if (enemyControl.isProtected)
            {
                enemyControl.isProtected = false;
            }
            if (Timer > IdleDuration)
            {
                _stats = Stats.Moving;
                animator.SetBool("isAttack", true);
                Timer = 0;
            }
        }
        else if (_stats == Stats.Moving)
        {
            // Restores the remembered direction and speed at the start of each walking phase and
            // keeps it there.
            if (v != _currentV)
            {
                v = _currentV;
            }
            if (!enemyControl.isProtected)
            {
                enemyControl.isProtected = true;
            }
            if (Timer >MovingDuration)
            {
                _stats = Stats.Idle;
                animator.SetBool("isAttack", false);
                Timer = 0;
            }
        }
        // Moves in FixedUpdate by the fixed step, e.g. v = 1.5 with a 0.02 step gives 0.03 units
        // per step.
        transform.Translate(new Vector3(v * Time.deltaTime, 0, 0));
    }



}
