/*
 * Level-select button. On Start it finds the player and binds a click that writes BtnLevel into
 * PlayerStats.PlayerToSetLevel, sets PlayerGamingStatus to 1 and hides the button's parent object.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelButtonControl : MonoBehaviour
{
    public int BtnLevel;
    public GameObject Player;
    public void Init()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        UnityEngine.UI.Button btn = gameObject.GetComponent<Button>();
        // BtnLevel is read at click time, so the value LevelListControl assigns after
        // instantiation is the one used.
        btn.onClick.AddListener(delegate ()
            {
                Debug.Log(BtnLevel);
                Debug.Log("LBC btn " + btn);
                AudioController.Instance.PlaySound("按键");
                Player.GetComponent<PlayerStats>().PlayerToSetLevel = BtnLevel;
                Player.GetComponent<PlayerStats>().PlayerGamingStatus = 1;
                // Only the direct parent is deactivated, which is the list that LevelListControl
                // fills.
                transform.parent.gameObject.SetActive(false);
            }
        );
    }
    void Start()
    {
        Init();
    }

    void Update()
    {
        
    }
}
