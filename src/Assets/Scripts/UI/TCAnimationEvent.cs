using UnityEngine;
using UnityEngine.UI;

public class TCAnimationEvent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hides the parent's Image and deactivates this object. The parent must have an Image.
    /// </summary>
    public void CloseEvent()
    {
        transform.parent.GetComponent<Image>().enabled = false;
        gameObject.SetActive(false);
    }
}
