/*
 * Keeps disabled GameObjects in a list for reuse. MyDisable deactivates an object and stores it.
 * MyInstantiate returns a stored object named as the prefab plus "(Clone)", reactivated and
 * removed from the list, or instantiates a new one at the origin. GetInstance creates a host
 * object named "GameObjectPool" the first time it runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : MonoBehaviour
{
    static GameObjectPool instance;

    List<GameObject> pools = new List<GameObject>();

    GameObjectPool()
    {

    }

    public static GameObjectPool GetInstance()
    {
        if(instance == null)
        {
            instance = new GameObject("GameObjectPool").AddComponent<GameObjectPool>();
        }
        return instance;
    }

    public GameObject MyInstantiate(GameObject prefab)
    {
        // Matching is by name only; a reused object keeps its last position and rotation, while a
        // new one is placed at Vector3.zero.
        if(!pools.Exists(p => p.name == prefab.name + "(Clone)"))
        {
            return Instantiate(prefab, Vector3.zero, Quaternion.identity);
        }
        else
        {
            GameObject result = pools.Find(p => p.name == prefab.name + "(Clone)");
            result.SetActive(true);

            pools.Remove(result);

            return result;
        }
    }

    public void MyDisable(GameObject go)
    {
        go.SetActive(false);

        // There is no duplicate check; disabling the same object twice stores it twice.
        pools.Add(go);
    }
}
