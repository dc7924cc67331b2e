/*
 * Volcano trap that fires from the player's position rather than from contact. Once the player is
 * at or below its height, Update shows a reminder prefab for remindTime seconds and then fires the
 * trap. Firing shows the Magma child and moves the volcano to z -1. Init in Start hides the sprite
 * and the magma and resets the reminder state.
 */
using UnityEngine;

public class VolcanoControl : BaseTrap
{
    private GameObject player;
    private GameObject magma;
    public float remindTime = 2f;
    private float timer;
    private bool reminded;
    private bool remindCreated;
    public GameObject maincamera;
    private SpriteRenderer sprite;
    private GameObject Remind_gameobject;
    public void Init()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        magma = transform.Find("Magma").gameObject;
        magma.SetActive(false);
        timer = 0f;
        reminded = false;
        remindCreated = false;
        sprite = gameObject.GetComponent<SpriteRenderer>();
        sprite.enabled = false;
    }
    public bool CheckSetActive()
    {
        // remindCreated keeps the reminder running once it has started, even if the player climbs
        // back above.
        if(player.transform.position.y <= transform.position.y || remindCreated)
        {
            return true;
        }
        return false;
    }
    protected override void OnTrapStart()
    {
        
        base.OnTrapStart();
        
    }
    protected override void OnTrapInEffect()
    {
        base.OnTrapInEffect();
        if (!magma.activeSelf)
        {
            magma.SetActive(true);
        }
        transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
    }
    protected override void OnTrapExpire()
    {
        base.OnTrapExpire();
    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }
    private void Remind()
    {
        if(timer <= remindTime)
        {
            if (!remindCreated)
            {
                Remind_gameobject = Instantiate(Resources.Load<GameObject>("Prefabs/Remind"));
                Remind_gameobject.transform.position = player.transform.position + new Vector3(0, 1, 0);
                Remind_gameobject.GetComponent<RemindControl>().durTime = remindTime;
                remindCreated = true;
            }
            if (!maincamera)
            {
                maincamera = Camera.main.gameObject;
            }
            // The target sits at the volcano's x, just below the camera's centre. For example,
            // camera y 0 and size 5.5 give y -5.
            Vector3 endpos = new Vector3(
                transform.position.x, 
                maincamera.transform.position.y - maincamera.GetComponent<Camera>().orthographicSize / 1.1f,
                -1);
            Vector3 pos = Remind_gameobject.transform.position;
            // Each frame closes a fraction of the gap equal to 10 times the frame time, about a
            // sixth at 60 frames per second.
            Remind_gameobject.transform.position = new Vector3(
                Mathf.Lerp(pos.x, endpos.x, 10f * Time.deltaTime),
                Mathf.Lerp(pos.y, endpos.y, 10f * Time.deltaTime),
                -1
                );
            timer += Time.deltaTime;
        }
        else
        {
            // reminded becomes true only here, when the reminder object is destroyed.
            if (Remind_gameobject)
            {
                Destroy(Remind_gameobject);
                reminded = true;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (CheckSetActive() && !reminded)
        {
            Remind();
        }
        if (reminded)
        {
            OnTrapInEffect();
        }
    }
}
