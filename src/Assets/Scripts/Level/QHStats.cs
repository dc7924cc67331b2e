/*
 * Holds and renders the upgrade state of the equipment type selected in the panel. Start loads one
 * UpgradeConfig per type 1 to 4. GetStats then copies the persisted level from PlayerModel, prices
 * the next level and redraws texts, sprites and the upgrade button. LevelUP raises the persisted
 * level and stat and reprices but does not redraw, so callers refresh through SetItem. SetItem
 * reads the CurrentLevel and Cost fields, so those must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class QHStats : MonoBehaviour
{
    /// <summary>
    /// Selected type, 1 to 4; other values make GetQHType return null and GetStats do nothing
    /// beyond storing it.
    /// </summary>
    public int QHType;
    public int CurrentLevel;
    /// <summary>
    /// Gems needed for the selected type's next level, or 99999 once MaxLevel is reached.
    /// </summary>
    public int Cost;

    UpConfigList UpList;
    UpgradeConfig HPType, LengthType, VType, DamageType;

    /// <summary>
    /// Keeps one config per type number; a later entry with the same Type replaces an earlier one,
    /// and types outside 1 to 4 are dropped.
    /// </summary>
    public void SetConfig()
    {
        UpList = ReadUpConfig.ReadConfig();
        foreach (var item in UpList.upConfigList)
        {
            switch (item.Type)
            {
                case 1:HPType = item;break;
                case 2:LengthType = item;break;
                case 3:VType = item;break;
                case 4:DamageType = item;break;
            }
        }
    }

    public UpgradeConfig GetQHType()
    {
        switch (QHType)
        {
            case 1: return HPType;
            case 2: return LengthType;
            case 3: return VType;
            case 4: return DamageType;
            default: return null;
        }
    }

    void Awake()
    {

    }

    void Start()
    {
        SetConfig();
    }

    /// <summary>
    /// The price array is indexed by the current level, so a type at level 2 costs Cost[2]; at
    /// MaxLevel or beyond the value 99999 is used instead of reading the table. Also redraws the
    /// panel.
    /// </summary>
    void SetCostAndItems(int clevel,UpgradeConfig type)
    {
        if (clevel < type.MaxLevel)
        {
            Cost = type.Cost[clevel];
        }
        else
        {
            Cost = 99999;
        }
        SetItem(type);
    }

    /// <summary>
    /// Same pricing as SetCostAndItems without the redraw; LevelUP uses it and leaves the redraw to
    /// its caller.
    /// </summary>
    public void SetCostOnly(int clevel, UpgradeConfig type)
    {
        if (clevel < type.MaxLevel)
        {
            Cost = type.Cost[clevel];
        }
        else
        {
            Cost = 99999;
        }
    }

    /// <summary>
    /// Writes all four persisted levels onto their buttons, resets every button to the plain
    /// sprite, then highlights the button for type.Type; an unknown type leaves all four plain.
    /// </summary>
    private void ShowWitch(UpgradeConfig type)
    {
        PlayerModel PlayerStats = DataTable.GetModel<PlayerModel>();
        GameObject HP = transform.Find("Btns").transform.Find("upleftbtn").gameObject;
        GameObject Length = transform.Find("Btns").transform.Find("uprightbtn").gameObject;
        GameObject V = transform.Find("Btns").transform.Find("downleftbtn").gameObject;
        GameObject Damage = transform.Find("Btns").transform.Find("downrightbtn").gameObject;
        HP.transform.Find("dengji").GetComponent<Text>().text = "Lv." + PlayerStats.HPLevel;
        Length.transform.Find("dengji").GetComponent<Text>().text =  "Lv." + PlayerStats.LengthLevel;
        V.transform.Find("dengji").GetComponent<Text>().text = "Lv." + PlayerStats.VLevel;
        Damage.transform.Find("dengji").GetComponent<Text>().text = "Lv." + PlayerStats.DamageLevel;
        Sprite showcase = Resources.Load<Sprite>("Sprites/Upgrade/monkey3_str2");
        Sprite noshow = Resources.Load<Sprite>("Sprites/Upgrade/monkey3_str1");
        HP.GetComponent<Image>().sprite = noshow;
        Length.GetComponent<Image>().sprite = noshow;
        V.GetComponent<Image>().sprite = noshow;
        Damage.GetComponent<Image>().sprite = noshow;
        switch (type.Type)
        {
            case 1:HP.GetComponent<Image>().sprite = showcase;break;
            case 2:Length.GetComponent<Image>().sprite = showcase; break;
            case 3:V.GetComponent<Image>().sprite = showcase; break;
            case 4:Damage.GetComponent<Image>().sprite = showcase; break;
            default:return;
        }
    }

    /// <summary>
    /// With status false the upgrade button's Button and Image are disabled and its CantUp child is
    /// shown, so presses reach CantUp instead.
    /// </summary>
    void SetUpgradebtn(bool status)
    {
        Transform Btn = transform.Find("Btns");
        Btn.Find("upgradebtn").transform.Find("CantUp").gameObject.SetActive(!status);
        Btn.Find("upgradebtn").GetComponent<Button>().enabled = status;
        Btn.Find("upgradebtn").GetComponent<Image>().enabled = status;
    }

    /// <summary>
    /// Redraws the detail area using this component's CurrentLevel and Cost rather than values from
    /// type, then updates the selector buttons.
    /// </summary>
    public void SetItem(UpgradeConfig type)
    {
        Sprite sp = Resources.Load<Sprite>("Sprites/Upgrade/" + type.SpriteName);
        transform.Find("Pics").Find("typesprite").GetComponent<Image>().sprite = sp;

        Transform texts = transform.Find("Texts");
        PlayerModel PlayerStats = DataTable.GetModel<PlayerModel>();
        texts.Find("jieshaowenan").GetComponent<Text>().text = type.Description;
        texts.Find("LevelText").Find("dengjishuzhi").GetComponent<Text>().text = type.StatsShow;
        // A MaxLevel below 1 marks a type with no upgrades: only the level label and a disabled
        // button are set.
        if (type.MaxLevel >= 1)
        {
            if (CurrentLevel < type.MaxLevel)
            {
                Text owngem = texts.Find("owngemText").GetComponent<Text>();
                owngem.text = "" + PlayerStats.GemNum;
                texts.Find("needgemText").GetComponent<Text>().text = "/"+Cost;
                // The owned gem count gets one color when it falls short of Cost and another
                // otherwise; the same check below enables or disables upgrading.
                if (PlayerStats.GemNum < Cost)
                {
                    owngem.color = new Color(0.7607843f,0.2431373f,0.2431373f,1);
                }
                else
                {
                    owngem.color = new Color(0.3372549f, 0.2666667f, 0.1921569f, 1);
                }
                texts.Find("LevelText").Find("dengji").GetComponent<Text>().text = "-  Lv."+ CurrentLevel+ "  -";
                // Current and next stat on two lines; at level 3 that is Stats[2] and Stats[3], so
                // CurrentLevel must be at least 1 and Stats must have an entry at CurrentLevel.
                texts.Find("LevelText").Find("shuzhi").GetComponent<Text>().text = type.Stats[CurrentLevel - 1] + "\n" + type.Stats[CurrentLevel];
                if (PlayerStats.GemNum < Cost)
                {
                    SetUpgradebtn(false);
                }
                else
                {
                    SetUpgradebtn(true);
                }
            }
            else
            {
                texts.Find("owngemText").GetComponent<Text>().text = "" + PlayerStats.GemNum;
                texts.Find("owngemText").GetComponent<Text>().color = new Color(0.3372549f, 0.2666667f, 0.1921569f, 1);
                texts.Find("needgemText").GetComponent<Text>().text = "/-";
                texts.Find("LevelText").Find("dengji").GetComponent<Text>().text = "-  Max  -";
                // At max only the current stat is shown, with a dash for the next.
                texts.Find("LevelText").Find("shuzhi").GetComponent<Text>().text = type.Stats[CurrentLevel - 1] + "\n-";
                SetUpgradebtn(false);
            }
        }
        else
        {
            texts.Find("LevelText").Find("dengji").GetComponent<Text>().text = "Nothing";
            SetUpgradebtn(false);
        }
        ShowWitch(type);
    }

    public void GetStats(int qhtype)
    {
        QHType = qhtype;
        PlayerModel PlayerStats = DataTable.GetModel<PlayerModel>();
        switch (qhtype)
        {
            case 1:
                CurrentLevel = PlayerStats.HPLevel;
                SetCostAndItems(CurrentLevel,HPType);
                break;
            case 2:
                Debug.Log(PlayerStats.Length);
                CurrentLevel = PlayerStats.LengthLevel;
                SetCostAndItems(CurrentLevel, LengthType);
                break;
            case 3:
                CurrentLevel = PlayerStats.VLevel;
                SetCostAndItems(CurrentLevel, VType);
                break;
            case 4:
                CurrentLevel = PlayerStats.DamageLevel;
                SetCostAndItems(CurrentLevel, DamageType);
                break;
        }
    }

    public int LevelUP(int qhtype)
    {
        PlayerModel PlayerStats = DataTable.GetModel<PlayerModel>();
        // CurrentLevel is advanced before the MaxLevel check, and reaching exactly MaxLevel still
        // applies the upgrade because the check is <=.
        CurrentLevel++;
        switch (qhtype)
        {
            case 1:
                if (CurrentLevel <= HPType.MaxLevel)
                {
                    PlayerStats.HPLevel++;
                    // The stat grows by the gap between consecutive entries instead of being set
                    // to the entry, so amounts added elsewhere are kept; going from level 2 to 3,
                    // HP gains Stats[2] - Stats[1].
                    PlayerStats.HP = PlayerStats.HP + HPType.Stats[PlayerStats.HPLevel - 1] - HPType.Stats[PlayerStats.HPLevel - 2];
                    SetCostOnly(PlayerStats.HPLevel, HPType);
                }
                break;
            case 2:
                if (CurrentLevel <= LengthType.MaxLevel)
                {
                    Debug.Log("before" + PlayerStats.Length);
                    PlayerStats.LengthLevel++;
                    PlayerStats.Length = PlayerStats.Length + LengthType.Stats[PlayerStats.LengthLevel - 1] - LengthType.Stats[PlayerStats.LengthLevel - 2];
                    SetCostOnly(PlayerStats.LengthLevel, LengthType);
                    Debug.Log("after" + PlayerStats.Length);
                }
                break;
            case 3:
                if (CurrentLevel <= VType.MaxLevel)
                {
                    PlayerStats.VLevel++;
                    PlayerStats.V = PlayerStats.V + VType.Stats[PlayerStats.VLevel - 1] - VType.Stats[PlayerStats.VLevel - 2];
                    // Type 3 also moves VGap by the matching StatsAdd difference.
                    PlayerStats.VGap = PlayerStats.VGap + VType.StatsAdd[PlayerStats.VLevel - 1] - VType.StatsAdd[PlayerStats.VLevel - 2];
                    SetCostOnly(PlayerStats.VLevel, VType);
                }
                break;
            case 4:
                if (CurrentLevel <= DamageType.MaxLevel)
                {
                    PlayerStats.DamageLevel++;
                    PlayerStats.Damage = PlayerStats.Damage + (int)(DamageType.Stats[PlayerStats.DamageLevel - 1] - DamageType.Stats[PlayerStats.DamageLevel - 2]);
                    SetCostOnly(PlayerStats.DamageLevel, DamageType);
                }
                break;
        }
        // Saved on every call, even when the level was already at max.
        DataTable.SaveModel<PlayerModel>();
        return CurrentLevel;
    }
}
