/*
 * On screens taller than 16:9, sets the orthographic size to 5 times height/width, which keeps the
 * visible width at 2 * 5 * ratio / ratio = 10 units.
 */
using UnityEngine;

public class CameraSizeControl : MonoBehaviour
{
    const float devHeight = 19.2f;
    const float devWidth = 10.8f;
    const float TileNum = 10f;

    // Start is called before the first frame update
    void Start()
    {
        float screenheight = Screen.height;
        float screenwidth = Screen.width;
        float ratio = Screen.height * 1f / Screen.width;
        if(ratio > 1.7777778f)
        {
            float newOrthographSize = 5 * ratio;
            GetComponent<Camera>().orthographicSize = newOrthographSize;
        }

    }
}
