/*
 * Drives the upgrade panel's four equipment selector buttons and its upgrade button. A selector
 * click plays a sound, swaps Animator triggers, stores type 1 to 4 on the parent's QHStats and has
 * it load that type's level, cost and texts. An upgrade deducts gems, calls QHStats.LevelUP and
 * saves. A gem flight then pulses the level text and type sprite, and ChangeFlash redraws the
 * panel. Start wires the listeners before a simulated first click, which is deferred to end of
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class QHBtns : MonoBehaviour
{
    /// <summary>
    /// Selector buttons for types 1 to 4 in that order, plus the upgrade button and its CantUp
    /// child; Init overwrites all of them from child names, so Inspector values are replaced at
    /// Start.
    /// </summary>
    public Button HP, Length, HV, Damage, Up, CantUp;
    QHStats qhstat;

    public GameObject LevelText, TypeSprite;
    public GameObject gem;

    void Init()
    {
        HP = transform.Find("upleftbtn").GetComponent<Button>();
        Length = transform.Find("uprightbtn").GetComponent<Button>();
        HV = transform.Find("downleftbtn").GetComponent<Button>();
        Damage = transform.Find("downrightbtn").GetComponent<Button>();
        Up = transform.Find("upgradebtn").GetComponent<Button>();
        CantUp = Up.transform.Find("CantUp").GetComponent<Button>();
        qhstat = transform.parent.GetComponent<QHStats>();
    }

    /// <summary>
    /// Triggers Choosen on the clicked button and Unchoosen on the button for the type still stored
    /// in qhstat, so it must run before QHType is reassigned; with no type chosen yet, for example
    /// 0, nothing is unchosen.
    /// </summary>
    void ChoosenAnimation(GameObject choosen)
    {
        choosen.GetComponent<Animator>().SetTrigger("Choosen");
        switch (qhstat.QHType)
        {
            case 1: HP.GetComponent<Animator>().SetTrigger("Unchoosen"); break;
            case 2: Length.GetComponent<Animator>().SetTrigger("Unchoosen"); break;
            case 3: HV.GetComponent<Animator>().SetTrigger("Unchoosen"); break;
            case 4: Damage.GetComponent<Animator>().SetTrigger("Unchoosen"); break;
        }
    }

    /// <summary>
    /// 给左边按钮赋予功能
    /// </summary>
    void SetButton()
    {
        HP.onClick.AddListener(() => 
        {
            AudioController.Instance.PlaySound("startsceneonclick");
            ChoosenAnimation(HP.gameObject);
            qhstat.QHType = 1;
            qhstat.GetStats(qhstat.QHType);
        });
        Length.onClick.AddListener(() =>
        {
            AudioController.Instance.PlaySound("startsceneonclick");
            ChoosenAnimation(Length.gameObject);
            qhstat.QHType = 2;
            qhstat.GetStats(qhstat.QHType);
        });
        HV.onClick.AddListener(() =>
        {
            AudioController.Instance.PlaySound("startsceneonclick");
            ChoosenAnimation(HV.gameObject);
            qhstat.QHType = 3;
            qhstat.GetStats(qhstat.QHType);
        });
        Damage.onClick.AddListener(() =>
        {
            AudioController.Instance.PlaySound("startsceneonclick");
            ChoosenAnimation(Damage.gameObject);
            qhstat.QHType = 4;
            qhstat.GetStats(qhstat.QHType);
        });
        Up.onClick.AddListener(() =>
        {
            PlayerModel PlayerStats = DataTable.GetModel<PlayerModel>();
            if (PlayerStats.GemNum >= qhstat.Cost)
            {
                // TA数据分析追踪
                if (TA.Instance) TA.Instance.Track_UPGRADE(GetEquipmentName(qhstat.QHType), GetEquipmentLevel(qhstat.QHType), PlayerStats.GemNum);

                // Kept locally because LevelUP calls SetCostOnly, which overwrites qhstat.Cost
                // with the next level's price, while the flight needs the amount just paid.
                int Cost = qhstat.Cost;
                PlayerStats.GemNum -= qhstat.Cost;
                qhstat.LevelUP(qhstat.QHType);

                GameObject LifePyramidPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/FlyItems"));
                // Gems fly from the gem counter to the upgrade button; the completion callback
                // starts the pulses, and ChangeFlash redraws the panel through SetItem, because
                // LevelUP only updates the cost.
                LifePyramidPrefab.GetComponent<FlyItems>().StartFlyItems(Resources.Load<GameObject>("Prefabs/FlyGem"), gem.transform.position, Up.transform.position, Cost, ()=> 
                {
                    StartCoroutine(ChangeFlash(LevelText));
                    StartCoroutine(ChangeFlash(TypeSprite));
                }, null, 0.3f, true, true);
                Up.transform.Find("RemindUI").gameObject.SetActive(false);
                // Types 1 and 4 share one level-up sound, types 2 and 3 another.
                switch (qhstat.QHType)
                {
                    case 1:
                    case 4:
                        AudioController.Instance.PlaySound("ironlevelup", 0.2f);
                        break;
                    case 2:
                    case 3:
                        AudioController.Instance.PlaySound("ropelevelup", 0.2f);
                        break;
                }
                // Saved after the gem deduction, then ClearInfiModeModel runs after each purchase.
                DataTable.SaveModel<PlayerModel>();
                DataTable.ClearInfiModeModel();
            }
            else
            {
                Debug.Log("BSBG");
            }
        });
        CantUp.onClick.AddListener(() => 
        {
            TipsCall.CallOutTips("宝石不够怎么能升级装备呢？");
        });
    }

    /// <summary>
    /// Maps the type number to a fixed name for the tracking call, with a fallback for unknown
    /// types.
    /// </summary>
    private string GetEquipmentName(int stats)
    {
        switch (stats)
        {
            case 1:
                return "头盔";
            case 2:
                return "绳子";
            case 3:
                return "背包";
            case 4:
                return "稿子";
            default:
                return "can\'t find";
        }
    }

    /// <summary>
    /// Persisted level of the given type, or -1 for unknown types.
    /// </summary>
    private int GetEquipmentLevel(int stats)
    {
        PlayerModel PlayerStats = DataTable.GetModel<PlayerModel>();
        switch (stats)
        {
            case 1:
                return PlayerStats.HPLevel;
            case 2:
                return PlayerStats.LengthLevel;
            case 3:
                return PlayerStats.VLevel;
            case 4:
                return PlayerStats.DamageLevel;
            default:
                return -1;
        }
    }

    void Start()
    {
        Init();
        SetButton();
        // Selects type 1 on open; deferred to end of frame so QHStats.Start has run SetConfig and
        // the type configs are loaded.
        StartCoroutine(WaitForEndofFrame(() => { HP.onClick?.Invoke(); }));
        PlayerModel playerModel = DataTable.GetModel<PlayerModel>();
        // The reminder shows only when MainSceneFirstGuide is false and gems cover qhstat.Cost,
        // the HP cost set by the simulated click queued just above.
        StartCoroutine(WaitForEndofFrame(() =>
        {
            if (!playerModel.MainSceneFirstGuide && playerModel.GemNum >= qhstat.Cost)
            {
                Up.transform.Find("RemindUI").gameObject.SetActive(true);
            }
            else
            {
                Up.transform.Find("RemindUI").gameObject.SetActive(false);
            }
        }));
    }

    private IEnumerator WaitForEndofFrame(Action action)
    {
        yield return new WaitForEndOfFrame();
        action?.Invoke();
    }

    /// <summary>
    /// Waits 0.1 s, redraws the panel, then pulses once over 0.2 s: SplashSpeed is 1 / 0.2 = 5, so
    /// flashalpha runs 0 to about 1 and the factor |0.5·sin(π·alpha)| + 1 goes 1, then 1.5 at 0.1
    /// s, then back to 1. Scaling is skipped while the object is wider than 2, and the scale ends
    /// at one.
    /// </summary>
    IEnumerator ChangeFlash(GameObject changeObj)
    {
        yield return new WaitForSeconds(0.1f);
        qhstat.SetItem(qhstat.GetQHType());
        Transform changeTra = changeObj.transform;
        Vector3 _TargetScale = Vector3.one;
        float Duration = 0.2f;//心跳持续时间
        float Timer = 0;//心跳计时
        int Num = 1;//心跳循环次数
        float flashalpha = 0;
        float nownum = _TargetScale.x;
        float SplashSpeed = Num / Duration;
        while (Timer <= Duration)
        {
            flashalpha += SplashSpeed * Time.deltaTime;
            nownum = Mathf.Abs(0.5f * Mathf.Sin(flashalpha * Mathf.PI)) + 1;
            if (changeTra.localScale.x <= 2)
            {
                changeTra.localScale = _TargetScale * nownum;
            }
            else
            {
                Debug.Log("太大了");
            }
            Timer += Time.deltaTime;
            yield return 0;
        }
        changeTra.localScale = Vector3.one;
    }
}
