/*
 * Shows a depth label by writing the number plus "m" into the child "Text" TextMesh, e.g. 120
 * becomes "120m".
 */
using UnityEngine;

public class MilestoneControl : MonoBehaviour
{
	private TextMesh MilestoneText;

	public void SetText(int depth)
	{
		MilestoneText = transform.Find("Text").GetComponent<TextMesh>();
        MilestoneText.text = depth.ToString() + "m";
	}
}
