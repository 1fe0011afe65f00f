using UnityEngine;

/// <summary>
/// The level slider: while ready, a swipe of at least a fifth of the screen's width to the left
/// picks the next level, to the right the previous one.
/// </summary>
public class Scroller : MonoBehaviour 
{
	public bool ready;
	public int levels_count;
	public TextMesh label;

	bool pressed;
	float start_x;

	void Update () 
	{
		if (!ready)
			return;

		if (Input.GetMouseButtonDown (0)) 
		{
			pressed = true;
			start_x = Input.mousePosition.x;
		}

		if (Input.GetMouseButtonUp (0) && pressed) 
		{
			pressed = false;
			float dx = Input.mousePosition.x - start_x;

			if (Mathf.Abs (dx) < Screen.width / 5f)
				return;

			if (dx < 0 && GameManager.current_level < levels_count - 1)
				GameManager.current_level++;
			else if (dx > 0 && GameManager.current_level > 0)
				GameManager.current_level--;

			label.text = "LEVEL " + (GameManager.current_level + 1);
		}
	}
}
