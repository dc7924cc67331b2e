/*
 * Handles the mode-select screen and the camera and stats UI around it. Start runs Init, which
 * finds the needed objects and wires the endless button, then InitItems, which shows or hides the
 * endless-mode items according to UIControl's GameModel. The button puts endless mode on the
 * player and on UIControl, and Update reacts each frame to the player's PlayerGamingStatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModelChoose : MonoBehaviour
{
    public GameObject EndlessModel;
    public Button EndlessModelbtn;
    public GameObject player;
    public GameObject EndlessModelItems;
    public GameObject MainCamera;
    public GameObject Stats_ui;
    public int GameModel;

    /// <summary>
    /// Must run before InitItems and before the first Update, because both use the references found
    /// here.
    /// </summary>
    public void Init()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        EndlessModel = transform.Find("EndlessModel").gameObject;
        EndlessModelbtn = EndlessModel.transform.Find("endlessmodelbtn").GetComponent<Button>();
        EndlessModelItems = EndlessModel.transform.Find("EndlessModelItems").gameObject;
        Stats_ui = GameObject.FindGameObjectWithTag("StatsUI");
        MainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        EndlessModelbtn.onClick.AddListener(() => { SwitchToEndlessModel(); });   //Register the event of listener
    }

    public void InitItems()    //Init the items (What to do after the game ready for launch)
    {
        GameModel = GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").GetComponent<UIControl>().GameModel;
  
        // GameModel 0 shows the endless-mode items, 1 leaves them as they are, and any other value
        // hides them.
        switch (GameModel)
        {
            case 0:
                WakeUpEndlessModelItems();
                break;
            case 1:
                break;
            default:
                ShutdownItems();
                break;
        }
    }

    private void WakeUpEndlessModelItems()
    { 
        EndlessModelItems.SetActive(true);
    }

    private void ShutdownItems()
    {
        EndlessModelItems.SetActive(false);
    }

    void Start()
    {
        Init();
        InitItems();
    }

    void SwitchToEndlessModel()  //Functions to call after clicking the Endless game mode button
    {
        Debug.Log("EndlessModelbtn");
        AudioController.Instance.PlaySound("按键");
        EndlessModelbtn.gameObject.SetActive(false);    //Shutdown the button 

        // Setting status 1 here is what makes Update show the stats UI and lower the camera from
        // the next frame on.
        player.GetComponent<PlayerStats>().PlayerGamingStatus = 1;      // Switch to setting prefab status
        WakeUpEndlessModelItems();                                      // Wake up INF mode related items

        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().PlayerToSetLevel = 0;
        GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").GetComponent<UIControl>().GameModel = 0;
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>().InfiModeInit();
        GameModel = 0;
    }

     void Update()
    {
        int flag = player.GetComponent<PlayerStats>().PlayerGamingStatus;

        // Status 0 hides the stats UI and raises the camera toward y = 4. In each branch the
        // camera's y closes 3 × frame time of the remaining gap, and x is forced to 0: at 60 fps,
        // going from y = 0 toward 4, the first step is 0.2.
        if (flag == 0)  //init UI
        {   
            Stats_ui.transform.Find("UIControl").gameObject.SetActive(false);
   
            //调整相机
            MainCamera.transform.position = new Vector3(0, Mathf.Lerp(MainCamera.transform.position.y, 4, Time.deltaTime * 3),MainCamera.transform.position.z);
            return;
        }
        if (flag == 1)    //init UI
        {
            EndlessModelbtn.gameObject.SetActive(false);
      
            //显示UI界面
            Stats_ui.transform.Find("UIControl").gameObject.SetActive(true);
          
            //调整相机
            MainCamera.transform.position = new Vector3(0, Mathf.Lerp(MainCamera.transform.position.y, 0, Time.deltaTime * 3), MainCamera.transform.position.z);

            GameObject.FindGameObjectWithTag("InputScrollBar").GetComponent<CanvasGroup>().alpha = 1;

            return;
        }
        // Status 3 hides the stats UI and calls PlayerLock on every frame; any status other than
        // 0, 1 or 3 changes nothing.
        if (flag == 3)   //puase the game 
        {
            Stats_ui.transform.Find("UIControl").gameObject.SetActive(false);
            Playercontrol.PlayerLock(new Vector3(3f, 0.02f, 0));
            MainCamera.transform.position = new Vector3(0, Mathf.Lerp(MainCamera.transform.position.y, 0, Time.deltaTime * 3), MainCamera.transform.position.z);
        }
    }

  
}
