/*
 * Gem pickup that attaches itself to the player on first contact and, once collectGem is called,
 * flies to the gem icon in the stats UI, counts itself and saves progress. Start caches the player
 * and the gem UI image by tag, so collection must come after Start has run. OnTriggerEnter2D
 * parents the gem under the player, calls ChangeToUp, heals when the blood-gem flag is set and
 * sets ishooked so later touches are ignored. The coroutine then moves the gem each frame, raises
 * GemNum and MaxMapLevel, saves all models and destroys the gem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GemControl : MonoBehaviour
{
    /// <summary>
    /// Guards the trigger so the gem attaches only once; Start resets it to false.
    /// </summary>
    public bool ishooked;
    private Transform hooktransform;
    private GameObject Player;
    private Transform GemUI;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!ishooked && other.tag == "Player")
        {
            Debug.Log("get Gem");
            
            AudioController.Instance.PlaySound("拿到宝石");
          
            Player.GetComponent<PlayerStats>().ChangeToUp();
            gameObject.transform.parent = Player.transform;
            // Parenting makes the gem follow the player; this local offset puts it 1.4 units below
            // the player's origin at z -1.
            transform.localPosition = new Vector3(0,-1.4f,-1);
            
            WarnningPanel.Instance.ShowWarnning("happy", "getgem");
            if (Player.GetComponent<PlayerStats>().ifBloodGem)
            {
                Player.GetComponent<PlayerStats>().Heal(Player.GetComponent<PlayerStats>().BloodGemAdd);
            }
            // Keeps the carried gem across scene loads until collection destroys it.
            DontDestroyOnLoad(gameObject);
            ishooked = true;
        }
    }
    public void collectGem()
    {
      
        StartCoroutine(DisAppearAnimation());
        
    }
    IEnumerator DisAppearAnimation()
    {
        int frames = 60;
        int rotations = 2;
        

        Vector3 UITransform =Camera.main.transform.position+ GemUI.position ;
        while (true)
        {
            // Recomputed every frame because the camera keeps moving while the gem travels.
            UITransform =  Camera.main.transform.position + GemUI.position;
            // The flight ends as soon as the gem is less than 0.5 units below the target in y, or
            // above it.
            if (!(UITransform.y - this.transform.position.y >= .5f))
            {
                break;
            }
            // Moves at most 3 units per frame.
            gameObject.transform.position = Vector3.MoveTowards(transform.position, UITransform, 3 );
            // Rotates 2 * 360 / 60 = 12 degrees per frame, so 60 frames make two full turns.
            gameObject.transform.Rotate(0, 0, rotations * 360 / frames);
            yield return null;
        }
        // Counting happens only after arrival; the line below then raises MaxMapLevel to GemNum +
        // 1 if it is lower, so with 3 gems it becomes at least 4.
        Player.GetComponent<PlayerStats>().GemNum++;
        
        // 更新最大层数
        
        if (DataTable.GetModel<PlayerModel>().MaxMapLevel < Player.GetComponent<PlayerStats>().GemNum + 1) DataTable.GetModel<PlayerModel>().MaxMapLevel = Player.GetComponent<PlayerStats>().GemNum+1;
      
        // Player stats go into the infinite-mode model before everything is saved, so the saved
        // data includes the new gem.
        DataTable.GetModel<InfiModeModel>().SaveDateToModel(Player.GetComponent<PlayerStats>());
        
        DataTable.SaveAllModel();
        
        Destroy(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        ishooked = false;
        hooktransform = GameObject.FindGameObjectWithTag("Hook").GetComponent<Transform>();
        Player = GameObject.FindGameObjectWithTag("Player");
        GemUI = GameObject.FindGameObjectWithTag("StatsUI").transform.Find("UIControl").Find("Gem").Find("Image");
    }

  
}
