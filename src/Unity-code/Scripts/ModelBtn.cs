/*
 * Drives a three-tab menu whose first two tabs are pages of one sliding panel. Choosing Qianghua
 * or Tanxian slides the sibling Panel to x 400 or -400, swaps the tab sprites and fires the
 * Choosen and Unchoosen animator triggers. The third button only opens the TapTap achievement
 * page. Start runs Init first because OpenModel and the listeners use the found references, then
 * opens Tanxian, then wires the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModelBtn : MonoBehaviour
{
    Button qianghuaBtn;
    Button tanxianBtn;
    Button chengjiuBtn;
    GameObject Qianghua;
    GameObject Tanxian;
    GameObject Chengjiu;
    IEnumerator ChangeModel(Model model)
    {
        RectTransform ModelsPanel = transform.parent.Find("Panel").GetComponent<RectTransform>();
        float dictination = 0f;
        if(model == Model._Qianghua)
        {
            dictination = 400;
            qianghuaBtn.GetComponent<Animator>().SetTrigger("Choosen");
            tanxianBtn.GetComponent<Animator>().SetTrigger("Unchoosen");
        }
        else if(model == Model._Tanxian)
        {
            dictination = -400;
            tanxianBtn.GetComponent<Animator>().SetTrigger("Choosen");
            qianghuaBtn.GetComponent<Animator>().SetTrigger("Unchoosen");
        }
        else
        {
            // For _Chengjiu the target is the current x, so both loops end at once and the panel
            // stays put.
            dictination = ModelsPanel.anchoredPosition.x;
        }
        float tempx = ModelsPanel.anchoredPosition.x;
        // Fast phase: each frame closes a fraction of the gap equal to 8 times the frame time,
        // until within 20 units. At 60 frames per second the first step from 0 toward 400 is about
        // 53.
        while (Mathf.Abs(ModelsPanel.anchoredPosition.x - dictination) >= 20f)
        {
             tempx =
                  Mathf.Lerp(ModelsPanel.anchoredPosition.x, dictination, 8f * Time.deltaTime);
            // Multiplying Vector2.right by x also resets the panel's y to 0.
            ModelsPanel.anchoredPosition = Vector2.right *
                tempx;
            yield return 0;
        }
        // Finishing phase with the larger factor 20, until within 0.1 unit. The last line then
        // snaps exactly onto the target.
        while(Mathf.Abs(ModelsPanel.anchoredPosition.x - dictination)>= 0.1f)
        {
            tempx =
                  Mathf.Lerp(ModelsPanel.anchoredPosition.x, dictination, 20f * Time.deltaTime);
            ModelsPanel.anchoredPosition = Vector2.right *
                tempx;
            yield return 0;
        }
        ModelsPanel.anchoredPosition = Vector2.right * dictination;
    }
    void OpenModel(Model model)
    {
        // Stopping the running slide first keeps two slides from fighting over the panel.
        StopAllCoroutines();
        // The Chengjiu object is hidden for every choice and shown again only for _Chengjiu.
        Chengjiu.SetActive(false);
        AudioController.Instance.PlaySound("changepanel");
        if (model == Model._Qianghua)
        {
            StartCoroutine(ChangeModel(model));
        }
        else if (model == Model._Tanxian)
        {
            StartCoroutine(ChangeModel(model));
        }
        else if (model == Model._Chengjiu)
        {
            StartCoroutine(ChangeModel(model));
            Chengjiu.SetActive(true);
        }
        SetButtonSprite(model);
    }
    void Init()
    {
        qianghuaBtn = transform.Find("qianghuaBtn").GetComponent<Button>();
        tanxianBtn = transform.Find("tanxianBtn").GetComponent<Button>();
        chengjiuBtn = transform.Find("chengjiuBtn").GetComponent<Button>();
        Qianghua = transform.parent.Find("Panel").Find("Qianghua").gameObject;
        Tanxian = transform.parent.Find("Panel").Find("Tanxian").gameObject;

        Chengjiu = transform.parent.Find("Chengjiu").gameObject;
    }
    void SetButton()
    {
        // The Qianghua tab also calls QHStats.SetConfig and then GetStats(1) on its page after the
        // slide starts.
        qianghuaBtn.onClick.AddListener(
            () => {
                OpenModel(Model._Qianghua);
                Qianghua.GetComponent<QHStats>().SetConfig();
                Qianghua.GetComponent<QHStats>().GetStats(1);
                }
            );
        tanxianBtn.onClick.AddListener(
            () => { OpenModel(Model._Tanxian);}
            );
        // This button does not call OpenModel, so the panel and tab sprites keep their state. It
        // skips the achievement page when no TapTapManager exists.
        chengjiuBtn.onClick.AddListener(
            () => {
                if (TapTapManager.Instance)
                {
                    TapTapManager.Instance.ShowAchievement();
                }
                AudioController.Instance.PlaySound("changepanel");
            }
            );
    }
    void SetButtonSprite(Model model)
    {
        // Every tab is reset to the unchosen sprite first, so only the chosen tab shows the chosen
        // sprite afterwards.
        Sprite choosensprite = Resources.Load<Sprite>("Sprites/Upgrade/monkey3_menubtn2");
        Sprite unchoosensprite = Resources.Load<Sprite>("Sprites/Upgrade/monkey3_menubtn1");
        qianghuaBtn.gameObject.GetComponent<Image>().sprite = unchoosensprite;
        tanxianBtn.gameObject.GetComponent<Image>().sprite = unchoosensprite;
        chengjiuBtn.gameObject.GetComponent<Image>().sprite = unchoosensprite;
        switch (model)
        {
            case Model._Qianghua:
                qianghuaBtn.gameObject.GetComponent<Image>().sprite = choosensprite;
                break;
            case Model._Tanxian:
                tanxianBtn.gameObject.GetComponent<Image>().sprite = choosensprite;
                break;
            case Model._Chengjiu:
                chengjiuBtn.gameObject.GetComponent<Image>().sprite = choosensprite;
                break;
        }
    }
    enum Model
    {
        _Qianghua,
        _Tanxian,
        _Chengjiu
    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
        OpenModel(Model._Tanxian);
        SetButton();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
