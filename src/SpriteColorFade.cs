/*
 * While enabled, pulses a sprite's color between two serialized colors: a coroutine lerps from
 * start to end over about one second, lerps back over another second, then starts itself again.
 */
using UnityEngine;
using System.Collections;

public class SpriteColorFade : MonoBehaviour 
{
	[SerializeField]
	private Color start_color;	
	[SerializeField]
	private Color end_color;

	private SpriteRenderer sp_rend;

	void OnEnable()
	{
		sp_rend = GetComponent<SpriteRenderer> ();
		StartCoroutine (Fade());
	}

	IEnumerator Fade()
	{
		float time = 0;
		while (time <= 1F) 
		{
			// Dividing by 1 keeps time as the blend fraction; the last step may pass 1, and
			// Color.Lerp clamps it.
			sp_rend.color = Color.Lerp (start_color, end_color, time / 1F);
			time += Time.deltaTime;
			yield return null;
		}
		time = 0;
		while (time <= 1F) 
		{
			sp_rend.color = Color.Lerp (end_color, start_color, time / 1F);
			time += Time.deltaTime;
			yield return null;
		}
		StartCoroutine (Fade ());
	}
}
