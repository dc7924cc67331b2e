/*
 * Spider-web trap. When triggered it marks the player's PlayerStats as inNet and asks the mask
 * UI's MaskController to StayFlash around the player. It passes a callback that clears inNet
 * again.
 */
using UnityEngine;

public class SpriderNet : BaseTrap
{
    private MaskController maskController;
    protected override void OnTrapExpire()
    {
        base.OnTrapExpire();    
    }
    protected override void OnTrapInEffect()
    {
        base.OnTrapInEffect();
        // The MaskController cached in OnTrapStart is looked up again if it has since been
        // destroyed.
        if (!maskController)
        {
            maskController = GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").Find("Mask").GetComponent<MaskController>();
        }
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().inNet = true;
        maskController.StayFlash(GameObject.FindGameObjectWithTag("Player").transform,0.9f,5f,0.5f,0.5f,2f,false,new System.Action(() =>
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().inNet = false;
        }));

    }
    protected override void OnTrapStart()
    {
        base.OnTrapStart();
        maskController = GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").Find("Mask").GetComponent<MaskController>();
    }
}
