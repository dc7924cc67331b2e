/*
 * Skill that turns on PlayerStats' last-HP protection and sets the diamond cost per damage point
 * from this level's parameter.
 */
using UnityEngine;

public class AfraidToDie : BaseSkill
{

    public override void OnSkillStart()
    {
        base.OnSkillStart();
        Debug.Log(properties.SkillName);
        player.GetComponent<PlayerStats>().afraidtodie = true;
        player.GetComponent<PlayerStats>().atdCost = (int)properties.Params[properties.level - 1];
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
