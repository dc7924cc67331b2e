/*
 * Drives a selection screen for three maps. Each map button plays a sound, records its MapID, and
 * shows that map's marker and info panel while briefly pulsing the marker. Info panels show
 * description text loaded by TanxianWenan and the player's best floor for that map from
 * PlayerModel. Start finds the children, wires the buttons and selects map 1. Update rewrites the
 * texts every frame so they follow the latest model values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class TanxianUI : MonoBehaviour
{
    private GameObject MapBtn;
    private GameObject Pics;
    public  int MapID;
    public int GemNumInTanxian;
    public GameObject conglin;
    public GameObject xueshan;
    public GameObject didi;
    public GameObject clp;
    public GameObject xsp;
    public GameObject ddp;

    /// <summary>
    /// Pulses the object's scale as 1 + |sin(pi * t)| for about Duration seconds. SplashSpeed = 1 /
    /// 0.1 = 10, so t rises to about 1 in 0.1 s and the scale peaks near 2 halfway through. It then
    /// returns toward 1 and is finally set exactly to one.
    /// </summary>
    IEnumerator ChangeFlash(GameObject changeObj)
    {
        var changeTra = changeObj.transform;
        Vector3 _Current = Vector3.one;
        float Duration = 0.1f;
        float Timer = 0;
        int HFloat = 1;
        float flashalpha = 0.0f;
        float SplashAlpha = _Current.x;
        float SplashSpeed = HFloat / Duration;
        while (Timer <= Duration)
        {
            flashalpha += SplashSpeed * Time.deltaTime;
            SplashAlpha = Mathf.Abs(Mathf.Sin(flashalpha * Mathf.PI)) + 1; //始终为正
            changeTra.localScale = _Current * SplashAlpha;
            Timer += Time.deltaTime;
            // Yields one frame per step, so the number of steps depends on the frame rate.
            yield return 0;
        }
        changeTra.localScale = Vector3.one;
    }
    private void Init()
    {
        MapBtn = transform.Find("MapBtn").gameObject;
        Pics = transform.Find("Pics").gameObject;
        // Map 1 is selected by default and shown by Start.
        MapID = 1;

        conglin = MapBtn.transform.Find("conglinBtn").gameObject;
        xueshan = MapBtn.transform.Find("xueshanBtn").gameObject;
        didi = MapBtn.transform.Find("didiBtn").gameObject;
        clp = Pics.transform.Find("conglinPic").gameObject;
        xsp = Pics.transform.Find("xueshanPic").gameObject;
        ddp = Pics.transform.Find("didiPic").gameObject;
    }

    /// <summary>
    /// Hides every marker and panel first so that only the chosen map's ones end up visible. An ID
    /// outside 1 to 3 leaves all of them hidden.
    /// </summary>
    private void SetItems(int ID)
    {
        // SetText also deactivates the three panels, so it must run before the case below turns
        // one back on.
        SetText();
        conglin.transform.Find("monpic").gameObject.SetActive(false);
        xueshan.transform.Find("monpic").gameObject.SetActive(false);
        didi.transform.Find("monpic").gameObject.SetActive(false);

        clp.SetActive(false);
        xsp.SetActive(false);
        ddp.SetActive(false);

        switch(ID)
        {
            case 1: 
            conglin.transform.Find("monpic").gameObject.SetActive(true);
            StartCoroutine(ChangeFlash(conglin.transform.Find("monpic").gameObject));
            clp.SetActive(true);
            break;
            case 2:
            xueshan.transform.Find("monpic").gameObject.SetActive(true);
            StartCoroutine(ChangeFlash(xueshan.transform.Find("monpic").gameObject));
            xsp.SetActive(true);
            break;
            case 3:
            didi.transform.Find("monpic").gameObject.SetActive(true);
            StartCoroutine(ChangeFlash(didi.transform.Find("monpic").gameObject));
            ddp.SetActive(true);
            break;
            default:
            break;
        }
    }
    private void SetText()
    {
        var m = DataTable.GetModel<PlayerModel>();
        var w = TanxianWenan.ReadConfigToGetWenan();
        clp.transform.Find("Text").GetComponent<Text>().text = w.conglinText;
        clp.transform.Find("MaxRecord").GetComponent<Text>().text = "最高纪录:" + m.MaxLevelInConglin.ToString() + "层";
        xsp.transform.Find("Text").GetComponent<Text>().text = w.xueshanText;
        xsp.transform.Find("MaxRecord").GetComponent<Text>().text = "最高纪录:" + m.MaxLevelInXueshan.ToString() + "层";
        ddp.transform.Find("Text").GetComponent<Text>().text = w.didiText;
        ddp.transform.Find("MaxRecord").GetComponent<Text>().text = "最高纪录:" + m.MaxLevelInDidi.ToString() + "层";

        clp.SetActive(false);
        xsp.SetActive(false);
        ddp.SetActive(false);
    }
    /// <summary>
    /// Same text fill as SetText but without hiding the panels, so it can run every frame from
    /// Update. It reloads the wording resource and reads the model on each call.
    /// </summary>
    private void UpdateText()
    {
        var m = DataTable.GetModel<PlayerModel>();
        var w = TanxianWenan.ReadConfigToGetWenan();
        clp.transform.Find("Text").GetComponent<Text>().text = w.conglinText;
        clp.transform.Find("MaxRecord").GetComponent<Text>().text = "最高纪录:" + m.MaxLevelInConglin.ToString() + "层";
        xsp.transform.Find("Text").GetComponent<Text>().text = w.xueshanText;
        xsp.transform.Find("MaxRecord").GetComponent<Text>().text = "最高纪录:" + m.MaxLevelInXueshan.ToString() + "层";
        ddp.transform.Find("Text").GetComponent<Text>().text = w.didiText;
        ddp.transform.Find("MaxRecord").GetComponent<Text>().text = "最高纪录:" + m.MaxLevelInDidi.ToString() + "层";
    }
    private void SetButton()
    {
        Button conglinBtn;
        // The assignment inside the if relies on Unity's bool conversion of Object, so a missing
        // Button component skips wiring that map.
        if(conglinBtn = MapBtn.transform.Find("conglinBtn").GetComponent<Button>())
        {
            conglinBtn.onClick.AddListener(delegate
            {
                AudioController.Instance.PlaySound("choosemap");
                
                MapID = 1;
                SetItems(MapID);
            }
            );
        }
        Button xueshanBtn;
        if(xueshanBtn = MapBtn.transform.Find("xueshanBtn").GetComponent<Button>())
        {
            xueshanBtn.onClick.AddListener(delegate
            {
                AudioController.Instance.PlaySound("choosemap");
                
                // Maps 2 and 3 still switch the view, and they also show the tip text.
                MapID = 2;
                SetItems(MapID);
                TipsCall.CallOutTips("敬请期待");
            }
            );
        }
        Button didiBtn;
        if(didiBtn = MapBtn.transform.Find("didiBtn").GetComponent<Button>())
        {
            didiBtn.onClick.AddListener(delegate
            {
                AudioController.Instance.PlaySound("choosemap");
                
                MapID = 3;
                SetItems(MapID);
                TipsCall.CallOutTips("敬请期待");
            }
            );
        }


    }

    /// <summary>
    /// Init must come first because SetButton and SetItems use the objects it finds.
    /// </summary>
    void Start()
    {
        Init();
        SetButton();
        SetItems(MapID);
    }

    void Update()
    {
        UpdateText();
    }
}
