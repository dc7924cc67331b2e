/*
 * Static helpers that spawn popup windows from Resources prefabs, plus a component that lets a
 * window destroy itself through its Return button. CallOutWindow creates the JQQD window under
 * TipsPlane only when none is tagged JQQD yet, and CallOutTips forwards text to the TipsShow on
 * TipsPlane's Tips child. CallOutYON and CallOutUnFinishGame build confirm dialogs. Their yes and
 * no buttons play a click sound, run the caller's action, then either play the CloseYON animation
 * or destroy the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TipsCall : MonoBehaviour
{
    private Button returnBtn;
    void Start()
    {
        returnBtn = transform.Find("Return").GetComponent<Button>();
        returnBtn.onClick.AddListener(delegate ()
         {
             // Destroy takes effect at the end of the frame, so the sound call after it still
             // runs.
             Destroy(gameObject);
             AudioController.Instance.PlaySound("startsceneonclick");
         }
        );
    }

    void Update()
    {
        
    }
    /// <summary>
    /// Returns the new window, or null when one tagged JQQD already exists, so callers have to
    /// handle null.
    /// </summary>
    public static GameObject CallOutWindow()
    {    
        if (!GameObject.FindGameObjectWithTag("JQQD"))
        {
            GameObject TipsWindow = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/JQQD"));
            // An object tagged TipsPlane is required. Without one, FindGameObjectWithTag returns
            // null and this line throws.
            TipsWindow.transform.parent = GameObject.FindGameObjectWithTag("TipsPlane").transform;
            TipsWindow.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            return TipsWindow;
        }
        return null;
    }
    public static void CallOutTips(string textstring = null)
    {
        // The tip stays for 0.8 seconds. A null text is passed straight through to ShowTips.
        GameObject.FindGameObjectWithTag("TipsPlane").transform.Find("Tips").GetComponent<TipsShow>().ShowTips(textstring, 0.8f );
    }
    /// <summary>
    /// Yes and No are invoked without a null check, so both must be supplied. For each button,
    /// WaitY or WaitN chooses between playing CloseYON on the window's Animator and destroying the
    /// window at once.
    /// </summary>
    public static void CallOutYON(System.Action Yes,System.Action No,string text=null,bool WaitY=true,bool WaitN=true,bool PlayStartAnimation=true)
    {
        GameObject YONWindow = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/YesOrNo"));

        if (PlayStartAnimation) { YONWindow.GetComponent<Animator>().Play("YesOrNo"); }
        Button ButtonYes = YONWindow.transform.Find("Background/yes").GetComponent<Button>();
        Button ButtonNo = YONWindow.transform.Find("Background/no").GetComponent<Button>();
        ButtonYes.onClick.AddListener
        (delegate()
            {
                AudioController.Instance.PlaySound("startsceneonclick");
                // The caller's action runs first. If it throws, the window is neither closed nor
                // destroyed.
                Yes();
                UnityEngine.Debug.Log("Yes");
                if (WaitY)
                {
                    CloseYONWindow();
                    
                }
                else 
                {
                    Destroy(YONWindow);
                
                }
            }
        );
        
        ButtonNo.onClick.AddListener(
            delegate ()
            {
                AudioController.Instance.PlaySound("startsceneonclick");
                No();
                if (WaitN)
                {
                    CloseYONWindow();
                }
                else
                {
                    Destroy(YONWindow);
                }

            }

        );
        UnityEngine.Debug.Log("Yes");
        // The local function captures YONWindow, so every dialog's handlers act only on their own
        // window.
        void CloseYONWindow()
        {
            YONWindow.GetComponent<Animator>().Play("CloseYON");
        }
        // A null text keeps the prefab's own text.
        if (text != null)
        {
            YONWindow.transform.Find("Background").transform.Find("Text").GetComponent<Text>().text = text;
        }
         
    }
    /// <summary>
    /// Same flow as CallOutYON, but for the UnFinishGame prefab. The gem count is always written,
    /// so it shows 0 when GemNum is omitted.
    /// </summary>
    public static void CallOutUnFinishGame(System.Action Yes, System.Action No, string AreaName = null, bool WaitY = true, bool WaitN = true, bool PlayStartAnimation = true,int GemNum=0)
    {
        GameObject UnFinishWindow = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UnFinishGame"));

        if (PlayStartAnimation) { UnFinishWindow.GetComponent<Animator>().Play("YesOrNo"); }
        Button ButtonYes = UnFinishWindow.transform.Find("Background/yes").GetComponent<Button>();
        Button ButtonNo = UnFinishWindow.transform.Find("Background/no").GetComponent<Button>();
        ButtonYes.onClick.AddListener
        (delegate ()
        {
            AudioController.Instance.PlaySound("startsceneonclick");
            Yes();
            UnityEngine.Debug.Log("Yes");
            if (WaitY)
            {
                CloseUnFinishWindow();

            }
            else
            {
                Destroy(UnFinishWindow);

            }
        }
        );

        ButtonNo.onClick.AddListener(
            delegate ()
            {
                AudioController.Instance.PlaySound("startsceneonclick");
                No();
                if (WaitN)
                {
                    CloseUnFinishWindow();
                }
                else
                {
                    Destroy(UnFinishWindow);
                }

            }

        );
        UnityEngine.Debug.Log("Yes");
        void CloseUnFinishWindow()
        {
            UnFinishWindow.GetComponent<Animator>().Play("CloseYON");
        }
        // When AreaName is null, the prefab's area text is left unchanged. Otherwise the name is
        // shown after a fixed prefix.
        if (AreaName != null)
        {
            UnFinishWindow.transform.Find("Background").transform.Find("SecondDescribe").transform.Find("AreaText").GetComponent<Text>().text = "区域:  "+AreaName;
        }
        UnFinishWindow.transform.Find("Background").transform.Find("SecondDescribe").transform.Find("GemNumText").GetComponent<Text>().text=GemNum.ToString();

    }
}
