/*
 * On Start, sets the Player-tagged object's Playercontrol.Status to 0 and stores a fixed JSON
 * path; Scenestart creates the StatsUI prefab only when no StatsUI-tagged object exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class SceneControl : MonoBehaviour
{
    GameObject statsui;
    string JsonPath;
    void Init()
    {
        // Needs a Player-tagged object carrying Playercontrol in the scene at Start.
        GameObject.FindGameObjectWithTag("Player").GetComponent<Playercontrol>().Status = 0;
    }
    
    public void Scenestart()
    {
        //实例化UI预制体
        if ((statsui = GameObject.FindGameObjectWithTag("StatsUI")) == null)
        {
            statsui = Instantiate(Resources.Load("Prefabs/StatsUI", typeof(GameObject))) as GameObject;
            statsui.transform.position = Vector3.zero;
        }
    }


    
    
    
    void Awake()
    {
    }

    void Start()
    {
        Init();
        JsonPath = "/GameData/TempMapData.json";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
