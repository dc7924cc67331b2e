/*
 * Builds the upgrade shop list. It loads a JSON array of goods from Resources and wraps it so
 * JsonUtility can parse it. It then pads the saved LevelModeModel.GoodsLevel list with zeros up to
 * the goods count, and instantiates one GoodsButton per entry under this transform. Each button
 * gets the entry's cost, id, saved level, max level and icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GoodsListControl : MonoBehaviour
{
    /// <summary>
    /// JsonUtility cannot parse a top-level array. This holder's field name must match the
    /// goodsList key that the wrapper string adds.
    /// </summary>
    public class GoodsList
    {
        public List<Goods> goodsList;
    }
    public void ReadJsonSetGoods()
    {
        var jsonfile = Resources.Load<TextAsset>("GameData/GoodsControl/goodsidandname").ToString();
        jsonfile = "{\"goodsList\" :" + jsonfile + "}";
        
        var Goods = JsonUtility.FromJson<GoodsList>(jsonfile);
        // Example: 7 goods and 5 saved levels give diff 2, so two zeros are appended. A saved list
        // that is already longer is left as is and never trimmed.
        if (DataTable.GetModel<LevelModeModel>().GoodsLevel.Count <= Goods.goodsList.Count)
        {
            for (int diff = Goods.goodsList.Count - DataTable.GetModel<LevelModeModel>().GoodsLevel.Count; diff > 0; diff--)
            {
                DataTable.GetModel<LevelModeModel>().GoodsLevel.Add(0);
            }
            Debug.Log("LevelModeModel Goods List not equal with json files");
        }
        Goods goodtemp = new Goods();
        for (int i = 0; i < Goods.goodsList.Count; i++)
        {
            goodtemp = Goods.goodsList[i];
            var goods = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/GoodsButton"));
            // Setting parent keeps the world transform, so the local scale is reset to 1 right
            // after.
            goods.transform.parent = transform;
            goods.transform.localScale = new Vector3(1f, 1f, 1f);
            goods.transform.Find("cost").GetComponent<Text>().text = goodtemp.GoodsCost.ToString();
            goods.GetComponent<GoodsButtonControl>().BtnFuncID = goodtemp.GoodsId;
            // This reads by position i in the JSON, while GoodsButtonControl reads by GoodsId
            // minus one. The two agree only when ids run 1, 2, 3 in file order.
            goods.GetComponent<GoodsButtonControl>().GoodsLevel = DataTable.GetModel<LevelModeModel>().GoodsLevel[i];
            goods.GetComponent<GoodsButtonControl>().GoodsMaxLevel = goodtemp.MaxLevel;
            goods.transform.Find("cost").GetComponent<Text>().text = goodtemp.GoodsCost.ToString();
            // The sprite name comes from the JSON entry and is looked up under
            // Sprites/PropSprites.
            goods.transform.Find("icon").GetComponent<Image>().sprite = Instantiate(Resources.Load<Sprite>("Sprites/PropSprites/" + goodtemp.GoodsSprite));
            goods.transform.Find("icon").GetComponent<Image>().SetNativeSize();
        }
        
    }
    void Start()
    {
        ReadJsonSetGoods();
    }

    void Update()
    {
        
    }
}
