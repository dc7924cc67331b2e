/*
 * Holds a rebound helper acting on the Rigidbody2D of the Player-tagged object found in Start; its
 * trigger handler does nothing.
 */
using UnityEngine;

public class Hookcontrol : MonoBehaviour
{
    public int HoookDamage = 1;
    public float Limitspeed = 6;
    GameObject togetplayer;
    Rigidbody2D Thisrig2d;
    public bool IsAttack;
    public float coefscale;
    float coef;

    void Start()
    {
        Init();
    }
    void Init()
    {
        togetplayer = GameObject.FindGameObjectWithTag("Player");
        Thisrig2d = togetplayer.GetComponent<Rigidbody2D>();
        // Overwrites any inspector value of coefscale with 0.8 when Start runs.
        coefscale = 0.8f;
        IsAttack = false;
    }

    void Rebound(Vector2 direction)
    {
        float vel = Mathf.Sqrt(Thisrig2d.velocity.x * Thisrig2d.velocity.x + Thisrig2d.velocity.y * Thisrig2d.velocity.y);

        // Bounce speed is the larger of |vx| and |vy| with no cap; velocity is then set to coef ×
        // direction, with direction used as given, not normalised.
        float x_Vel = Mathf.Max(Mathf.Sqrt(Thisrig2d.velocity.x * Thisrig2d.velocity.x), Mathf.Sqrt(Thisrig2d.velocity.y * Thisrig2d.velocity.y));

        coef = coefscale * x_Vel;
        Vector2 directionmove = new Vector2(coef * direction.x, coef * direction.y);

        Thisrig2d.velocity -= Thisrig2d.velocity - directionmove;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

    }
}
