/*
 * Writes a smoothed frame time and frame rate into a text mesh every frame.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	string text = string.Empty;
	float deltaTime = 0.0f;
	public TextMesh tmesh;

	void Update()
	{
		// Moves the average 10% of the way toward each new frame delta.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		tmesh.text = text;
	}
}
