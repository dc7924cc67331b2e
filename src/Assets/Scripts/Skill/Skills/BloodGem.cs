using UnityEngine;

/// <summary>
/// Level 1 adds Params[0]. Each later level adds the step over the previous level, so BloodGemAdd
/// ends at (int)Params[level-1].
/// </summary>
public class BloodGem : BaseSkill
{
    public override void OnSkillStart()
    {
        base.OnSkillStart();
        player.GetComponent<PlayerStats>().ifBloodGem = true;
        if(properties.level==1)
            player.GetComponent<PlayerStats>().BloodGemAdd += (int)properties.Params[properties.level-1];
        else
            player.GetComponent<PlayerStats>().BloodGemAdd += (int)properties.Params[properties.level-1] - (int)properties.Params[properties.level-2];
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
