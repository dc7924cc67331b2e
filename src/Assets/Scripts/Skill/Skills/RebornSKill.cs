/*
 * Reborn revives the player: it resets the animation to default, clears the death flag, heals 3,
 * grants 2 seconds of protection and advances the Reborn achievement.
 */
using UnityEngine;

public class RebornSKill : BaseSkill
{
    public override void OnSkillStart() //测试OnSkillStart可以正常使用，同时也继承了基类的一些方法和属性
    {
        base.OnSkillStart();
        Debug.Log(properties.SkillName);
    }

    public void Reborn()
    {
        Debug.Log("RebornSkill Reborn ");
        AudioController.Instance.PlaySound("按键");
        player.GetComponent<Animator>().SetTrigger("isDefault");
        player.GetComponent<PlayerStats>().isDeath = false;
        player.GetComponent<PlayerStats>().Heal(3);
        player.GetComponent<PlayerStats>().GetProtect(2f);
        AchievementManager.Instance.AchievementGrowSteps(AchievementManager.AchievementType.Reborn,1);//获取该成就
        // Used once, so the component is removed a second later.
        OnSkillExpire();
    }
}
