/*
 * Sets the text mesh renderer's sorting layer and order from inspector fields at start, in edit
 * mode as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Text_Rend_Order : MonoBehaviour 
{
	public string layer;
	public int order;

	void Start () 
	{
		GetComponent<TextMesh>().GetComponent<Renderer>().sortingLayerName = layer;
		GetComponent<TextMesh>().GetComponent<Renderer>().sortingOrder = order;
	}
}
