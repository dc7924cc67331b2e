/*
 * Handles a click on a skill offer. It charges diamonds unless this is the free first pick, raises
 * the level, passes the properties to the parent SkillController, then hides itself and spawns an
 * owned-skill icon at its icon position. PlayerStats is looked up once in Start, so the
 * Player-tagged object must exist by then.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour
{
    // Start is called before the first frame update
    public BaseSkill.Properties properties;
    private PlayerStats player;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // Recorded before payment, so tracking reports the balance before the purchase.
            int diamondNum = player.DiamondNum; // 购买前的钻石数
            // The first skill is free and goes through AfterFirstSkill without charging anything.
            if (player._FirstSkill)
            {
                transform.parent.GetComponent<SkillController>().AfterFirstSkill();
            }
            else
            {
                // One-time skills always cost cost[0]. Other skills index cost by the level before
                // the increment: level 0 pays cost[0] and level 1 pays cost[1].
                if (player.DiamondNum < (properties.isdisposable ? properties.cost[0] : properties.cost[properties.level]))
                {
                    Debug.Log("钻石不足");//测试
                    TipsShow.Instance.ShowTips("钻石不足", 0.8f);
                    return;
                }
                else
                    player.DiamondNum -= (properties.isdisposable ? properties.cost[0] : properties.cost[properties.level]);
            }
            // Raised before AdditiveSkill and UpdateOwnedSkill are called, so both receive the new
            // level.
            properties.level++;
            if(TA.Instance)
            TA.Instance.Track_SKILL(player.GemNum+1,diamondNum,properties.SkillName,properties.level);
            transform.parent.GetComponent<SkillController>().AdditiveSkill(properties);
            AudioController.Instance.PlaySound("按键");
            gameObject.SetActive(false);
            GameObject skillIcon = Instantiate((GameObject)Resources.Load("Prefabs/OwnedSkillicon"), transform.parent);
            skillIcon.transform.position = transform.Find("icon").position;
            skillIcon.transform.Find("Image").GetComponent<Image>().sprite = Instantiate((Sprite)Resources.Load("Sprites/PropSprites/" + properties.Icon));
            if (!skillIcon)
            {
                skillIcon.transform.Find("Image").GetComponent<Image>().sprite = Instantiate((Sprite)Resources.Load("Sprites/PropSprites/" + properties.Icon));
            }
            transform.parent.GetComponent<SkillController>().UpdateOwnedSkill(properties.SkillId, skillIcon);
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.ThreeHundredSkill, 1f);//获取该成就
            AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.OwnTenSkill, 1f);//获取该成就
            // MaxSkill advances on any purchase that leaves the level at or above MaxLevel.
            if (properties.level >= properties.MaxLevel)
            {
                AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.MaxSkill, 1f);//获取该成就
            }
        });
    }
}
