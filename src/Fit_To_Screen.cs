/*
 * Once at start, sets this object's local scale to the main orthographic camera's visible world
 * width, height or both, plus fixed extra amounts.
 */
using UnityEngine;

public class Fit_To_Screen : MonoBehaviour 
{
	public Direction dir = Direction._ALL;
	public float add_x;
	public float add_y;

	void Start () 
	{
		float height = Camera.main.orthographicSize * 2.0f;
		// Example: orthographic size 5 gives height 10, and at 1080x1920 the width is 10 * 1080 /
		// 1920 = 5.625.
		float width = height * Screen.width / Screen.height;

		switch (dir) 
		{
		case Direction._X:

			transform.localScale = new Vector3 (width+add_x, transform.localScale.y, 1);

			break;	
		case Direction._Y:

			transform.localScale = new Vector3 (transform.localScale.x, height+add_y, 1);
		
			break;

		case Direction._ALL:

			transform.localScale = new Vector3 (width+add_x, height+add_y, 1);

			break;
		}

	}
	

	public enum Direction
	{
		_X, _Y, _ALL
	}
}
