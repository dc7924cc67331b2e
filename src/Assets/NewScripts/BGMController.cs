/*
 * Plays looping background music chosen by the active scene and, outside the named scenes, by the
 * player's uping state. Start publishes the instance, starts MainBGM and keeps the object across
 * scene loads. Update checks the scene every frame and assigns and plays a clip only when it
 * differs from the current one, so a track is not restarted each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGMController : MonoBehaviour
{
    public AudioClip MainBGM;
    public AudioClip DownBGM;
    public AudioClip UpBGM;
    public AudioClip StartSceneBGM;

    private AudioSource AudioSource;
    private static BGMController instance;
    private Playercontrol playercontrol;
    private PlayerStats playerStats;
    private GameObject player;
    public static BGMController Instance
    {
        get
        {
            return instance;
        }
    }
    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            playercontrol = player.GetComponent<Playercontrol>();
            playerStats = player.GetComponent<PlayerStats>();
        }


        instance = this;
        //游戏开始播放
        AudioSource = GetComponent<AudioSource>();
        AudioSource.clip = MainBGM;
        AudioSource.loop = true;
        AudioSource.Play();
        // The object survives scene loads, which is why Update finds the player again when its
        // reference is lost.
        DontDestroyOnLoad(gameObject);
    }
    public void Mute(bool ismute)
    {
        AudioSource.mute = ismute;
    }

    private void Update()
    {
        // In LandScene, the player references are fetched again whenever they are missing, since a
        // newly loaded scene brings a new player object.
        if (SceneManager.GetActiveScene().name == "LandScene")
        {
            if (player)
            {

                if (!playercontrol || !playerStats)
                {
                    playercontrol = GameObject.FindGameObjectWithTag("Player").GetComponent<Playercontrol>();
                    playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
                }

                if (playerStats.isDeath)//角色死掉停止播放
                {
                    // Stop leaves MainBGM assigned, so the clip check below does not restart the
                    // music after death.
                    AudioSource.Stop();
                }
            }
            else
            {
                player = GameObject.FindGameObjectWithTag("Player");
                playercontrol = GameObject.FindGameObjectWithTag("Player").GetComponent<Playercontrol>();
                playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
            }
            if (AudioSource.clip != MainBGM)
            {
                AudioSource.clip = MainBGM;
                AudioSource.loop = true;
                AudioSource.Play();
            }
        }
        else if (SceneManager.GetActiveScene().name == "StartScene" || SceneManager.GetActiveScene().name == "EntranceScene")
        {
            if (AudioSource.clip != StartSceneBGM)
            {
                AudioSource.clip = StartSceneBGM;
                AudioSource.loop = true;
                AudioSource.Play();
            }
        }
        else if (SceneManager.GetActiveScene().name == "LoadingScene")
        {
        }

        else if (playercontrol.uping)
        {
            if (AudioSource.clip != UpBGM)
            {
                AudioSource.clip = UpBGM;
                AudioSource.loop = true;
                AudioSource.Play();
            }

        }
        else if (!playercontrol.uping)
        {
            if (AudioSource.clip != DownBGM)
            {

                AudioSource.clip = DownBGM;
                AudioSource.loop = true;
                AudioSource.Play();
            }
        }
    }
}
