/*
 * Mirrors the gem and energy counts in PlayerModel on screen by polling every frame. When a cached
 * value differs from the model, it updates the text, flashes the icon and, for gems, plays a
 * sound. When energy is 0, the count is swapped for a countdown read from the StartSceneUI on the
 * parent transform. Init caches the starting values and wires the add buttons to open TanChuang
 * windows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatsText : MonoBehaviour
{

   private Text GemNumText;
   private Text TiliText;
   private Text CDText;
   private PlayerModel playerModel;
   

   private int Gem;
   private int Tili;

    void Init()
    {
        this.playerModel = DataTable.GetModel<PlayerModel>();
        // Caching the starting values here stops the first ShowStats call from treating them as a
        // change and flashing.
        this.Gem = this.playerModel.GemNum;
        this.Tili = this.playerModel.CurrentEnergy;

        
        this.GemNumText = this.transform.Find("GemNumText").GetComponent<Text>();
        this.TiliText = this.transform.Find("TiliText").GetComponent<Text>();

        this.CDText = TiliText.gameObject.transform.Find("CDText").GetComponent<Text>();

        this.GemNumText.text = this.Gem.ToString();
        this.TiliText.text = this.Tili.ToString() + "/" + this.playerModel.MaxEnergy.ToString();

        SetItems();
        
    }

    //显示总资产
    void ShowStats()
    {

        // Gems added elsewhere, such as by the per-item fly callbacks in StartSceneUI, are noticed
        // on the next frame and shown with a flash.
        if (this.Gem != this.playerModel.GemNum)
        {
            this.Gem = this.playerModel.GemNum;
            this.GemNumText.text = this.Gem.ToString();
            StartCoroutine(ChangeFlash(this.transform.Find("Background").Find("Gem").gameObject));

            AudioController.Instance.PlaySound("收集宝石");
            
        }

        ShowTiliText();
        
    }

    void ShowTiliText()
    {
        // The flash runs on any change, up or down, including spending energy to start a run.
        if(Tili != this.playerModel.CurrentEnergy)
        {
            this.StartCoroutine(ChangeFlash(this.transform.Find("Background").transform.Find("Tili").gameObject));
            this.Tili = this.playerModel.CurrentEnergy;
            this.TiliText.text = this.Tili.ToString() + "/" + this.playerModel.MaxEnergy.ToString();
        }

        if(Tili == 0)
        {
            TiliText.enabled = false;
            CDText.enabled = true;
            //start Timer
            CDText.text = transform.parent.GetComponent<StartSceneUI>().GetToEndofCDBySecond();

        }
        else
        {
            TiliText.enabled = true;
            CDText.enabled = false;
        }

    }

   IEnumerator ChangeFlash(GameObject changeObj)
    {
        Transform changeTra = changeObj.transform.Find("Image").transform;
        
        Vector3 _Current = Vector3.one;
        float Duration = 0.1f;
        float Timer = 0;

        int SplashSpeed_in = 1;
        float flashalpha = 0;

        float scalein = _Current.x;
        float SplashSpeed = SplashSpeed_in / Duration;

        while (Timer <= Duration)
        {

            flashalpha += SplashSpeed * Time.deltaTime;

            // Unlike StartSceneUI.GameObjectFlash, there is no scale factor, so the child Image
            // peaks at twice its size about 0.05 s into the 0.1 s flash.
            scalein = Mathf.Abs(Mathf.Sin(flashalpha * Mathf.PI)) + 1;
            if (changeTra.localScale.x <= 2f)
            {
                changeTra.localScale = _Current * scalein;
            }
            else
            {
                Debug.Log("太大了");
            }

            Timer += Time.deltaTime;
            yield return 0;
        }
        // change back

        changeTra.localScale = Vector3.one;

    }

    void AddEnergy(int num)
    {
        if (playerModel.CurrentEnergy < playerModel.MaxEnergy)
        {
            // Clamps at the maximum. For example, current 3, max 5 and num 4 give 5.
            if (playerModel.CurrentEnergy + num < playerModel.MaxEnergy)
            {
                playerModel.CurrentEnergy += num;
            }
            else
            {
                playerModel.CurrentEnergy = playerModel.MaxEnergy;
            }
            DataTable.SaveModel<PlayerModel>();
        }
        else
        {
            TipsCall.CallOutTips("体力很充足，不能再加啦");
        }
    }

    void OpenAddTiliWindow()
    {
        // The window only opens while energy is below the maximum. Otherwise the same full-energy
        // tip as AddEnergy is shown.
        if (playerModel.CurrentEnergy < playerModel.MaxEnergy)
        {
            TanChuang AddTipcal = transform.Find("TanChuang").GetComponent<TanChuang>();
            AddTipcal.CallOut(AddTipcal.AddTili);
        }
        else
        {
            TipsCall.CallOutTips("体力很充足，不能再加啦");
        }

    }

    void SetAddEnergyButton()
    {
        this.transform.Find("Background").
            transform.Find("Tili").
            transform.Find("Add").GetComponent<Button>().
            onClick.AddListener(() =>
            {
                OpenAddTiliWindow();
            });
    }

    void OpenAddGemWindow()
    {
        // The gem window opens without any check, unlike the energy window.
        TanChuang AddTipcal = transform.Find("TanChuang").GetComponent<TanChuang>();
        AddTipcal.CallOut(AddTipcal.AddGem);

    }

    void SetAddGemButton()
    {
        this.transform.Find("Background").
            transform.Find("Gem").
            transform.Find("Add").GetComponent<Button>().
            onClick.AddListener(() => 
            {
                OpenAddGemWindow();
            });

    }



    void SetFreeGemRemind()
    {
    }


    void SetItems()
    {
        SetAddEnergyButton();
        SetAddGemButton();
    }

    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        ShowStats();
        SetFreeGemRemind();
    }
}
