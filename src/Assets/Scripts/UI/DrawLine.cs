/*
 * Each frame, redraws a two-point line from a fixed anchor to 0.5 units above the player. The
 * anchor depends on the active scene: a fixed point in LandScene, or x 0 at twice the camera's
 * orthographic size in Level1-1. In any other scene the line is left as it was. Width is applied
 * every frame, so changes to `width` show up right away.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DrawLine : MonoBehaviour
{
    private LineRenderer line;
    public float width = 0.1f;

    void Startlevel()
    {
        line.positionCount = 2;
        line.startWidth = width;
        line.endWidth = width;
        line.SetPosition(0, new Vector3(1.01f, -1.96f,0));
        line.SetPosition(1, GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>().position + new Vector3(0,0.5f,0));
    }
    void Gamelevel()
    {

        line.positionCount = 2;
        line.startWidth = width;
        line.endWidth = width;
        // orthographicSize is half the view height, so doubling it gives the full height; size 5
        // gives y 10.
        line.SetPosition(0, new Vector3(0, GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().orthographicSize*2, 1));
        line.SetPosition(1, GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>().position + new Vector3(0, 0.5f, 0));
    }

    // Start is called before the first frame update
    void Start()
    {
        line = gameObject.GetComponent<LineRenderer>();
        // The material comes from Resources; the LineRenderer must be on the same object.
        line.material = Resources.Load("Materials/LineMaterial") as Material;
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "Level1-1")
        {
            Gamelevel();
        }
        else if (SceneManager.GetActiveScene().name == "LandScene")
        {
            Startlevel();
        }

    }
}
