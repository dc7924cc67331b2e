/*
 * Heals the player by the first Params entry, cast to int, once the base setup has found the
 * player.
 */
using UnityEngine;

public class HealOneSkill : BaseSkill
{
    public override void OnSkillStart() //测试OnSkillStart可以正常使用，同时也继承了基类的一些方法和属性
    {
        base.OnSkillStart();
        Debug.Log(properties.SkillName);
        player.GetComponent<PlayerStats>().Heal((int)properties.Params[0]);
    }
}
