/*
 * Wires up the endless-mode panel. On Start it caches the player, the Props child, its AudioSource
 * and the Return button, and takes its grandparent as the mode chooser. Pressing Return shows both
 * mode buttons under that chooser again, hides this panel and sets the player's PlayerGamingStatus
 * back to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class EndlessModelItemsControl : MonoBehaviour
{
    public GameObject Props;
    public GameObject player;
    public Button Returnbtn;
    private  AudioSource Audio;
    public GameObject ModelChoose_gameobject;
    public void Init()
    {
        // Two parents up is taken as the mode chooser, and ReturnToStart looks for the
        // EndlessModel and LevelModel children under it, so the hierarchy depth has to stay as it
        // is.
        ModelChoose_gameobject = transform.parent.transform.parent.gameObject;
        player = GameObject.FindGameObjectWithTag("Player");
        Props = transform.Find("Props").gameObject;
        Audio = GetComponent<AudioSource>();
        Returnbtn = transform.Find("Return").GetComponent<Button>();
        Returnbtn.onClick.AddListener(ReturnToStart);
    }
    void ReturnToStart()
    {
        Debug.Log("Returnbtn "+Returnbtn);
        AudioController.Instance.PlaySound("按键");
        ModelChoose_gameobject.transform.Find("EndlessModel").transform.Find("endlessmodelbtn").gameObject.SetActive(true);
        ModelChoose_gameobject.transform.Find("LevelModel").transform.Find("levelmodelbtn").gameObject.SetActive(true);
        // This panel is hidden before the status is reset, so the reset below still runs in this
        // same handler.
        gameObject.SetActive(false);
        // Status 0 is the value that LevelModelItemsControl.Init reads to open its Branches menu.
        player.GetComponent<PlayerStats>().PlayerGamingStatus=0;
    }
    void Start()
    {
        Init();
    }
    void PropsShow()
    {
        // Props is shown only in the scene named LandScene. In any other scene,
        // PropControl.PropsIsSet is cleared before Props is hidden.
        if(SceneManager.GetActiveScene().name=="LandScene")
        {
            Props.SetActive(true);
        }
        else
        {
            Props.GetComponent<PropControl>().PropsIsSet = false;
            Props.SetActive(false);
        }
        

    }
    void Update()
    {
        bool judge1 = player.GetComponent<PlayerStats>().isDeath;
    }
}
