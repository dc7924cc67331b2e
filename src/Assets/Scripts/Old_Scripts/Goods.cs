/// <summary>
/// goodsidandname.json 的一项商品
/// </summary>
[System.Serializable]
public class Goods
{
    public int GoodsId;
    public int GoodsCost;
    public int MaxLevel;
    public string GoodsSprite; //Sprites/PropSprites/下的图片名
}
