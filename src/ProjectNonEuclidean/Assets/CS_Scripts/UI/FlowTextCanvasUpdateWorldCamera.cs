/*
 * Keeps the Canvas's world camera set to Camera.main, looking it up again on any frame where the
 * cached camera is missing or destroyed.
 */
using UnityEngine;

public class FlowTextCanvasUpdateWorldCamera : MonoBehaviour
{
    public  Camera _camera;
    void Start()
    {
        _camera = Camera.main;
        transform.GetComponent<Canvas>().worldCamera = _camera;
    }

    // Update is called once per frame
    void Update()
    {
        if (!_camera)
        {
            _camera = Camera.main;
            transform.GetComponent<Canvas>().worldCamera = _camera;
        }
    }
}
