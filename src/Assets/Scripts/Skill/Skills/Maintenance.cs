/*
 * Heals the player by this level's Params entry one second after the active scene changes to the
 * one named LandScene. Update compares the active build index with RecordSceneIndex every frame to
 * detect the change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Maintenance : BaseSkill
{
    private float timer;//计时
    public int RecordSceneIndex;
    public override void OnSkillStart() //测试OnSkillStart可以正常使用，同时也继承了基类的一些方法和属性
    {
        base.OnSkillStart();
    }
    void Start()
    {
    }

    IEnumerator WaitHeal()
    {
        yield return new WaitForSeconds(1f);
        if(properties.level==1)
            player.GetComponent<PlayerStats>().Heal((int)properties.Params[properties.level-1]);
        else
            player.GetComponent<PlayerStats>().Heal((int)properties.Params[properties.level-1]);
    }

    // Update is called once per frame
    void Update()
    {
        int currentIndex = SceneManager.GetActiveScene().buildIndex;
        // RecordSceneIndex starts at its serialized value, 0 unless set, so being in build index 0
        // on the first frame counts as no change.
        if (currentIndex != RecordSceneIndex)
        {
            RecordSceneIndex = currentIndex;
            if (SceneManager.GetActiveScene().name == "LandScene")
            {
                StartCoroutine(WaitHeal());
            }
        }
    }
}
