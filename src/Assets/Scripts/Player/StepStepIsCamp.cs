/*
 * Each OnSkillStart adds only the step between the current and previous level's Params to
 * HitMineralDepthAdd, so with Params 2 and 5 the total reaches 5 at level 2.
 */
using UnityEngine;
public class StepStepIsCamp : BaseSkill
{

    public override void OnSkillStart()
    {
        base.OnSkillStart();
        Debug.Log(properties.SkillName);
        if (properties.level == 1)
        {
            player.GetComponent<PlayerStats>().HitMineralDepthAdd += (int)properties.Params[properties.level - 1];

        }
        else
        {
            player.GetComponent<PlayerStats>().HitMineralDepthAdd +=
                (int)properties.Params[properties.level - 1] - (int)properties.Params[properties.level - 2];
        }


    }
}
