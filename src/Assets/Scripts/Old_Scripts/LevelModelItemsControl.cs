/*
 * Drives the level-mode panel through three children, Branches, ChooseLevel and Upgrade. Init
 * hides ChooseLevel and Upgrade, then picks the first view from the player's PlayerGamingStatus: 0
 * shows Branches, and 1 goes straight to level selection. Any other value leaves Branches as the
 * scene had it. The Branches buttons open the other two views, and each view's Return button
 * brings Branches back. The Branches Return button shows the chooser's mode buttons again and
 * resets the status to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelModelItemsControl : MonoBehaviour
{
    public GameObject Branches;
    public GameObject player;
    public Button ChooseLevelbtn;
    public Button Upgradebtn;
    public Button BranchReturnbtn;
    public GameObject ChooseLevel;
    public GameObject Upgrade;
    public GameObject ModelChoose_gameobject;
    private AudioSource Audio;
    public void Init()
    {
        Audio = GetComponent<AudioSource>();
        // The grandparent is taken as the mode chooser that holds EndlessModel and LevelModel.
        ModelChoose_gameobject = transform.parent.transform.parent.gameObject;
        ChooseLevel = transform.Find("ChooseLevel").gameObject;
        ChooseLevel.SetActive(false);
        Upgrade = transform.Find("Upgrade").gameObject;
        Upgrade.SetActive(false);
        Branches = transform.Find("Branches").gameObject;
        player = GameObject.FindGameObjectWithTag("Player"); 
        // Status 1 is what LevelButtonControl writes when a level is chosen. With it, Init opens
        // ChooseLevel instead of Branches.
        if (player.GetComponent<PlayerStats>().PlayerGamingStatus == 0)
        {
            Branches.SetActive(true);
        }
        else if (player.GetComponent<PlayerStats>().PlayerGamingStatus == 1)
        {
            ToChooseLevel();
        }

        ChooseLevelbtn = Branches.transform.Find("ChooseLevelbtn").GetComponent<Button>();
        Upgradebtn = Branches.transform.Find("Upgradebtn").GetComponent<Button>();
        ChooseLevelbtn.onClick.AddListener(delegate ()
            {
                ToChooseLevel(); 
            }
        );
        Upgradebtn.onClick.AddListener(delegate ()
        {
            ToUpgrade();
        }
        );
        BranchReturnbtn = Branches.transform.Find("Return").GetComponent<Button>();
        BranchReturnbtn.onClick.AddListener(delegate ()
        {
            Debug.Log("BranchReturnbtn");
            AudioController.Instance.PlaySound("按键");
            ModelChoose_gameobject.transform.Find("EndlessModel").transform.Find("endlessmodelbtn").gameObject.SetActive(true);
            ModelChoose_gameobject.transform.Find("LevelModel").transform.Find("levelmodelbtn").gameObject.SetActive(true);
            Branches.SetActive(false);
            // This resets the status to the value Init treats as showing Branches.
            player.GetComponent<PlayerStats>().PlayerGamingStatus = 0;
        }
        );
    }
    void ToChooseLevel()
    {
        Debug.Log("ChooseLevelbtn " + ChooseLevelbtn);
        AudioController.Instance.PlaySound("按键");
        Branches.SetActive(false);
        ChooseLevel.SetActive(true);
        Button ChooseLevelReturn = ChooseLevel.transform.Find("Return").GetComponent<Button>();
        // This method runs on every visit, so old listeners are cleared first. Otherwise each
        // visit would stack another handler, and one click would run them all.
        ChooseLevelReturn.onClick.RemoveAllListeners();
        ChooseLevelReturn.onClick.AddListener(delegate ()
            {
                AudioController.Instance.PlaySound("按键");
                Debug.Log("ChooseLevelReturn");
                ChooseLevel.SetActive(false);
                Branches.SetActive(true);
                // Leaving level selection sets status 3. A later Init with 3 neither shows
                // Branches nor opens ChooseLevel.
                player.GetComponent<PlayerStats>().PlayerGamingStatus = 3;
            }
        );
        
        ChooseLevel.transform.Find("LevelList").gameObject.SetActive(true);
    }
    void ToUpgrade()
    {
        AudioController.Instance.PlaySound("按键");
        Branches.SetActive(false);
        Upgrade.SetActive(true);
        Button UpgradeReturn = Upgrade.transform.Find("Return").GetComponent<Button>();
        // The listeners are cleared the same way as in ToChooseLevel. This Return leaves
        // PlayerGamingStatus unchanged.
        UpgradeReturn.onClick.RemoveAllListeners();
        UpgradeReturn.onClick.AddListener(delegate ()
        {
            AudioController.Instance.PlaySound("按键");
            Debug.Log("UpgradeReturn");
            Upgrade.SetActive(false);
            Branches.SetActive(true);
            
        }
        );

        Upgrade.transform.Find("GoodsList").gameObject.SetActive(true);
    }
    void Start()
    {
        Init();
    }

    void Update()
    {
        
    }
}
