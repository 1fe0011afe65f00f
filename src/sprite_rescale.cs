/*
 * At start, scales this sprite so that its world size equals the camera's visible width divided by
 * 0.8 (when fit_x is set) and its visible height (when fit_y is set); a factor of 0 leaves that
 * axis untouched. Uses the main camera if none is assigned.
 */
using UnityEngine;

public class sprite_rescale : MonoBehaviour
{
	public Camera cam;
	public bool fit_x = true;
	public bool fit_y = true;

	void Start () 
	{		
		float x_scale = 0f;
		float y_scale = 0f;

		if (fit_x) 
		{
			x_scale = 0.8f;
		}

		if (fit_y) 
		{
			y_scale = 1;
		}

		Camera t_cam = cam;
		if (t_cam == null) {
			t_cam = Camera.main;
		}

		ResizeSpriteToScreen (gameObject, t_cam, x_scale, y_scale);
	}

	void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, float fitToScreenWidth, float fitToScreenHeight)
	{

		SpriteRenderer sr = theSprite.GetComponent<SpriteRenderer>();
		
		float width = sr.sprite.bounds.size.x;
		float height = sr.sprite.bounds.size.y;

		float worldScreenHeight = (float)(theCamera.orthographicSize * 2.0);
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		if(fitToScreenWidth != 0)
		{
			// Example: with a 2-unit sprite and a 5.625-unit view, 5.625 / 2 / 0.8 ≈ 3.52, so the
			// sprite spans 1.25 view widths.
			theSprite.transform.localScale = new Vector3(worldScreenWidth / width / fitToScreenWidth, theSprite.transform.localScale.y, 1);
		}

		if(fitToScreenHeight != 0)
		{
			theSprite.transform.localScale = new Vector3(theSprite.transform.localScale.x, worldScreenHeight / height / fitToScreenHeight, 1);
		}
	}
}
