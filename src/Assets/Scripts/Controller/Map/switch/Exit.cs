/*
 * Trigger that sends the player back to the landing scene, but only when Playercontrol.uping is
 * true at contact. It fades the mask to black and loads LandScene in single mode, which replaces
 * the loaded scenes, holding activation until loading reaches 0.9 and the fade ends. Start moves
 * the trigger up on tall screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Exit : MonoBehaviour
{
    AsyncOperation async;
    //异步加载场景
    IEnumerator AsyncLoad()
    {
        MaskController mc = GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").Find("Mask").GetComponent<MaskController>();

        mc.BlackGradient(1f);
        async = SceneManager.LoadSceneAsync("LandScene");
        async.allowSceneActivation = false;
        
        // Scene activation waits until loading has stopped at 0.9 and the fade is no longer
        // running.
        while (async.progress <= 0.89 || mc.inGradient)
        {
            yield return null;
        }
        async.allowSceneActivation = true;
        

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contact while the player is not going up starts nothing.
        if (collision.gameObject.tag == "Player" && collision.gameObject.GetComponent<Playercontrol>().uping == true)
        {
            //主要触发地方
            StartCoroutine(AsyncLoad());
        }
    }
    void SetItselfPosition()
    {
        float screenheight = Screen.height;
        float screenwidth = Screen.width;
        float tempheight = Screen.height * 1.0f / Screen.width;
      
        // For example, a ratio of exactly 2 gives y = 5 * 2 + 2 = 12.
        if (tempheight >=16f/9f)
        {

            float xigema = 5 * tempheight + 2f;
            transform.position = new Vector3(transform.position.x, xigema, transform.position.z);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        SetItselfPosition();
    }
   
}
