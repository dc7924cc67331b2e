using UnityEngine;

public class PhoneVibrate : MonoBehaviour
{
    /// <summary>
    /// Static, so the setting is shared and outlives scene changes. It gates both vibration methods
    /// but not StopVibrate.
    /// </summary>
    public static bool OpenVibrate = true;//是否打开震动
    private AndroidJavaObject _ajc;

    private static PhoneVibrate instance;

    public static PhoneVibrate Instance
    {
        get
        {
            return instance;
        }
    }

    // Start is called before the first frame update  
    void Start()
    {
        //首先得到Android的Unity接口类  
        //通过反射来实例化insance  
        //this object must be extends from UnityPlayerActivity,or hadn't define at the Manifest  
        _ajc = new AndroidJavaObject("com.telvarel.unity.Unity2Android");
        // Instance is set in Start, after the Java object exists, and the object persists across
        // scenes.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    //震动
    public void WeakVibrate()
    {
        if (OpenVibrate)
        {
            // The long array and the -1 are passed unchanged to the Java StartShock method. The
            // camera shake runs only when vibration is on.
            bool isSuccess = _ajc.Call<bool>("StartShock", new long[2] { 100, 50 }, -1);
            CameraControl.SetCameraShake(0.05f);
            Debug.Log("Vibrate " + isSuccess);
        }
    }

    public void HardVibrate()
    {
        if (OpenVibrate)
        {
            // Same call as WeakVibrate, with a longer second value and a stronger shake.
            bool isSuccess = _ajc.Call<bool>("StartShock", new long[2] { 100, 400 }, -1);
            CameraControl.SetCameraShake(0.4f);
            Debug.Log("Vibrate " + isSuccess);
        }
    }

    //停止震动
    public void StopVibrate()
    {
        _ajc.Call("onStop");
    }

    //添加一个用于测试的事件  
    //主要用于测试各个震动接口  
    public void OnBtnClick()
    {
        // Runs regardless of OpenVibrate.
        bool a = _ajc.Call<bool>("StartShock", new long[4] { 100, 400, 100, 400 }, -1);
        Debug.Log("success" + a);
    }

    //from android test   for test  
    public void FromAndroid(string content)
    {
        Debug.Log("From Android + " + content);
    }

}
