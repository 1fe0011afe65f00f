/*
 * Once at start, sets the x scale of a screen filter from the height-to-width ratio, using one
 * fixed value per ratio band and keeping y and z.
 */
using UnityEngine;

public class multi_res_anchors : MonoBehaviour 
{
	public Transform screen_filter;

	void Start () 
	{
		float ratio = (float)Screen.height / Screen.width;

		Debug.Log (ratio);

		// Example: 1080x1920 gives about 1.78, which selects 0.08873708.
		if (ratio > 1.25f && ratio < 1.4f) 
		{
			screen_filter.localScale = new Vector3 (0.1179437f, screen_filter.localScale.y, screen_filter.localScale.z);
		}
		else
		if (ratio > 1.4f && ratio < 1.55f)
		{
			screen_filter.localScale = new Vector3 (0.1044411f, screen_filter.localScale.y, screen_filter.localScale.z);
		}
		else
		if (ratio > 1.65f && ratio < 1.7f)
		{
			screen_filter.localScale = new Vector3 (0.1044411f, screen_filter.localScale.y, screen_filter.localScale.z);
		}
		else
		if (ratio > 1.7f && ratio < 1.8f)
		{
			screen_filter.localScale = new Vector3 (0.08873708f, screen_filter.localScale.y, screen_filter.localScale.z);
		}
		else
		if (ratio >= 1.59f && ratio < 1.65f)
		{
			// This band starts at 1.59, so ratios from 1.55 up to 1.59, exactly 1.4, 1.65 or 1.7,
			// at most 1.25, or at least 1.8 keep the scene's scale.
			screen_filter.localScale = new Vector3 (0.09880837f, screen_filter.localScale.y, screen_filter.localScale.z);
		}
	}
}
