/*
 * Wraps the Resources JSON array as an upConfigList object, since JsonUtility cannot parse a
 * top-level array.
 */
using UnityEngine;

public class ReadUpConfig : MonoBehaviour
{
    public static UpConfigList ReadConfig()
    {
        string k = Resources.Load<TextAsset>("GameData/UpgradeConfig/" + "upgradeconfig").ToString();
        k = "{\"upConfigList\" :" + k + "}";
        return JsonUtility.FromJson<UpConfigList>(k);
    }
}
