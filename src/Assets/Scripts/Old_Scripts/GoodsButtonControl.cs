/*
 * Upgrade-shop button. Init finds the player and binds the click to GoodsFunction with this
 * button's BtnFuncID, and Start caches the player's PlayerStats and Playercontrol. A click reads
 * the saved level for that goods from LevelModeModel.GoodsLevel at index id minus one. If that
 * level is below GoodsMaxLevel, the click applies the matching stat bonus and raises the saved
 * level by one, and the model is saved at the end of every click.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsButtonControl : MonoBehaviour
{
    /// <summary>
    /// This id is 1-based. GoodsFunction indexes GoodsLevel with BtnFuncID minus one, so an id of 0
    /// or one larger than that list's count throws.
    /// </summary>
    public int BtnFuncID;
    /// <summary>
    /// GoodsListControl sets this, but every click overwrites it from the saved model, so the
    /// stored list decides whether the cap is reached.
    /// </summary>
    public int GoodsLevel;
    public int GoodsMaxLevel;
    public GameObject Player;
    PlayerStats playerstats;
    Playercontrol playercontrol;
    public void Init()
    {
         
        Player = GameObject.FindGameObjectWithTag("Player");
        // The lambda reads BtnFuncID when the button is clicked, not when it is bound, so an id
        // assigned after Init still applies.
        gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                GoodsFunction(BtnFuncID);
            }
        );
    }
    void Start()
    {
        Init();
        // Both caches are read by GoodsFunction, and they come from the object tagged Player.
        playerstats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        playercontrol = GameObject.FindGameObjectWithTag("Player").GetComponent<Playercontrol>();
    }
    public void GoodsFunction(int functiontype)
    {
        Debug.Log("GoodsFunction " + functiontype);
        AudioController.Instance.PlaySound("按键");
        // Example: id 3 reads GoodsLevel[2]. With a saved value of 1 and GoodsMaxLevel 3, the
        // bonus applies and the entry becomes 2. With a saved value of 3, nothing changes and only
        // the LevelMax log is written.
        GoodsLevel = DataTable.GetModel<LevelModeModel>().GoodsLevel[functiontype - 1];
        switch (functiontype)
        {
            // Id 1 adds 5 to CanuseDepth for each level bought.
            case 1:
                if (GoodsLevel < GoodsMaxLevel)
                {
                    Debug.Log("Prop index 1 : CanuseDepth += 5f");
                    playerstats.CanuseDepth += 5f;
                    // DepthRecord is copied from the new CanuseDepth, so the two are equal after
                    // the purchase.
                    playerstats.DepthRecord = playerstats.CanuseDepth;
                    DataTable.GetModel<LevelModeModel>().GoodsLevel[functiontype - 1] += 1;
                }
                else
                {
                    Debug.Log("Prop index 1 : CanuseDepth += 5f  LevelMax ");

                }
           
                break;

            // Id 2 restores one HP through PlayerStats.Heal.
            case 2:
                if (GoodsLevel < GoodsMaxLevel)
                {
                    Debug.Log("Prop index 2 :  Heal 1 HP");
                    playerstats.Heal(1);
                    DataTable.GetModel<LevelModeModel>().GoodsLevel[functiontype - 1] += 1;
                }
                else
                {
                    Debug.Log("Prop index 2 :  Heal 2 HP  LevelMax ");

                }
                
                break;

            // Id 3 raises TotalHP by one and then heals one point, in that order.
            case 3:
                if (GoodsLevel < GoodsMaxLevel)
                {
                    Debug.Log("Prop index 3 : Total Hp + 1");
                    playerstats.TotalHP += 1;
                    playerstats.Heal(1);
                    DataTable.GetModel<LevelModeModel>().GoodsLevel[functiontype - 1] += 1;
                }
                else
                {
                    Debug.Log("Prop index 3 : Total Hp + 1  LevelMax ");

                }
                
                break;

            // Id 4 adds 1 to Playercontrol.HSpeedGap rather than to a PlayerStats field.
            case 4:
                if (GoodsLevel < GoodsMaxLevel)
                {
                    Debug.Log("Prop index 4 : HSpeedGap += 1f");
                    playercontrol.HSpeedGap += 1f;
                    DataTable.GetModel<LevelModeModel>().GoodsLevel[functiontype - 1] += 1;
                }
                else
                {
                    Debug.Log("Prop index 1 :  Heal 1 HP  LevelMax ");

                }
                break;
            
            // Ids 5, 6 and 7 each add 20 to a different PlayerStats field: KillEnemyGetsDia,
            // DoubleDiamonds and KillEnemyHeals.
            case 5:
                if (GoodsLevel < GoodsMaxLevel)
                {
                    Debug.Log("Prop index 9 : KillEnemyGetsDia += 20f");
                    playerstats.KillEnemyGetsDia += 20f;
                    DataTable.GetModel<LevelModeModel>().GoodsLevel[functiontype - 1] += 1;
                }
                else
                {
                    Debug.Log("Prop index 1 :  Heal 1 HP  LevelMax ");

                }
                
                break;

            case 6:
                if(GoodsLevel < GoodsMaxLevel)
                {
                    Debug.Log("Prop index 4 : DoubleDiamonds += 20f");
                    playerstats.DoubleDiamonds += 20f;
                    DataTable.GetModel<LevelModeModel>().GoodsLevel[functiontype - 1] += 1;
                }
                else
                {
                    Debug.Log("Prop index 1 :  Heal 1 HP  LevelMax ");

                }
                
                break;

            case 7:
                if (GoodsLevel < GoodsMaxLevel)
                {
                    Debug.Log("Prop index 8 : KillEnemyHeals += 20f");
                    playerstats.KillEnemyHeals += 20f;
                    DataTable.GetModel<LevelModeModel>().GoodsLevel[functiontype - 1] += 1;
                }
                else
                {
                    Debug.Log("Prop index 1 :  Heal 1 HP  LevelMax ");

                }
                
                break;

            case 8:
                if (GoodsLevel >= GoodsMaxLevel)
                {
                    Debug.Log("Prop index 1 :  Heal 1 HP  LevelMax ");

                }
                break;

            case 9:
                if (GoodsLevel >= GoodsMaxLevel)
                {
                    Debug.Log("Prop index 1 :  Heal 1 HP  LevelMax ");

                }
                break;

            case 10:
                if (GoodsLevel < GoodsMaxLevel)
                {
                    Debug.Log("Prop index 9 : useless");
                }
                else
                {
                    Debug.Log("Prop index 1 :  Heal 1 HP  LevelMax ");

                }
                break;

        }
        
         
        // The save runs after every click, including clicks at max level and ids that match no
        // case, where nothing changed.
        DataTable.SaveModel<LevelModeModel>();
    }
}
