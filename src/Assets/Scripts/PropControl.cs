/*
 * Fills the prop shop. Awake collects the active objects tagged PropButton, and Update rolls the
 * shop in LandScene until PropsIsSet is true. Each roll reads a JSON array of props from Resources
 * and draws one prop per button by weight, without repeats. It then writes each pick's id, cost
 * and sprite onto its button and shows that button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropControl : MonoBehaviour
{
    public string PropControlJsonPath;
    public bool PropsIsSet;
    public class PropList
    {
        public List<Prop> propList;
    }
    public GameObject[] propbuttons;
    public void ReadJsonSetButton()
    {
        int num = propbuttons.Length;//获取道具按钮个数

        string jsonContentString = Resources.Load<TextAsset>(PropControlJsonPath + "/propidandname").ToString();
        // JsonUtility cannot parse a top-level array, so the array is wrapped as the propList
        // field of PropList.
        jsonContentString = "{\"propList\" :" + jsonContentString + "}";
        PropList Proplist = JsonUtility.FromJson<PropList>(jsonContentString);//化字符串到CLASS
        List<Prop> reslist = new List<Prop>();

        int totalProb = 0;
        foreach (Prop temp in Proplist.propList)
        {
            totalProb += temp.PropProb;
        }

        for (int i = 0; i < num; i++)
        {
            int removeId = -1;
            // Picks by cumulative weight. With weights 5, 3 and 2 the total is 10, and a roll of 6
            // passes 5 but not 8, so the second prop wins.
            int ranNum = Random.Range(0, totalProb);
            int curProb = 0;
            foreach (Prop temp in Proplist.propList)
            {
                curProb += temp.PropProb;
                if (ranNum < curProb)
                {
                    reslist.Add(temp);
                    totalProb -= temp.PropProb;
                    removeId = temp.PropId;
                    break;
                }
            }

            // Removing every entry with the drawn id, and its weight from the total, stops that
            // prop being drawn again.
            for (int j = Proplist.propList.Count - 1; j >= 0; j--)
            {
                if (Proplist.propList[j].PropId == removeId)
                {
                    Proplist.propList.Remove(Proplist.propList[j]);
                }
            }
        }
        int buttonId = 0;
        // If the props run out before the buttons do, the roll matches nothing and fewer buttons
        // are filled; the rest keep their previous state.
        foreach (Prop temp in reslist)
        {
            propbuttons[buttonId].gameObject.SetActive(true);
            propbuttons[buttonId].GetComponent<PropButtonControl>().Functiontype = temp.PropId;

            propbuttons[buttonId].transform.Find("Text").GetComponent<Text>().text = temp.PropName;
            propbuttons[buttonId].GetComponent<PropButtonControl>().PropCost = temp.PropCost;
            propbuttons[buttonId].transform.Find("icon").GetComponent<Image>().sprite = Instantiate(
                Resources.Load<Sprite>("Sprites/PropSprites/" + temp.PropSprite));
            propbuttons[buttonId].transform.Find("icon").GetComponent<Image>().SetNativeSize();
            propbuttons[buttonId].transform.Find("Text").GetComponent<Text>().text = temp.PropCost.ToString();
            buttonId++;
        }
        PropsIsSet = true;
    }
    public void Init()
    {
        PropsIsSet = false;
        propbuttons = GameObject.FindGameObjectsWithTag("PropButton");
        PropControlJsonPath = "GameData/PropControl";
    }
    void Awake()
    {
        Init();
    }
    void Start()
    {
            
    }
    void Update()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "LandScene")
        {
            if (PropsIsSet == false)
                ReadJsonSetButton();
        }
    }
}
