/*
 * Runs a one-shot trap. Awake arms it, and an object tagged Player entering its 2D trigger fires
 * it. It then expires at once or after Duration seconds, and its GameObject is destroyed 0.1
 * seconds later. Subclasses extend the three virtual steps and call the base versions to keep the
 * state moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BaseTrap : MonoBehaviour
{
    public string TrapName;
    public float Duration = 1f;//中陷阱持续时间
    public bool isExpireImmediate = false;//是否一被踩到就消失
    private Stats _stats;
    private enum Stats{ 
        Prepare,//放置状态
        Additive, //陷阱触发特效驱动状态
        Expiring,//陷阱消亡状态
    }
    IEnumerator TrapTimer()
    {
        yield return new WaitForSeconds(Duration);
        OnTrapExpire();
    }
    /// <summary>
    /// 为陷阱预留的便于扩展的方法
    /// </summary>
    protected virtual void OnTrapStart()
    {
        //Only Once,Create这个Trap之后立刻执行的内容
        _stats = Stats.Prepare;
    } 
    protected virtual void OnTrapExpire()
    {
        //在计时器结束之后执行的trap内容
        _stats = Stats.Expiring;
        Destroy(gameObject, 0.1f);
    }
    protected virtual void OnTrapInEffect()
    {
        //在陷阱被触发之后执行的内容
        _stats = Stats.Additive;
        if (!isExpireImmediate)
        {
            // The timer reaches OnTrapExpire after Duration seconds, which is 1 by default.
            StartCoroutine(TrapTimer());
        }
        else
        {
            OnTrapExpire();
        }
    }
    /// <summary>
    /// 陷阱生效
    /// </summary>
    /// <param name="collision"></param>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag != "Player")
        {
           return;
        }
        // Only an armed trap reacts. OnTrapInEffect leaves Prepare, so any later entry by the
        // player is ignored.
        if (_stats != Stats.Prepare)
        {
            return;
        }

        OnTrapInEffect();
    }
    private void Awake() {
        OnTrapStart();
    
    }
}
