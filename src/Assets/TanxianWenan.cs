/*
 * Holds the three map description strings and loads them from a JSON text resource.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[Serializable]
public class TanxianWenan
{
    public string conglinText;
    public string xueshanText;
    public string didiText;

    private class WenanList
    {
        public List<TanxianWenan> wenanlist = new List<TanxianWenan>();
    }

    public static TanxianWenan ReadConfigToGetWenan()
    {
        TextAsset text = Resources.Load<TextAsset>("GameData/MainMenuText/tanxianwenan");
        string _str = text.ToString();
        // JsonUtility cannot parse a top-level array, so the file's array is wrapped as the
        // wenanlist field. The first element is returned, or null if the list is empty.
        _str = "{\"wenanlist\" :" + _str + "}";
        WenanList content = JsonUtility.FromJson<WenanList>(_str);
        foreach(var item in content.wenanlist)
        {
            return item;
        }
        return null;
    }
}
