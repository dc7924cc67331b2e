/*
 * Sets the hurt-gets-depth flag and adds only this level's step to HurtGetsDepth. For example,
 * Params {2,5} adds 2 at level 1 and 3 at level 2, for a total of 5.
 */
using UnityEngine;

public class HurtGetsDepth : BaseSkill
{
    public override void OnSkillStart()
    {
        base.OnSkillStart();
        Debug.Log(properties.SkillName);
        player.GetComponent<PlayerStats>().ifHurtGetsDepth = true;
        if(properties.level==1)
            player.GetComponent<PlayerStats>().HurtGetsDepth += (int)properties.Params[properties.level-1]; 
        else
            player.GetComponent<PlayerStats>().HurtGetsDepth += (int)properties.Params[properties.level-1] - (int)properties.Params[properties.level-2];
    }
}
