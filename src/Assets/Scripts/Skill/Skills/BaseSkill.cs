/*
 * Base component for a skill: holds its serializable data and, in OnSkillStart, finds the
 * Player-tagged object and expires one-time skills at once. Subclasses override OnSkillStart and
 * call the base first so that player is set before they change the player's components.
 * OnSkillExpire marks the skill as expiring and removes it.
 */
using UnityEngine;

public class BaseSkill : MonoBehaviour
{
    /// <summary>
    /// 技能的静态数据存储类
    /// </summary>

    [System.Serializable]
    public class Properties
    {
        public string SkillName;
        public int SkillId;
        public string Icon;
        public string IconNameSprite;
        public int level;
        public bool isdisposable;  //是否一次性
        public float[] Params;
        public float[] Params1;
        public int[] cost;
        public int prob; //出现概率
        public int MaxLevel;
        public string SkillDescribe;
    }

    public Properties properties;
    protected GameObject player;
    //标记技能是永久生效还是唯一生效
    private enum Stats
    {
        Additive,
        Expiring
    }
    private Stats _stats;

    public virtual void OnSkillStart()//用start会出问题
    {
        _stats = Stats.Additive;
        if (!(player= GameObject.FindGameObjectWithTag("Player")))
        {
            Debug.Log("Can't find player");
        }
        if (properties.isdisposable)//一次性技能创建时就调用
        {
            OnSkillExpire();
        }
    }

    protected virtual void OnSkillExpire()
    {
        _stats = Stats.Expiring;
        Debug.Log(properties.SkillName + "Expired");//测试
        // Destroys only this component, not its GameObject, one second later.
        Destroy(this, 1);
    }

}
