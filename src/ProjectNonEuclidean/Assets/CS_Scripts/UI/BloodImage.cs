using UnityEngine;
using UnityEngine.UI;

public class BloodImage : RawImage
{
    private Slider _BloodSlider;

    /// <summary>
    /// The slider value is used as the UV width, so 0.5 samples the left half of the texture. This
    /// only refreshes when the rect's size changes.
    /// </summary>
    protected override void OnRectTransformDimensionsChange()       //Changing the bloodbar style
    {
        base.OnRectTransformDimensionsChange();

        if (_BloodSlider == null)
        {
            // The slider is expected on the grandparent. The lookup is retried on each call until
            // it is found.
            _BloodSlider = transform.parent.parent.GetComponent<Slider>();    //Get slider
        }

        if (_BloodSlider != null)
        {
            float value = _BloodSlider.value;     //Script that manages the fold line of the blood volume component
            uvRect = new Rect(0, 0, value, 1);    //Add value inside 
        }
    }
}
