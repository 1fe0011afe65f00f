/*
 * Applies the sorting layer name and order set in the inspector to this object's renderer at
 * start.
 */
using UnityEngine;

public class MeshRendererOrder : MonoBehaviour 
{
	public string sort_layer;
	public int sort_order;

	void Start () 
	{
		GetComponent<Renderer> ().sortingLayerName = sort_layer;
		GetComponent<Renderer> ().sortingOrder = sort_order;
	}
}
