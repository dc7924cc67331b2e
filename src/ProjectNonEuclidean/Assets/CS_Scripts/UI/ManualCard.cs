/*
 * Holds one bestiary card's sprite, name and description and shows them on its Image, NameText and
 * InfoText children. SetContext copies the data in, loading the sprite from its Resources path.
 * Start and UpdateUnlocking write the data to the children only when IsUnlocking is true, so a
 * locked card keeps whatever its children already show.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManualCard : MonoBehaviour
{
    public Sprite sprite;
    public string manualName;
    public string infoText;
    public int type;
    public int id;                 //The id of CardPolicy
    public bool IsUnlocking;

    public void SetContext(ManualCardSerializable cardSerializable)   //Set card info and init 
    {
        sprite = Resources.Load(cardSerializable.spritePath, typeof(Sprite)) as Sprite;
        manualName = cardSerializable.manualName;
        infoText = cardSerializable.infoText;
        type = cardSerializable.type;
        id = cardSerializable.id;
    }

    void Start()                        //Init the card style
    {
        if (IsUnlocking)
        {
            transform.Find("Image").GetComponent<Image>().sprite = sprite;
            transform.Find("NameText").GetComponent<Text>().text = manualName;
            transform.Find("InfoText").GetComponent<Text>().text = infoText;
        }
    }

    public void UpdateUnlocking()
    {
        if (IsUnlocking)
        {
            transform.Find("Image").GetComponent<Image>().sprite = sprite;
            transform.Find("NameText").GetComponent<Text>().text = manualName;
            transform.Find("InfoText").GetComponent<Text>().text = infoText;
        }
    }
}
