/*
 * Breakable mineral block. SetMineral subtracts damage from MineralHP. At zero or below, it spawns
 * a diamond at the child point, or a DoubleItem holding two diamonds when isDouble, then flashes
 * and hides itself, returning true. Otherwise it shows a damage sprite, flashes and returns false.
 * Start must run first, since Flash uses the renderer and property block it sets up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MineralControl : MonoBehaviour
{
	GameObject player;
	Transform diamondPoint;
	public int type;
	public Sprite[] sprites;
	MaterialPropertyBlock matPropertyBlock;
	public int MineralHP = 1;
	private Renderer meshRenderer;

	void Start()
	{
		diamondPoint = transform.Find("DIamondPoint").transform;
		meshRenderer = GetComponent<SpriteRenderer>();
		matPropertyBlock = new MaterialPropertyBlock();
	}

	public bool SetMineral(int Hurt, bool isDouble)
	{
		MineralHP -= Hurt;
		// Excess damage is not limited, so one hit larger than the remaining HP still breaks the
		// block in a single call.
		if (MineralHP <= 0)
		{
			if (isDouble == true)
			{
				// The two diamonds are parented under the DoubleItem's Point1 and Point2, so they
				// follow that object rather than this mineral.
				GameObject result = Instantiate(Resources.Load("Prefabs/DoubleItem", typeof(GameObject))) as GameObject;
				result.transform.position = transform.position;
				Transform point1 = result.transform.Find("Point1");
				Transform point2 = result.transform.Find("Point2");
				GameObject diamond1 = Instantiate(Resources.Load("Prefabs/Diamond", typeof(GameObject))) as GameObject;
				GameObject diamond2 = Instantiate(Resources.Load("Prefabs/Diamond", typeof(GameObject))) as GameObject;
				diamond1.transform.parent = point1;
				diamond1.transform.localPosition = Vector3.zero;
				diamond2.transform.parent = point2;
				diamond2.transform.localPosition = Vector3.zero;
				
			}
			else
			{
				GameObject diamond = Instantiate(Resources.Load("Prefabs/Diamond", typeof(GameObject))) as GameObject;
				diamond.transform.parent = diamondPoint;
				diamond.transform.localPosition = Vector3.zero;
				
			}
			StartCoroutine(Flash(true));
			return true;
		}
		else
		{
			// Picks the sprite from the end by remaining HP, e.g. with 3 sprites and HP going 3 to
			// 2 it shows sprites[1], then sprites[2] at HP 1.
			GetComponent<SpriteRenderer>().sprite = sprites[sprites.Length - MineralHP];
			StartCoroutine(Flash(false));
			return false;
		}

	}

	/// <summary>
	/// Same sine flash as Diamond.Flash, but written through a MaterialPropertyBlock, so the
	/// material asset is not changed.
	/// </summary>
	IEnumerator Flash(bool isDestroy)
	{

		float Duration = 0.2f;
		float Timer = 0;
		int SplashTimes = 1;

		float hurtflashalapha = 0;
		float SplashSpeed = SplashTimes / Duration;

		while (Timer <= Duration)
		{
			hurtflashalapha += SplashSpeed * Time.deltaTime;
			meshRenderer.GetPropertyBlock(matPropertyBlock);
			matPropertyBlock.SetFloat("_Alpha", Mathf.Abs(Mathf.Sin(hurtflashalapha * Mathf.PI)));
			meshRenderer.SetPropertyBlock(matPropertyBlock);

			Timer += Time.deltaTime;

			yield return 0;
		}
		matPropertyBlock.SetFloat("_Alpha", 0);
		meshRenderer.SetPropertyBlock(matPropertyBlock);
		if(isDestroy == true)
		{
            // The object stays active; only its sprite and collider are turned off once the flash
            // finishes.
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
        }
			

	}
}
