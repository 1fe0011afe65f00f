/*
 * When a collider tagged Finish enters, places target at x 0, at this_tr's local y plus
 * destination, keeping target's z.
 */
using UnityEngine;

public class border_trigger : MonoBehaviour 
{
	public Transform this_tr;
	public Transform target;
	public float destination;

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "Finish") 
		{
			target.localPosition = new Vector3 (0, this_tr.localPosition.y + destination, target.localPosition.z);
		}
	}
}
