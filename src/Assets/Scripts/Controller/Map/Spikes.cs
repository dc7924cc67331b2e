/*
 * Spike hazard that hurts the player with `hurt` damage on entering, on every physics step while
 * overlapping, and on leaving, each time adding one step to the SpikeAttack achievement. Every
 * callback checks PlayerStats.canhurt first, so contact while it is false does nothing, including
 * no achievement step.
 */
using UnityEngine;

public class Spikes : MonoBehaviour
{
    /// <summary>
    /// Damage per hit; passed to Hurt together with -1.
    /// </summary>
    public int hurt = 1;

  
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<PlayerStats>().canhurt)
        {
            collision.gameObject.GetComponent<PlayerStats>().Hurt(hurt, -1);
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.SpikeAttack, 1);
        }


    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<PlayerStats>().canhurt)
        {
            collision.gameObject.GetComponent<PlayerStats>().Hurt(hurt, -1);
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.SpikeAttack, 1);
        }
    }
    /// <summary>
    /// This fires on every physics step while the colliders overlap, so damage repeats at that rate
    /// unless canhurt blocks it.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<PlayerStats>().canhurt)
        {
            collision.gameObject.GetComponent<PlayerStats>().Hurt(hurt, -1);
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.SpikeAttack, 1);
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
