using UnityEngine;

public class Magnet : BaseSkill
{
    public override void OnSkillStart()
    {
        base.OnSkillStart();
        // Only sets the flag, so starting the skill again has no further effect.
        player.GetComponent<PlayerStats>().ifMagnet = true;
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
