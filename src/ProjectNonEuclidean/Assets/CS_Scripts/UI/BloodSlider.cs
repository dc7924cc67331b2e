/*
 * Shows an enemy's health bar above it on screen for two seconds after each Show call. Show reads
 * the enemy's maximum HP and works out an offset from its collider and tilt. Update then follows
 * the enemy, copies EnemyControl.Hp into the slider and hides the bar once Timer passes Duration.
 * Unshow hides the bar and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
public class BloodSlider : MonoBehaviour
{
    private static readonly float Duration = 2;   //Hp_bar appear time
    private CanvasGroup GetCanvasGroup;
    public Slider GetSlider;
    private Vector3 OffestCenter;
    private float OffestY = 1f;
    public GameObject Pos;
    public EnemyControl enemyControl;
    public bool isShowing;
    public float Timer;

    public void Show(GameObject Dis)
    {
        GetCanvasGroup = GetComponent<CanvasGroup>();
        GetSlider = GetComponent<Slider>();
        isShowing = true;
        Pos = Dis;
        enemyControl = Pos == null ? null : Pos.GetComponent<EnemyControl>();
        if (Pos == null || enemyControl == null)
        {
            Debug.Log("Didn't find enemy");
            return;
        }
        //Initialize blood bar value
        GetSlider.maxValue = Pos.GetComponent<EnemyStats>().properties.HP;
        Timer = 0;
        GetCanvasGroup.alpha = 1;
        //Calculate slope
        float offsetK = Vector3.Dot(Pos.transform.up, Vector3.up) / (Pos.transform.up.magnitude);

        // Below 0.1 the enemy lies nearly on its side, so half the collider width is used instead
        // of dividing by a near-zero value. Otherwise, for a height of 2 and offsetK 0.5, OffestY
        // = 0.2 + 2 / 0.5 / 2 = 2.2.
        if (Mathf.Abs(offsetK) < 0.1f)
        {
            OffestY = 0.2f + Pos.GetComponent<Collider2D>().bounds.size.x / 2;
        }
        else         //Calculate blood bar Y offset based on slope
        {
            OffestY = 0.2f + (Pos.GetComponent<Collider2D>().bounds.size.y / offsetK / 2);
        }
        OffestCenter = Pos.transform.up * (Pos.GetComponent<Collider2D>().bounds.size.y / 2);
    }

    public void Unshow()
    {
        GetCanvasGroup.alpha = 0;
        Destroy(gameObject);
    }

    void Update()
    {
        if (isShowing)  //Green slider status
        {
            Timer += Time.deltaTime;
            if (Timer > Duration)
            {
                isShowing = false;
                GetCanvasGroup.alpha = 0;
            }

            GetComponent<RectTransform>().anchoredPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, Pos.transform.position+OffestCenter+Vector3.up*OffestY);
            GetSlider.value = enemyControl.Hp;
        }
    
    }
}
