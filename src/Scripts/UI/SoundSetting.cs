/*
 * Ties a toggle to all game sound: on unmutes music and effects, and the choice is saved in
 * PlayerModel.
 */
using UnityEngine;
using UnityEngine.UI;
public class SoundSetting : MonoBehaviour
{
    private Toggle toggle;

    // Start is called before the first frame update
    void Start()
    {
        toggle = this.GetComponent<Toggle>();
        
        toggle.onValueChanged.AddListener((bool IsOn) =>
        {
            BGMController.Instance.Mute(!IsOn);
            AudioController.Instance.Mute(!IsOn);
            DataTable.GetModel<PlayerModel>().SoundIsOff = !IsOn;
            DataTable.SaveModel<PlayerModel>();
        });
        // The listener is registered first, so if restoring the saved value changes the toggle,
        // muting and saving run at once.
        toggle.isOn = !DataTable.GetModel<PlayerModel>().SoundIsOff;
    }
}
