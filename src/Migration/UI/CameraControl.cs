/*
 * Moves an orthographic camera to follow the object tagged Player up and down, and shakes it on
 * request. Start finds the player, sets followdistance to half the orthographic size and lowers
 * the camera on tall screens. That adjusted y becomes Startheight, the ceiling for upward
 * following and for shaking. Each FixedUpdate first refreshes beforeshake, the base a shake is
 * added to, then either follows the player or applies one shake offset. It follows downward when
 * Playercontrol.uping is false and upward otherwise. Other scripts start a shake through the
 * static SetCameraShake overloads, which configure the instance on Camera.main and set shaking.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public GameObject player;

    public Transform playertransform;

    public float followspeed;

    public float followdistance;

    private Transform cameratransform;

    public float cameraheight;

    public float heightplus;

    private float recordheight;

    /// <summary>
    /// Camera y after Start's screen adjustment; upward following stops at it and the shake base is
    /// clamped to it.
    /// </summary>
    private float Startheight;

    public bool shaking;

    public float _shakeCD = 0.002f;  // 抖动间隔时间

    private float _shakeTime; // 记录间隔抖动时间

    private float _totaltime; // 记录抖动时间

    public float totaltime = 0.5f;  // 抖动总时间

    public float shakefloat = 0.05f; // 抖动幅度

    private bool canchangey;

    private float y;

    /// <summary>
    /// Base position that each shake offset is added to; it follows the player during a shake so
    /// the shake moves with the camera.
    /// </summary>
    Vector3 beforeshake;


    void Init()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playertransform = player.GetComponent<Transform>();
        cameratransform = GetComponent<Transform>();
        // Read once here, so later changes to the orthographic size do not change followdistance.
        followdistance = GetComponent<Camera>().orthographicSize / 2;
        canchangey = true;
        y = 0;
        _totaltime = totaltime;
    }

    /// <summary>
    /// 设置摄像机的位置，为了保证摄像机刚好能看到一个逻辑格子的边界线
    /// 这里的逻辑格子单位就是CreatBlock中一个block的大小
    /// </summary>
    /// <returns> recordheight</returns>
    float SetItselfPosition()
    {
        float screenheight = Screen.height;
        float screenwidth = Screen.width;
        float ratio = Screen.height * 1f / Screen.width;
        float recordheight = transform.position.y;
        // At 16:9 or taller the camera drops by realheight = 5 * ratio - 8.888889, the extra
        // half-height of size 5 * ratio over 5 * 16/9. For example, 1080x2340 gives ratio 2.1667
        // and a drop of about 1.94 units.
        if (ratio >= 1.7777778f)
        {
            float realheight = ratio * 10f / 2 - 8.888889f;
            recordheight = transform.position.y - realheight;
            transform.position = new Vector3(transform.position.x, recordheight, transform.position.z);
        }
        return recordheight;
    }

    //相机向下跟随,若该次下行高度小于相机和角色的高度差则相机不移动
    public void CameraDownFollow()
    {
        // Snaps with no smoothing, so the player stays exactly followdistance above the camera
        // centre whenever the gap shrinks below that. For example, followdistance 4, camera at 0
        // and player at 3 move the camera to -1.
        if (playertransform.position.y < followdistance + cameratransform.position.y)
        {
            cameratransform.position = new Vector3(cameratransform.position.x, playertransform.position.y - followdistance, cameratransform.position.z);
        }
    }


    //相机向上跟随，若该次上行小于该次持续上升高度或向上跟多于起始跟随位置高度则不移动
    public void CameraUpFollow(float y)
    {
        // Upward following runs only while the camera is below Startheight, so it halts as soon as
        // a step reaches or passes that height.
        if (transform.position.y < Startheight)
        {
            // The target is followdistance above the higher of the latched y and the player's y.
            // Lerp with 10 * deltaTime closes that fraction of the gap per call, for example 0.2
            // of it at a 0.02 s fixed step.
            if (player.transform.position.y < y)
            {
                cameratransform.position = new Vector3(cameratransform.position.x, Mathf.Lerp(cameratransform.position.y, y + followdistance, 10f * Time.deltaTime), cameratransform.position.z);
            }
            else
            {
                cameratransform.position = new Vector3(cameratransform.position.x, Mathf.Lerp(cameratransform.position.y, playertransform.position.y + followdistance, 10f * Time.deltaTime), cameratransform.position.z);
            }
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
        Startheight = SetItselfPosition();
        beforeshake = cameratransform.position;
    }

    // Update is called once per frame
    void Update()
    {


    }

    /// <summary>
    /// Outside a shake the base is just the current position. During a shake the same down and up
    /// follow rules are applied to beforeshake instead of the transform, so the shake centre keeps
    /// tracking the player.
    /// </summary>
    void GetBeforeShake()
    {
        if (!shaking)
        {
            beforeshake = cameratransform.position;
        }
        else
        {

            if (!player.GetComponent<Playercontrol>().uping)
            {
                if (playertransform.position.y < followdistance + cameratransform.position.y)
                {
                    beforeshake = new Vector3(beforeshake.x, playertransform.position.y - followdistance, beforeshake.z);
                }
            }
            else
            {
                // The ceiling check reads the transform, which holds the shaken position, not
                // beforeshake.
                if (transform.position.y < Startheight)
                {
                    beforeshake = new Vector3(beforeshake.x,Mathf.Lerp(beforeshake.y,playertransform.position.y + followdistance,10f * Time.deltaTime),beforeshake.z);
                }
            }
        }
    }
    private void FixedUpdate()
    {
        // Must run before the follow or shake branch, so beforeshake holds the position from the
        // start of this step.
        GetBeforeShake();
        if (!shaking)
        {
            //相机跟随玩家上行或下行，若该次行为上行则高度固定在本次开始上行的高度，直到该次行为下行。
            if (!player.GetComponent<Playercontrol>().uping)
            {
                CameraDownFollow();
                canchangey = true;
            }
            else 
            { 
                if (player.GetComponent<Playercontrol>().uping)
                {
                    // y is latched at the player's height on the first step of an ascent. It is
                    // released, by canchangey becoming true, only after a step that is not
                    // ascending.
                    if (canchangey)
                    {
                        y = player.transform.position.y;
                        canchangey = false;
                    }
                    CameraUpFollow(y);
                }
            }
        }
        else if (shaking)
        {
            //相机抖动
            CameraShake();
        }

  
    }

    //设置相机抖动 抖动时间 抖动幅度 抖动间隔时间
    public void CameraShake()
    {
        // Offsets are applied at most once per _shakeCD seconds of Time.time. Each applied offset
        // subtracts one deltaTime from _totaltime, so the defaults of 0.5 s at a 0.02 s step give
        // about 25 offsets.
        if (_shakeTime + _shakeCD < Time.time && _totaltime > 0)
        {
            _totaltime -= Time.deltaTime;
            // The same random value is used for x and y, so every offset lies on a diagonal.
            float sf = Random.Range(-shakefloat, shakefloat);
            // On the last step the offset is zero, so the camera lands on its base; shaking ends
            // and the duration is rearmed for the next shake.
            if (_totaltime <= 0)
            {
                sf = 0f;
                shaking = false;
                _totaltime = totaltime;
            }
            _shakeTime = Time.time;

            // Keeps the shake base no higher than Startheight.
            if(beforeshake.y >= Startheight)
            {
                beforeshake = new Vector3(beforeshake.x, Startheight, beforeshake.z);
            }
            cameratransform.position = beforeshake + new Vector3(sf, sf, 0);
        }
    }

    /// <summary>
    /// Restores the default amplitude, interval and duration, and rearms the remaining time.
    /// </summary>
    public void SetDefult()
    {
        shakefloat = 0.05f;  // 抖动幅度
        _shakeCD = 0.002f;  // 抖动间隔时间
        totaltime = 0.5f;  // 抖动总时间
        _totaltime = totaltime;
    }

    //有参数时赋值
    public void SetShake(float duringtime, float amplitude, float shakeCD)
    {
        // Defaults are applied first, so any parameter not passed takes its default value instead
        // of the previous shake's.
        SetDefult();
        totaltime = duringtime;
        _totaltime = duringtime;
        _shakeCD = shakeCD;
        shakefloat = amplitude;
    }

    public void SetShake(float duringtime, float amplitude)
    {
        SetDefult();
        totaltime = duringtime;
        _totaltime = duringtime;
        shakefloat = amplitude;
    }


    public void SetShake(float duringtime)
    {
        SetDefult();
        totaltime = duringtime;
        _totaltime = duringtime;
    }

    //静态调用
    public static void SetCameraShake(float duringtime, float amplitude, float shakeCD)
    {
        // Does nothing if the main camera has no CameraControl. The settings are applied before
        // shaking is set, so the first shake step already uses them.
        if (Camera.main.GetComponent<CameraControl>())
        {
            Camera.main.GetComponent<CameraControl>().SetShake(duringtime, amplitude, shakeCD);
            Camera.main.GetComponent<CameraControl>().shaking = true;
        }
    }

    public static void SetCameraShake(float duringtime, float amplitude)
    {
        if (Camera.main.GetComponent<CameraControl>())
        {
            Camera.main.GetComponent<CameraControl>().SetShake(duringtime, amplitude);
            Camera.main.GetComponent<CameraControl>().shaking = true;
        }
    }

    public static void SetCameraShake(float duringtime)
    {
        if (Camera.main.GetComponent<CameraControl>())
        {
            Camera.main.GetComponent<CameraControl>().SetShake(duringtime);
            Camera.main.GetComponent<CameraControl>().shaking = true;
        }
    }

    public static void SetCameraShake()
    {
        if (Camera.main.GetComponent<CameraControl>())
        {
            Camera.main.GetComponent<CameraControl>().SetDefult();
            Camera.main.GetComponent<CameraControl>().shaking = true;
        }
    }
}
