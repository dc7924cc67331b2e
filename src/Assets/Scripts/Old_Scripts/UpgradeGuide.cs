/*
 * Upgrade-guide helper. Init caches the saved PlayerModel, the Mask controller, and the ModelBtn
 * object with its qianghuaBtn and tanxianBtn children. JudgeGuide marks the guide as done and
 * saves the model once the player has at least one gem.
 */
using UnityEngine;

public class UpgradeGuide : MonoBehaviour
{
    MaskController maskController;
    PlayerModel playerModel;
    GameObject Modelbtns;
    GameObject Qianghua;
    GameObject Tanxian;
    void Init()
    {
        playerModel = DataTable.GetModel<PlayerModel>();
        maskController = transform.Find("Mask").GetComponent<MaskController>();
        Modelbtns = transform.Find("ModelBtn").gameObject;
        Qianghua = Modelbtns.transform.Find("qianghuaBtn").gameObject;
        Tanxian = Modelbtns.transform.Find("tanxianBtn").gameObject;
    }
    void JudgeGuide()
    {
        // Example: GemNum 1 with UpgradeGuided false sets the flag and saves. Every later call
        // sees true and does nothing, so the save happens only once.
        if(playerModel.GemNum>=1&& playerModel.UpgradeGuided==false)
        {
            playerModel.UpgradeGuided = true;
            DataTable.SaveModel<PlayerModel>();

        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
