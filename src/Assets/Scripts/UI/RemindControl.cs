/*
 * Flashes a sprite once. After waiting half of durTime, it lowers and raises the sprite's alpha
 * along a sine wave for durTime, then restores the starting color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RemindControl : MonoBehaviour
{
    private SpriteRenderer remindRender;

    public float durTime;

    private float flashalpha = 0f;

    private float timer;

    private void Init()
    {
        remindRender = GetComponent<SpriteRenderer>();
        timer = 0;
    }

    IEnumerator flash()
    {

        yield return new WaitForSeconds(durTime/2);
        Color curcolor = remindRender.color;
        float splashTimes = 20f;
        // Gives 20 sine cycles over durTime; for example, durTime 2 gives 10 cycles per second.
        float SplashSpeed = splashTimes/durTime;
        timer = 0;
        
        while (timer<durTime)
        {
           
            flashalpha += SplashSpeed * Time.deltaTime;
            // Adds -sin to alpha, so alpha moves up to 1 below and above the captured value.
            remindRender.color = curcolor + new Color(0f,0f,0f, - Mathf.Sin(flashalpha * 3.1415926f * 2 ));
            
            yield return 0;
            timer += Time.deltaTime;
        }
        // Restores the color captured after the initial wait.
        remindRender.color = curcolor;
        yield return 0;
        
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
        StartCoroutine(flash());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
