/*
 * Moves a flying enemy horizontally at a constant speed from EnemyStats. It reverses when a short
 * ray in the direction of travel hits ground, or when it touches the player, another enemy or a
 * mineral. Start runs Init once to read the speed, apply a texture from a SpriteID-based material
 * and set the initial facing. Update then runs both wall checks and the move each frame while
 * EnemyControl.isDeath is false.
 */
using UnityEngine;
using Spine.Unity;

public class Flyenemy : MonoBehaviour
{
    private static readonly string SpritesPath = @"Sprites/Bat/bat";
    /// <summary>
    /// Signed horizontal speed in units per second; positive moves right.
    /// </summary>
    public float v;
    private RaycastHit2D info;
    private Animator Animator;
    private SkeletonMecanim skeletonMecanim;
    private EnemyControl enemyControl;
    void Init()
    {
        enemyControl = GetComponent<EnemyControl>();
        v=GetComponent<EnemyStats>().properties.Velocity;
        Animator = GetComponent<Animator>();
        skeletonMecanim = GetComponent<SkeletonMecanim>();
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
        // Zero or positive speed flips the skeleton once, so the sprite faces the starting
        // direction; TurnBack keeps this pairing by negating both together.
        if (v>=0)
        {
            skeletonMecanim.skeleton.ScaleX=-skeletonMecanim.skeleton.ScaleX;
        }
    }
    void Rightcheck()
    {
        // The ray starts at the centre and is as long as the collider's unscaled radius. A hit
        // turns the enemy only while it moves right, so ground on the trailing side is ignored.
        info = Physics2D.Raycast(transform.position, Vector2.right, GetComponent<CircleCollider2D>().radius ,LayerMask.GetMask("Ground","GroundEditor"));
        Debug.DrawRay(transform.position, new Vector2(GetComponent<CircleCollider2D>().radius, 0), Color.red);
        if (info&&v>0)
        {
            TurnBack();
        }
    }
    void Leftcheck()
    {
        info = Physics2D.Raycast(transform.position, Vector2.left, GetComponent<CircleCollider2D>().radius,LayerMask.GetMask("Ground","GroundEditor"));
        Debug.DrawRay(transform.position, new Vector2(GetComponent<CircleCollider2D>().radius, 0), Color.red);
        if (info&&v<0)
        {
            TurnBack();
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player"|| collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Mineral")
        {
            TurnBack();

        }
    }
    /// <summary>
    /// Negating v and ScaleX together keeps facing tied to direction; two calls in one frame cancel
    /// out.
    /// </summary>
    void TurnBack()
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
        if (!enemyControl.isDeath)
        {
            Rightcheck();
            Leftcheck();
            // Moves v * deltaTime along local x, e.g. v = 3 at 60 fps gives 0.05 units per frame.
            transform.Translate(new Vector3(v * Time.deltaTime, 0, 0));
        }
        
    }
}
