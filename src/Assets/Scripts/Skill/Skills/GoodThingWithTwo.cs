using UnityEngine;

/// <summary>
/// Example: Params {0.1, 0.3, 0.6} adds 0.1, then 0.2, then 0.3. DoubleDiamonds adds up to
/// Params[level-1].
/// </summary>
public class GoodThingWithTwo : BaseSkill
{
    public override void OnSkillStart()
    {
        base.OnSkillStart();
        Debug.Log(properties.SkillName);
        if(properties.level==1)
            player.GetComponent<PlayerStats>().DoubleDiamonds += properties.Params[properties.level-1]; 
        else
            player.GetComponent<PlayerStats>().DoubleDiamonds += properties.Params[properties.level-1] - properties.Params[properties.level-2];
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
