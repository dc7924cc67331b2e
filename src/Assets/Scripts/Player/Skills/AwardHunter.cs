/*
 * Skill that raises PlayerStats' chance of diamonds from kills.
 */
using UnityEngine;

public class AwardHunter : BaseSkill
{

    public override void OnSkillStart()
    {
        base.OnSkillStart();
        Debug.Log(properties.SkillName);
        if (properties.level == 1)
        {
            player.GetComponent<PlayerStats>().KillEnemyGetsDia += properties.Params[properties.level - 1];
        }
        else
        {
            // Adds only the step from the previous level, so with Params 5 and 12 the chance ends
            // at 12.
            player.GetComponent<PlayerStats>().KillEnemyGetsDia += properties.Params[properties.level - 1] -
                                                                                  properties.Params[properties.level - 2];
        }
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
