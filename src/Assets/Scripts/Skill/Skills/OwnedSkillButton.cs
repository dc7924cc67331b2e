using UnityEngine;
using UnityEngine.UI;

public class OwnedSkillButton : MonoBehaviour
{
    public BaseSkill.Properties properties;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // The sound below plays even when there is no properties.
            if (properties != null)//测试用
            {
                TipsShow.Instance.ShowTips(properties.SkillDescribe, 1.3f);
            }
            AudioController.Instance.PlaySound("按键");
        });
    }

}
