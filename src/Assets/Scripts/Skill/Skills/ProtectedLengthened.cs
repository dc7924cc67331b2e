/*
 * Sets the player's hurt cooldown time. Level 1 assigns Params[0] outright and later levels add
 * the step, so Params {1,1.5} gives 1, then 1.5.
 */
using UnityEngine;

public class ProtectedLengthened : BaseSkill
{
    public override void OnSkillStart()
    {
        base.OnSkillStart();
        Debug.Log(properties.SkillName);
        if(properties.level==1)
            player.GetComponent<PlayerStats>().hurtcdtime=properties.Params[properties.level-1]; 
        else
            player.GetComponent<PlayerStats>().hurtcdtime+=properties.Params[properties.level-1] - properties.Params[properties.level-2];
    }
}
