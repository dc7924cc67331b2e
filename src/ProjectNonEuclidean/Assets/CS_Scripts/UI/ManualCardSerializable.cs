using System.Collections.Generic;

[System.Serializable]
public class ManualCardSerializable      //enemymanuals.json 的一张图鉴卡
{
    public string spritePath;            //Resources 下的图片路径
    public string manualName;
    public string infoText;
    public int type;
    public int id;
}

[System.Serializable]
public class ManualCardSerializableList  //读取时外包一层 {"manualCards": [...]}
{
    public List<ManualCardSerializable> manualCards;
}
