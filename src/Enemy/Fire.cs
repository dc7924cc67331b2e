/*
 * Damages the player through a 2D trigger, applied identically on enter, stay and exit: each time,
 * if the player's canhurt is true, it calls PlayerStats.Hurt with hurt and adds one step to the
 * FireAttack achievement. GargoylEnemy sets hurt and switches this object on, and FireEndEvent
 * resets the scale, clears the parent's isAttack flag and hides it again.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{

    public float hurt;
    public float duration;

    public void FireStartEvent()
    {
    }
    public void FireEndEvent()
    {
        // Sets a fixed scale before hiding, so the next activation starts from this size.
        transform.localScale = new Vector3(0.8f, 2.25f, 1);
        // The parent must carry an Animator; GargoylEnemy sets this same isAttack flag to true
        // when an attack starts.
        transform.parent.GetComponent<Animator>().SetBool("isAttack", false);
        gameObject.SetActive(false);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<PlayerStats>().canhurt)
        {
            collision.gameObject.GetComponent<PlayerStats>().Hurt(hurt, -1,true);
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FireAttack, 1);
        }
    }
    /// <summary>
    /// Stay is raised on every physics step while overlapping, so damage repeats for as long as the
    /// player remains inside and canhurt stays true.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<PlayerStats>().canhurt)
        {
            collision.gameObject.GetComponent<PlayerStats>().Hurt(hurt, -1,true);
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FireAttack, 1);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<PlayerStats>().canhurt)
        {
            collision.gameObject.GetComponent<PlayerStats>().Hurt(hurt, -1,true);
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.FireAttack, 1);
        }
    }

}
