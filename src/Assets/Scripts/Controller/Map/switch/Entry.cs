/*
 * Trigger that moves the player from the landing scene into the level. On contact it shows the
 * input scroll bar, starts the mask's fade to black, loads Level1-1 additively with activation
 * held back, and unloads LandScene. Start moves the trigger down on screens at least as tall as
 * 16:9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Entry : MonoBehaviour
{
    //异步加载场景
    IEnumerator AsyncLoad(MaskController mc)
    {
        
        AsyncOperation async = SceneManager.LoadSceneAsync("Level1-1", LoadSceneMode.Additive);
        // Holding activation back lets the scene load in the background while the fade plays.
        async.allowSceneActivation = false;
        // While activation is held back, load progress stops at 0.9, so this waits for that and
        // for the mask fade to finish.
        while (async.progress <= 0.89 || mc.inGradient)
        {
            yield return null;
        }

        async.allowSceneActivation = true;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.gameObject.tag == "Player")
        {
            // Alpha 1 shows the scroll bar, and blocksRaycasts lets it take input.
            GameObject.FindGameObjectWithTag("InputScrollBar").GetComponent<CanvasGroup>().alpha = 1f;
            GameObject.FindGameObjectWithTag("InputScrollBar").GetComponent<CanvasGroup>().blocksRaycasts = true;
            
            MaskController mc = GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").Find("Mask").GetComponent<MaskController>();

            mc.BlackGradient(1);
            StartCoroutine(AsyncLoad(mc));
            SceneManager.UnloadSceneAsync("LandScene");
            Debug.Log(SceneManager.GetActiveScene().name + SceneManager.GetActiveScene().buildIndex);
        }
    }

    void SetItselfPosition()
    {
        float screenheight = Screen.height;
        float screenwidth = Screen.width;
        // Height-to-width ratio; for example, 2340x1080 gives about 2.1667, and y becomes -(5 *
        // 2.1667 + 1.5), about -12.33.
        float tempheight = Screen.height * 1.0f / Screen.width;
      
        if (tempheight >= 16f / 9f)
        {

            float xigema = 5 * tempheight + 1.5f;
            transform.position = new Vector3(transform.position.x, -xigema, transform.position.z);
        }
    }
    void Start()
    {
        SetItselfPosition();
    }
}
