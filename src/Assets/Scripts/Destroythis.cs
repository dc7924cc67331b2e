/*
 * Destroys its own GameObject whenever DestroyYON is called.
 */
using UnityEngine;

public class Destroythis : MonoBehaviour
{
    public void DestroyYON()
    {
        Destroy(gameObject);
    }
}
