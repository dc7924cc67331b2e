/*
 * On Awake, raises this object on tall screens and sets the Player's y to the main camera's
 * orthographic size.
 */
using UnityEngine;
using UnityEngine.U2D;

public class Startpoint : MonoBehaviour
{
    const float TileNum = 10;

    void SetPlayerPosition()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        player.transform.position = new Vector3(player.transform.position.x, GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().orthographicSize, player.transform.position.z);
    }

    void SetItselfPosition()
    {
        int height = Screen.height;
        int width = Screen.width;
        float hwRatio = (float)Screen.height / (float)Screen.width;

        // Applies only at a height/width ratio of 16:9 or more; for example, 1080×2340 gives
        // 2.167, so y = 5 × 2.167 ≈ 10.83. Wider ratios keep the position set in the scene.
        if (hwRatio >= ((float)16 / (float)9))
        {
            float y = 5f * hwRatio;

            transform.position = new Vector3(transform.position.x, y, transform.position.z);
        }
    }

    private void Awake()
    {
        SetItselfPosition();
        SetPlayerPosition();
    }

    void Start()
    {

    }

    void Update()
    {

    }



}
