/*
 * Turns a shop button into a one-use prop purchase. Start finds the player's PlayerStats and
 * Playercontrol, and Init wires the click. A click goes through only if DiamondNum covers
 * PropCost. PropFunction then hides the button, deducts the cost and applies the effect chosen by
 * Functiontype, after which all models are saved. Functiontype and PropCost are written by
 * PropControl when it rolls the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropButtonControl : MonoBehaviour
{
    public int Functiontype;
    private PlayerStats playerstats;
    private Playercontrol playercontrol;
    public int PropCost;
    public void Init()
    {
        Button btn = GetComponent<Button>();
        // Clearing first keeps a second Init from stacking listeners. The lambda reads PropCost
        // and Functiontype when clicked, so later rerolls need no rewiring.
        btn.onClick.RemoveAllListeners();
        Debug.Log(btn.name + PropCost);
        btn.onClick.AddListener(
            () =>
            {
                if(playerstats.DiamondNum>= PropCost){
                    PropFunction(Functiontype);
                    Debug.Log("Cost" + PropCost);
                    playerstats.SetDiamond(0);
                    DataTable.SaveAllModel();
                }
                
            }
            );
    }
    void Awake()
    {

    }
    void Start()
    {
        playerstats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        playercontrol = GameObject.FindGameObjectWithTag("Player").GetComponent<Playercontrol>();
        Init();
    }
    public void PropFunction(int functiontype)
    {
        Debug.Log("PropBtn " + functiontype);
        AudioController.Instance.PlaySound("按键");
        // The button is hidden before the effect runs, so a reroll in case 5 can show it again if
        // it is picked.
        gameObject.SetActive(false);
        playerstats.DiamondNum -= PropCost;
        // An id outside 0 to 10 still hides the button and takes the cost, with no effect.
        switch (functiontype)
        {
            case 0:
                break;
            case 1:
                Debug.Log("Prop index 1 :  Heal 1 HP");
                playerstats.Heal(1);
                break;
            case 2:
                Debug.Log("Prop index 2 :  Heal 2 HP");
                playerstats.Heal(2);
                break;
            case 3:
                Debug.Log("Prop index 3 : HSpeedGap += 1f");
                playercontrol.HSpeedGap += 1f;
                break;
            case 4:
                Debug.Log("Prop index 4 : DoubleDiamonds += 20f");
                playerstats.DoubleDiamonds += 20f;
                break;
            case 5:
                Debug.Log("Prop index 5 : Reload");
                GameObject.FindGameObjectWithTag("Props").GetComponent<PropControl>().ReadJsonSetButton();
                break;
            case 6:
                Debug.Log("Prop index 6 : CanuseDepth += 5f");
                playerstats.CanuseDepth += 5f;
                // Depth props also raise DepthRecord to the new CanuseDepth, so 30 becomes 35 for
                // both.
                playerstats.DepthRecord = playerstats.CanuseDepth;
                break;
            case 7:
                Debug.Log("Prop index 7 : CanuseDepth += 10f");
                playerstats.CanuseDepth += 10f;
                playerstats.DepthRecord = playerstats.CanuseDepth;
                break;
            case 8:
                Debug.Log("Prop index 8 : KillEnemyHeals += 20f");
                playerstats.KillEnemyHeals += 20f;
                break;
            case 9:
                Debug.Log("Prop index 9 : KillEnemyGetsDia += 20f");
                playerstats.KillEnemyGetsDia += 20f;
                break;
            case 10:
                Debug.Log("Prop index 9 : useless");
                break;



        }
    }
}
