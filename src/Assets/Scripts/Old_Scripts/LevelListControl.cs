/*
 * Fills the level list. It reads a JSON array of level entries from Resources, wraps it so
 * JsonUtility can parse it, and for each entry instantiates a LevelButton under this transform
 * that shows and stores the entry's Level. Buttons are created in file order, and nothing is
 * removed first, so every LoadList call adds another full set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelListControl : MonoBehaviour
{
    public class LevelAndMapOrderList
    {
        public List<LevelAndMapOrder> levelAndMapOrders;
    }
    public void LoadList()
    {
        var jsonfile = Resources.Load<TextAsset>("GameData/MapControl/levelandmaporder").ToString();
        // The wrapper key must match the levelAndMapOrders field name, or the parsed list is
        // empty.
        jsonfile = "{\"levelAndMapOrders\" :" + jsonfile + "}";
        var LevelAndMapOrders = JsonUtility.FromJson<LevelAndMapOrderList>(jsonfile);

        foreach (var LevelAndMapOrder in LevelAndMapOrders.levelAndMapOrders)
        {
            var LevelButton = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/LevelButton"));
            LevelButton.transform.parent = transform;
            // Parenting keeps the world scale, so the local scale is set back to 1.
            LevelButton.transform.localScale = new Vector3(1f, 1f, 1f);
            LevelButton.transform.Find("Enable").transform.Find("levelnum").GetComponent<Text>().text = LevelAndMapOrder.Level.ToString();
            LevelButton.GetComponent<LevelButtonControl>().BtnLevel = LevelAndMapOrder.Level;
        }
    }
    void Start()
    {
        LoadList();
    }

    void Update()
    {
        
    }
}
