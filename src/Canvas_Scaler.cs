/*
 * Once at start, reads the screen's height-to-width ratio, picks one of five ratio bands and
 * overrides, for that band, the canvas reference resolution and the positions of the score,
 * plasma, back and level-header elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_Scaler : MonoBehaviour 
{
	CanvasScaler _canvas_scaler;
	public RectTransform score_ui;
	public RectTransform back;
	public RectTransform plasma;
	public Transform levels_header;


	void Start () 
	{
		_canvas_scaler = GetComponent<CanvasScaler> ();

		// Height over width: a 1080x1920 portrait screen gives about 1.78, which lands in the
		// 1.7–1.8 band.
		float ratio = (float)Screen.height / Screen.width;
		// Ratios of exactly 1.4, 1.65 or 1.7, at most 1.25, or at least 1.8 match no branch and
		// keep the layout set in the scene.
		if (ratio > 1.25f && ratio < 1.4f) 
		{
			
			_canvas_scaler.referenceResolution = new Vector2 (1023, 600);
			score_ui.anchoredPosition = new Vector3 (0, -396);
			plasma.anchoredPosition = new Vector3 (-31.4f, -796);
			back.anchoredPosition = new Vector3 (286, -798);
			levels_header.localPosition = new Vector3 (0, 7.03f, 0);
		}
		else
		if (ratio > 1.4f && ratio < 1.6f)
		{
			_canvas_scaler.referenceResolution = new Vector2 (895, 600);
			score_ui.anchoredPosition = new Vector3 (0, -399);
			plasma.anchoredPosition = new Vector3 (-28, -800);
			back.anchoredPosition = new Vector3 (286, -793);
			levels_header.localPosition = new Vector3 (0, 7.03f, 0);
		}
		else
		if (ratio > 1.65f && ratio < 1.7f)
		{
			score_ui.anchoredPosition = new Vector3 (0, -424);
		}
		else
		if (ratio > 1.7f && ratio < 1.8f)
		{
			plasma.anchoredPosition = new Vector3 (-28, -821);
			back.anchoredPosition = new Vector3 (286, -820);
		}
		else
		if (ratio >= 1.6f && ratio < 1.65f)
		{
			_canvas_scaler.referenceResolution = new Vector2 (837, 600);
		}
	}
}
