/*
 * Raises the player's down and up speed limits by Params and both speed gaps by Params1. Each
 * upgrade adds only the difference from the previous level, so the totals follow the current
 * level's table entries.
 */
using UnityEngine;

public class Lubricant : BaseSkill
{
    public override void OnSkillStart()
    {
        base.OnSkillStart();
        // Level 1 adds the first entries in full. With Params {1,1.5}, level 2 then adds 0.5, so
        // the limits end 1.5 above their starting values.
        if(properties.level==1)
        {
            player.GetComponent<Playercontrol>().DSpeedLimit+=properties.Params[properties.level-1]; 
            player.GetComponent<Playercontrol>().DownSpeedGap+=properties.Params1[properties.level-1]; 
            player.GetComponent<Playercontrol>().USpeedLimit+=properties.Params[properties.level-1]; 
            player.GetComponent<Playercontrol>().USpeedGap+=properties.Params1[properties.level-1]; 

        }
        else
        {
            // Both arrays need at least level entries. A level below 1 also reaches this branch
            // and indexes out of range.
            player.GetComponent<Playercontrol>().DSpeedLimit+=properties.Params[properties.level-1] - properties.Params[properties.level-2]; 
            player.GetComponent<Playercontrol>().DownSpeedGap+=properties.Params1[properties.level-1] - properties.Params1[properties.level-2]; 
            player.GetComponent<Playercontrol>().USpeedLimit+=properties.Params[properties.level-1] - properties.Params[properties.level-2]; 
            player.GetComponent<Playercontrol>().USpeedGap+=properties.Params1[properties.level-1] - properties.Params1[properties.level-2]; 
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
