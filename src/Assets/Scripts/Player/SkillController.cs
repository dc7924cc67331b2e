/*
 * Runs the skill shop panel and the player's learned skills. Init, called from Start, loads the
 * skill config from a JSON resource, replays the skills saved in InfiModeModel onto the player's
 * SkillPack, and wires the return button; the other methods rely on the fields it sets.
 * RandomThreeSkill draws up to three weighted offers, skips maxed skills, fills the tagged buttons
 * and opens the panel. AdditiveSkill turns a SkillId into a BaseSkill component by reflection and
 * records it in OwnedSkills. The offers, the prices and the learned-icon grid all read
 * OwnedSkills, and the coroutines lay the grid out five icons per row. Opening the panel sets
 * Time.timeScale to 0, so every animation runs on unscaled time until the return button restores
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Reflection;
using UnityEngine.Events;
using TapTap.Bootstrap;

public class SkillController : MonoBehaviour
{
    /// <summary>
    /// Indexed by SkillId - 1, so config ids start at 1 and their order must match this array.
    /// AdditiveSkill looks up each entry as a type name in the executing assembly, so each entry
    /// must be the exact name of a BaseSkill subclass, such as StepStepIsCamp.
    /// </summary>
    public static readonly string[] SkillIdtoName = new string[]
    {
        "HealOneSkill",
        "HealTwoSkill",
        "GoodThingWithTwo",
        "MonsterBanana",
        "StepStepIsCamp",
        "ExtraAward",
        "AfraidToDie",
        "AwardHunter",
        "Maintenance",
        "Deposit",
        "Lubricant",
        "Magnet",
        "BloodGem",
        "HurtGetsDepth",
        "RebornSKill",
        "ProtectedLengthened"
    };

    public string PropControlJsonPath;
    /// <summary>
    /// Keyed by SkillId and holding only non-disposable skills. RandomThreeSkill reads it for
    /// prices, levels and max-level filtering, and the icon grid is built from its values.
    /// </summary>
    public Dictionary<int, BaseSkill> OwnedSkills;
    public GameObject[] propbuttons;
    PlayerStats PlayerStats;
    public GameObject SkillPack;
    public PropList props;
    /// <summary>
    /// Both flag properties read and write the PlayerStats on SkillPack's parent, which Init finds
    /// through the tagged player, so they only work after Init has run.
    /// </summary>
    public bool _FirstSkill
    {
        get
        {
            return SkillPack.transform.parent.GetComponent<PlayerStats>()._FirstSkill;
        }
        set
        {
            SkillPack.transform.parent.GetComponent<PlayerStats>()._FirstSkill = value;

        }
    }
    public bool _SkillShopShow
    {
        get
        {
            return SkillPack.transform.parent.GetComponent<PlayerStats>()._SkillShopShow;
        }
        set
        {
            SkillPack.transform.parent.GetComponent<PlayerStats>()._SkillShopShow = value;
        }
    }
    public Button returnbtn;
    private int RecordSceneIndex;
    Transform IconsTransform;
    /// <summary>
    /// Owned-skill count as of Init or the last GetSKillAnimation; GetSKillAnimation re-anchors the
    /// icon grid only when the count has grown past it.
    /// </summary>
    int LastSkillCount;
    void Init()
    {
        // The panel starts hidden and ignores clicks until ShowAnimation makes it visible.
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        // Overwrites any value set in the Inspector, so the config always comes from
        // Resources/GameData/PropControl/skillconfig.
        PropControlJsonPath = "GameData/PropControl";
        PlayerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        SkillPack = PlayerStats.transform.Find("SkillPack").gameObject;
        propbuttons = GameObject.FindGameObjectsWithTag("PropButton");

        OwnedSkills = new Dictionary<int, BaseSkill>();
        string jsonstr = Resources.Load<TextAsset>(PropControlJsonPath + "/skillconfig").ToString();
        // JsonUtility cannot parse a bare JSON array, so the array from the file is wrapped in an
        // object whose propList key matches the PropList field.
        jsonstr = "{\"propList\" :" + jsonstr + "}";

        props = JsonUtility.FromJson<PropList>(jsonstr);

        RecordSceneIndex = -1;

        //load infimode skills
        InfiModeModel mInfiModel;
        mInfiModel = DataTable.GetModel<InfiModeModel>();
        if (mInfiModel.skills.Count > 0)
        {
            foreach (BaseSkill.Properties item in mInfiModel.skills)
            {
                Debug.Log("load skill " + item.SkillName);
                int level = item.level;
                // A saved level of 3 runs AdditiveSkill at levels 1 and 2 inside the loop and at
                // level 3 after it, so OnSkillStart fires once per level. A saved level of 0 or 1
                // leaves item.level at 1 and gives a single call.
                for (item.level = 1; item.level < level; item.level++)//逐级加上，与逐级购买时相同
                    AdditiveSkill(item);
                AdditiveSkill(item);
            }
        }
        DataTable.SaveModel<InfiModeModel>();
        returnbtn = transform.Find("Return").GetComponent<Button>();
        // Closing the panel undoes ShowAnimation: it resumes game time, hides the panel, and
        // writes the player's current stats into the saved model before persisting it.
        returnbtn.onClick.AddListener(() =>
        {
            Time.timeScale = 1.0f;
            GetComponent<CanvasGroup>().alpha = 0;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            AudioController.Instance.PlaySound("按键");
            
            DataTable.GetModel<InfiModeModel>().SaveDateToModel(PlayerStats);
            DataTable.SaveModel<InfiModeModel>();
            // Starts at child 1, so the first child under Icons keeps its visibility while the
            // others are hidden again for the next opening.
            for (int i = 1; i < transform.Find("LearnedSkills").transform.Find("Icons").childCount; i++)
            {
                CanvasGroup cg = transform.Find("LearnedSkills").transform.Find("Icons").GetChild(i).gameObject.GetComponent<CanvasGroup>();
                cg.alpha = 0;
                cg.blocksRaycasts = false;
            }
        });
        IconsTransform = transform.Find("LearnedSkills").transform.Find("Icons");
        List<BaseSkill> ownedskills = OwnedSkills.Values.ToList();
        // Baseline for GetSKillAnimation, equal to the number of skills replayed from the save.
        LastSkillCount = ownedskills.Count;
       
    }


    public void RandomThreeSkill()
    {
        int KNum = 3;//多选一的个数
        List<BaseSkill.Properties> mList = new List<BaseSkill.Properties>();//进行随机的表
        int sum = 0;
        int Probsum = 0;
        // j tracks the live list length while entries are removed from the list in place.
        int j = props.propList.Count;
        // 需要拿走已经达到了最大等级的数据
        while (sum < j)
        {
            BaseSkill skill;
            if (OwnedSkills.TryGetValue(props.propList[sum].SkillId, out skill))
            {
                if (skill.properties.level >= skill.properties.MaxLevel)
                {
                    // Removes maxed skills from the shared props list itself, so they stay out of
                    // every later draw. sum is not advanced because the next entry has slid into
                    // this index.
                    props.propList.Remove(props.propList[sum]);
                    j--;
                    continue;
                }
            }
            // Probsum ends as the total weight of the entries that remain.
            Probsum = Probsum + props.propList[sum].prob;
            sum = sum + 1;
        }

        int mIndex = -1;
        for (int i = 0; i < KNum; i++)
        {
            // Weighted draw: with weights 10, 20, 30 and Probsum 60, a roll of 25 passes the
            // running sums 10 and 30 and picks the second entry. If the weights sum to zero,
            // Random.Range returns 0, no entry passes, and fewer than three offers are made.
            int mrandom = UnityEngine.Random.Range(0, Probsum);
            int j1 = 0;
            Debug.Log("random" + mrandom);
            for (int j2 = 0; j2 < props.propList.Count; j2++)
            {

                j1 = j1 + props.propList[j2].prob;

                if (mrandom < j1)
                {
                    mList.Add(props.propList[j2]);
                    mIndex = j2;
                    break;
                }
            }

            if (mIndex >= 0)
            {
                // Draws without repeats: the pick is moved to the end and its weight removed from
                // Probsum, so the running sums of later rolls never reach it. In the example the
                // list becomes 10, 30, 20 with Probsum 40, and only the first two entries can be
                // drawn.
                BaseSkill.Properties mPorps = props.propList[mIndex];
                Probsum = Probsum - mPorps.prob;
                props.propList.RemoveAt(mIndex);
                props.propList.Add(mPorps);
                mIndex = -1;
            }

        }

        int k = 0;

        foreach (BaseSkill.Properties item in mList)
        {
            // Buttons are filled in draw order; alpha stays 0 until SkillBtnShowAnimation pops
            // them in.
            propbuttons[k].SetActive(true);
            propbuttons[k].GetComponent<CanvasGroup>().alpha = 0;

            propbuttons[k].transform.Find("name").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("Sprites/PropSprites/PropText/" + item.IconNameSprite);

            BaseSkill skill;
            OwnedSkills.TryGetValue(item.SkillId, out skill);
            // An owned skill's button carries the owned component's properties, which hold the
            // current level, instead of the config entry.
            if (skill)
                propbuttons[k].GetComponent<SkillButton>().properties = skill.properties;
            else
                propbuttons[k].GetComponent<SkillButton>().properties = item;

            Debug.Log("current skill" + item.SkillName);

            propbuttons[k].transform.Find("icon").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("Sprites/PropSprites/" + item.Icon);
            propbuttons[k].transform.Find("icon").GetComponent<Image>().SetNativeSize();

            // The first purchase is shown as free; AfterFirstSkill later replaces these texts with
            // real prices.
            if (PlayerStats._FirstSkill)
            {
                propbuttons[k].transform.Find("cost").Find("text").GetComponent<Text>().text = "0";
            }
            else
            {
                BaseSkill skilll;
                OwnedSkills.TryGetValue(item.SkillId, out skilll);
                // cost is indexed by the owned level, so a level-2 skill shows cost[2], the price
                // of level 3. An unowned skill shows cost[0].
                if (skilll)
                    propbuttons[k].transform.Find("cost").Find("text").GetComponent<Text>().text = item.cost[skilll.properties.level].ToString();
                else
                    propbuttons[k].transform.Find("cost").Find("text").GetComponent<Text>().text = item.cost[0].ToString();
            }

            propbuttons[k].transform.Find("describe").GetComponent<Text>().text = item.SkillDescribe;
            BaseSkill skilll2;
            // Disposable skills are never in OwnedSkills, so they never show a level step. An
            // owned skill at level 2 shows Lv.2-> Lv.3.
            if (OwnedSkills.TryGetValue(item.SkillId, out skilll2) && skilll2.properties.level > 0 && !skilll2.properties.isdisposable)
            {
                propbuttons[k].transform.Find("level").GetComponent<Text>().text = "Lv." + skilll2.properties.level + "-> Lv." + (skilll2.properties.level + 1);
                propbuttons[k].transform.Find("level").gameObject.SetActive(true);
            }
            else
                propbuttons[k].transform.Find("level").gameObject.SetActive(false);
            k = k + 1;
        }

        StartCoroutine(ShowAnimation());
        // Clears the shop flag both on the player and in the saved model, then persists the model.
        _SkillShopShow = false;
        DataTable.GetModel<InfiModeModel>()._SkillShopShow = _SkillShopShow;
        DataTable.SaveModel<InfiModeModel>();
    }

    public void AdditiveSkill(BaseSkill.Properties skill)
    {
        // SkillId is 1-based. The name from SkillIdtoName is looked up as a type in the assembly
        // this code runs from, and GetType returns null when no such type exists.
        Type mType = Assembly.Load(Assembly.GetExecutingAssembly().GetName()).GetType(SkillIdtoName[skill.SkillId - 1]);
        if (null != mType)
        {
            BaseSkill mSkill;
            // The first call for a type adds the component and gives it these properties. Later
            // calls reuse the existing component and keep its properties, so a second entry with
            // the same id does not replace them.
            if (!(mSkill = SkillPack.GetComponent(mType) as BaseSkill))
            {
                mSkill = SkillPack.AddComponent(mType) as BaseSkill;
                mSkill.properties = skill;
                Debug.Log("Init Skill " + SkillIdtoName[skill.SkillId - 1]);
                // Disposable skills still get a component but are not recorded, so the shop keeps
                // offering them at cost[0] and never filters them out as maxed.
                if (!skill.isdisposable)
                {
                    OwnedSkills.Add(skill.SkillId, mSkill);
                }
            }
            // Runs for both new and existing components, so each call applies one more level's
            // effect.
            mSkill.OnSkillStart();
        }
        else
        {
            Debug.Log("Reflection Fail" + skill.SkillId + SkillIdtoName[skill.SkillId - 1]);
        }
        return;
    }

    //2022-12-26 技能被买下后更新所有技能花费显示
    public void AfterFirstSkill()
    {
        // Reprices the visible offers once the free first skill has been taken, using the same
        // owned-level index into cost as RandomThreeSkill.
        foreach (GameObject item in propbuttons)
        {
            if (item)
            {
                if (item.activeInHierarchy)
                {
                    SkillButton sb = item.GetComponent<SkillButton>();
                    Text costtext = item.transform.Find("cost").Find("text").GetComponent<Text>();
                    costtext.text = sb.properties.cost.ToString();

                    //更新等级
                    BaseSkill skill;
                    OwnedSkills.TryGetValue(item.GetComponent<SkillButton>().properties.SkillId, out skill);
                    if (skill)
                        costtext.text = sb.properties.cost[skill.properties.level].ToString();
                    else
                        costtext.text = sb.properties.cost[0].ToString();
                }
            }
        }

        // With the flag off, later RandomThreeSkill calls show real prices.
        PlayerStats._FirstSkill = false;
    }

    public void UpdateOwnedSkill(int id, GameObject skillIcon)
    {
        // skillIcon is destroyed when the animation ends, so callers must not keep using it.
        StartCoroutine(GetSKillAnimation(id, skillIcon));
    }
    #region Animation

    IEnumerator ChangeFlash(GameObject changeObj)
    {
        // Only the child named Image is scaled, so the icon root keeps its own scale.
        Transform changeTra = changeObj.transform.Find("Image");

        Vector3 _Current = changeTra.localScale;

        float Duration = 0.1f; // 移动总耗时,单位为秒
        float Timer = 0;
        int dircetion = 1;
        float flashalpha = 0;
        float scalefactor = _Current.x;
        float SplashSpeed = dircetion / Duration;
        while (Timer <= Duration)
        {
            flashalpha = flashalpha + SplashSpeed * Time.unscaledDeltaTime;
            // flashalpha rises from 0 to about 1 over 0.1 s of unscaled time, so the scale factor
            // goes from 1 to 2 at the midpoint and back toward 1. Unscaled time keeps it running
            // while the panel holds Time.timeScale at 0.
            scalefactor = Mathf.Abs(Mathf.Sin(flashalpha * Mathf.PI)) + 1;
            changeTra.localScale = _Current * scalefactor;
            Timer += Time.unscaledDeltaTime;
            yield return 0;
        }

        // Restores the exact starting scale, since the last frame rarely lands where sin returns
        // to 0.
        changeTra.localScale = _Current;
    }

    //Skill Button
    IEnumerator SkillBtnShowAnimation()
    {
        float Timer = 0;
        float flashalpha = 1.1f;
        float AnimationDuration = 0.2f; // 移动总耗时,单位为秒
        // speed is 1.1 / 0.2 = 5.5 scale units per second.
        float speed = flashalpha / AnimationDuration;
        Debug.Log("SkillBtnShowAnimation");
        // Buttons animate one after another, because the yield sits inside the foreach; each
        // button takes about 0.2 s.
        foreach (var btn in propbuttons)
        {
            Debug.Log("SkillBtnShowAnimation " + btn.name);
            btn.GetComponent<CanvasGroup>().alpha = 1;
            btn.transform.localScale = Vector3.one * 0.1f;
            bool isshrink = false;
            Timer = 0;
            while (Timer <= AnimationDuration)
            {
                // Growing from 0.1 at 5.5 per second reaches 1.1 after about 0.18 s. The button
                // then shrinks for the rest of the 0.2 s before its scale is snapped to 1.
                if (btn.transform.localScale.x >= 1.1f)
                {
                    isshrink = true;
                }
                if (isshrink)
                {
                    btn.transform.localScale -= Vector3.one * speed * Time.unscaledDeltaTime;
                }
                else
                {
                    btn.transform.localScale += Vector3.one * speed * Time.unscaledDeltaTime;
                }
                yield return 0;
                Timer += Time.unscaledDeltaTime;
            }
            btn.transform.localScale = Vector3.one;
        }
    }

    //Skill Detail
    IEnumerator ChildShowAnimation(GameObject child)
    {
        float AnimationDuration = 0.3f; // 移动总耗时,单位为秒
        float Timer = 0;
        float flashalpha = 2.0f;
        float originalScale = child.transform.localScale.x;

        float speed = flashalpha / AnimationDuration;
        // Starts at the original scale plus 3 and shrinks by 2 / 0.3, about 6.7 per second. After
        // 0.3 s it is at about the original plus 1, and the final assignment snaps it back to the
        // original.
        child.transform.localScale = Vector3.one * (originalScale + flashalpha + 1);
        Timer = 0;
        while (Timer <= AnimationDuration)
        {
            child.transform.localScale -= Vector3.one * speed * Time.unscaledDeltaTime;
            yield return 0;
            Timer += Time.unscaledDeltaTime;
        }
        child.transform.localScale = Vector3.one * originalScale;

    }

    //OwnedSkillIcon
    IEnumerator OwnedSkillIconShowAnimation()
    {
        List<BaseSkill> ownedskills = OwnedSkills.Values.ToList();

        // 创建足够数量的图标对象
        while (ownedskills.Count >= IconsTransform.childCount)
        {
            // The loop stops only when Icons has more children than there are owned skills, so
            // Icons always ends with at least one spare child.
            GameObject icon = Instantiate(Resources.Load<GameObject>("Prefabs/OwnedSkillicon"));
            icon.transform.parent = IconsTransform;
            icon.transform.localScale = Vector3.one;
        }

        float StartYFromTop = 0;
        // Five icons per row. Beyond ten skills, the grid grows 120 units per extra row and shifts
        // down 60 per row: with 12 skills, row is 3, the height 390 and the y offset -60.
        if (ownedskills.Count / 5.0f >2)
        {
            int row = (int)(ownedskills.Count / 5.0f)+1;
            IconsTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(IconsTransform.GetComponent<RectTransform>().rect.width, 270 + (row-2) * 120);
            IconsTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, (row-2) * (-60));
            StartYFromTop = (row-2) * (-60);
        }
        if (ownedskills.Count > 0)
        {
            // Children and skills are paired by index from child 0, with one icon every 0.1 s of
            // real time.
            for (int i = 0, j = 0; i < transform.Find("LearnedSkills").transform.Find("Icons").childCount && j < ownedskills.Count; i++, j++)
            {
                var icon = transform.Find("LearnedSkills").transform.Find("Icons").GetChild(i).gameObject;


                icon.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/PropSprites/" + ownedskills[j].properties.Icon);
                icon.GetComponent<CanvasGroup>().alpha = 1;
                icon.GetComponent<CanvasGroup>().blocksRaycasts = true;


                // From the eleventh icon on, the grid scrolls up 120 per row so the row being
                // filled stays in view. For j = 10 with 12 skills, row is 3 and y becomes -60 +
                // 120 = 60.
                if ((j+1) / 5.0f > 2)
                {
                    int row = (int)(j / 5.0f) + 1;
                    IconsTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, StartYFromTop + (row-2) * 120);
                }

                StartCoroutine(ChangeFlash(icon));
                icon.GetComponent<OwnedSkillButton>().properties = ownedskills[j].properties;
                // Real-time wait, because game time is paused while the panel is open.
                yield return new WaitForSecondsRealtime(0.1f);
            }
        }
    }
    IEnumerator GetSKillAnimation(int id, GameObject skillIcon)
    {
        // Snapshot of the owned skills taken when the animation starts.
        List<BaseSkill> ownedskills = OwnedSkills.Values.ToList();
        float duration = 0.3f;
        if (ownedskills.Count > 0)
        {
            // 创建足够数量的图标对象
            while (ownedskills.Count >= IconsTransform.childCount)
            {
                // Uses the same spare-icon rule as OwnedSkillIconShowAnimation.
                GameObject icon = Instantiate(Resources.Load<GameObject>("Prefabs/OwnedSkillicon"));
                icon.transform.parent = IconsTransform;
                icon.transform.localScale = Vector3.one;
            }
            float StartYFromLow = 0;
            if (ownedskills.Count / 5.0f > 2)
            {
                int row = (int)(ownedskills.Count / 5.0f) + 1;
                IconsTransform.GetComponent<RectTransform>().sizeDelta = new Vector2((IconsTransform.GetComponent<RectTransform>().rect.width), 270 + (row-2) * 120);
                // Anchors the grid toward the bottom only when a skill was added since the last
                // run: +60 per extra row, the opposite sign of the opening layout. A level-up of
                // an existing skill keeps the current scroll.
                if(ownedskills.Count > LastSkillCount)
                    IconsTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,(row-2)*60);
                StartYFromLow = (row - 2) * 60;
            }
            for (int i = 0, j = 0; i < transform.Find("LearnedSkills").transform.Find("Icons").childCount && j < ownedskills.Count; i++, j++)
            {
                // The walk stops at the first hidden icon, which receives a newly added skill, or
                // at the visible icon whose skill has this id, which is a level-up.
                var icon = transform.Find("LearnedSkills").transform.Find("Icons").GetChild(i).gameObject;

                // 跳过不符合条件的图标对象，直到找到合适的为止
                if (icon.GetComponent<CanvasGroup>().alpha == 1 && ownedskills[j].properties.SkillId != id)
                    continue;

                // 图标所在行不在可见区域时，移动图标区域
                if(!(ownedskills.Count/5.0f>2&&IconsTransform.GetComponent<RectTransform>().anchoredPosition.y >= StartYFromLow - 120 * ((int)(ownedskills.Count / 5.0f) + 1 - ((int)(i / 5.0f) + 1)) && 
                    IconsTransform.GetComponent<RectTransform>().anchoredPosition.y <= StartYFromLow - 120 * ((int)(ownedskills.Count / 5.0f) + 1 - ((int)(i / 5.0f) + 1 + 1))))
                {
                    // Reached when the grid is not scrolled to the target's row, and always with
                    // ten or fewer skills. With 12 skills (row count 3, StartYFromLow 60), a new
                    // icon at i = 11 is in row 3 and needs y between 60 and 180, which the
                    // re-anchor already gave. A level-up at i = 2 takes the else branch and sets y
                    // to -60.
                    if ((i+1)/ 5.0f>2)
                    {
                        int row = (int)(i / 5.0f) + 1;
                        IconsTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, StartYFromLow - 120 * ((int)(ownedskills.Count / 5.0f) + 1 - row) );
                    }
                    else
                    {
                        int row = (int)(ownedskills.Count / 5.0f) + 1;
                        IconsTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, (row - 2) * (-60));
                    }
                }

                float movedistanceX = skillIcon.transform.position.x - icon.transform.position.x;
                float movedistanceY = skillIcon.transform.position.y - icon.transform.position.y;
                // These per-second speeds cover the full distance to the target icon in 0.3 s and
                // shrink the flying icon from scale 2 to about 1.
                float XSpeed = movedistanceX / duration;
                float YSpeed = movedistanceY / duration;
                float ScaleSpeed = 1 / duration;




                skillIcon.transform.localScale = Vector3.one * 2;
                skillIcon.GetComponent<CanvasGroup>().alpha = 1;
                // movedistance is source minus target, so subtracting it moves skillIcon toward
                // the icon. Unscaled time keeps it moving while the game is paused.
                for (float timer = 0; timer <= duration; timer += Time.unscaledDeltaTime)
                {
                    skillIcon.transform.position -= Vector3.up * YSpeed * Time.unscaledDeltaTime +
                    Vector3.right * XSpeed * Time.unscaledDeltaTime;
                    skillIcon.transform.localScale -= Vector3.one * ScaleSpeed * Time.unscaledDeltaTime;
                    yield return 0;
                }
                skillIcon.transform.localScale = Vector3.one;
                // Snaps to the exact end state, since the frame steps rarely sum to exactly 0.3 s.
                skillIcon.transform.position = icon.transform.position;


                // Only a hidden icon is filled in; a visible one already shows this skill, which
                // has only gained a level.
                if (icon.GetComponent<CanvasGroup>().alpha != 1)
                {
                    icon.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/PropSprites/" + ownedskills[j].properties.Icon);
                    icon.GetComponent<CanvasGroup>().alpha = 1;
                    icon.GetComponent<CanvasGroup>().blocksRaycasts = true;
                    icon.GetComponent<OwnedSkillButton>().properties = ownedskills[j].properties;
                }

                skillIcon.GetComponent<CanvasGroup>().alpha = 0;
                // Only one icon is handled per call, because the loop ends here.
                Destroy(skillIcon);
                StartCoroutine(ChangeFlash(icon));
                break;

            }

        }
        // Updated even when no skill is owned, so the next call compares against this count.
        LastSkillCount = ownedskills.Count;
    }
    #endregion

    IEnumerator ShowAnimation()
    {
        float AnimationDuration = 0.3f; // 移动总耗时,单位为秒
        float flashalpha = 1.1f;
        GetComponent<CanvasGroup>().alpha = 1f;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        // Pauses game time until the return button sets it back to 1, which is why every panel
        // animation uses unscaled time.
        Time.timeScale = 0.0f;

        float speed = flashalpha / AnimationDuration;
        //Button
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every direct child of the panel scales in at once. The 0.3 s real-time wait matches
            // their duration, so buttons and icons start only after it.
            StartCoroutine(ChildShowAnimation(transform.GetChild(i).gameObject));
        }

        yield return (new WaitForSecondsRealtime(0.3f));
        Debug.Log("Icons");
        StartCoroutine(SkillBtnShowAnimation());
        Debug.Log("Icons");
        StartCoroutine(OwnedSkillIconShowAnimation());
    }
    // Use this for initialization
    void Start()
    {
        Init();
    }
    /// <summary>
    /// Serializable root object for JsonUtility; its field name must match the propList key added
    /// in Init.
    /// </summary>
    [Serializable]
    public class PropList
    {
        public List<BaseSkill.Properties> propList;
    }

 
}
