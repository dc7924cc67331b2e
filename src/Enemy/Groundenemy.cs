/*
 * Walks a ground enemy along platforms. It turns around at ledges and on touching the player,
 * other enemies or minerals, and drops at a fixed speed when nothing is under it. Each Update runs
 * the right ledge probe, the left ledge probe, the ground probe and then the horizontal move, so a
 * turn decided this frame already applies to that frame's move. Each ledge probe casts down from a
 * point one scaled radius to that side; a miss on the side it is heading toward reverses v and the
 * skeleton's ScaleX together. This script reads no death state, so it moves every frame.
 */
using UnityEngine;
using Spine.Unity;

public class Groundenemy : MonoBehaviour
{
    private static readonly string SpritesPath = @"Sprites/Spider/spider";
    public float v;
    /// <summary>
    /// Falling speed in units per second; Init always sets it to 2.
    /// </summary>
    public float downv;
    bool isground;
    public float ColiderRX;
    public float ColiderRY;
    bool ifrightground;
    bool ifleftground;
    private Animator animator;
    private SkeletonMecanim skeletonMecanim;
    RaycastHit2D info;
    void Init()
    {
        downv = 2f;
        v = GetComponent<EnemyStats>().properties.Velocity;
        // Sideways offset of the ledge probes, e.g. radius 0.5 at x scale 2 puts each probe 1 unit
        // from the centre.
        this.ColiderRX = (GetComponent<CircleCollider2D>().radius) * transform.localScale.x;
        this.ColiderRY = (GetComponent<CircleCollider2D>().radius) * transform.localScale.y;
        animator = GetComponent<Animator>();
        skeletonMecanim = GetComponent<SkeletonMecanim>();
        if (v >= 0)
        {
            skeletonMecanim.skeleton.ScaleX = -skeletonMecanim.skeleton.ScaleX;
        }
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
        // Only ground within 0.1 below the pivot counts. On a miss the enemy sinks downv *
        // deltaTime, e.g. 2 * 0.016 = 0.032 units per frame.
        info = Physics2D.Raycast(transform.position, Vector2.down, 0.1F, LayerMask.GetMask("Ground", "GroundEditor"));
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
        // Length is the unscaled radius plus 0.01, measured from the centre's height, so the ray
        // reaches just past the bottom of an unscaled circle.
        info = Physics2D.Raycast(transform.position + new Vector3(ColiderRX, 0, 0), Vector2.down, GetComponent<CircleCollider2D>().radius + 0.01F, LayerMask.GetMask("Ground", "GroundEditor"));
        Debug.DrawRay(transform.position, new Vector2(GetComponent<CircleCollider2D>().radius, 0), Color.red);
        ifrightground = false;
        if (info)
        {
            ifrightground = true;
        }
        // Only the leading edge matters: an empty right side turns the enemy only while it moves
        // right.
        if (!ifrightground && v > 0)
        {
            Turnback();
        }
    }
    void Leftcheck()
    {
        info = Physics2D.Raycast(transform.position - new Vector3(ColiderRX, 0, 0), Vector2.down, GetComponent<CircleCollider2D>().radius + 0.01F, LayerMask.GetMask("Ground", "GroundEditor"));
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
        if (collision.gameObject.tag == "Player"|| collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Mineral")
        {
            Turnback();
        }
    }
    /// <summary>
    /// Negating v and ScaleX together keeps the sprite facing its direction of travel.
    /// </summary>
    void Turnback()
    {
        v = -v;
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
        transform.Translate(new Vector3(v * Time.deltaTime, 0, 0));
    }
}
