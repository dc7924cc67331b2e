using UnityEngine;

public class Deposit : BaseSkill
{
    public override void OnSkillStart()
    {
        base.OnSkillStart();
        // Only sets the flag. Starting the skill again changes nothing.
        player.GetComponent<PlayerStats>().ifDeposit = true;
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
