/// <summary>
/// propidandname.json 的一项道具
/// </summary>
[System.Serializable]
public class Prop
{
    public int PropId;
    public string PropName;
    public int PropCost;
    public int PropProb;     //出现权重
    public string PropSprite; //Sprites/PropSprites/下的图片名
}
