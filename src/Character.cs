using UnityEngine;

public class Character : MonoBehaviour 
{
	public float speed;
	public GameManager g_manager;
	public bool run;

	Char_s skin;
	Vector3 start_pos;

	void Awake () 
	{
		start_pos = transform.localPosition;
	}

	/// <summary>
	/// Wears the new skin at the character's centre; the one worn before is destroyed.
	/// </summary>
	public void Set_New_Character(Char_s new_skin)
	{
		if (skin != null)
			Destroy (skin.gameObject);

		skin = new_skin;
		skin.transform.parent = transform;
		skin.transform.localPosition = Vector3.zero;
	}

	public void Climb(bool from_start)
	{
		if (from_start)
			transform.localPosition = start_pos;
		run = true;
	}

	void FixedUpdate () 
	{
		if (run)
			transform.localPosition += new Vector3 (0, speed * Time.deltaTime, 0);
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		crystall cr = col.GetComponent<crystall> ();
		if (cr != null) 
		{
			cr.Collect ();
			g_manager.Add_Crystall (1);
		}
		else if (run && col.CompareTag ("obstacle")) 
		{
			run = false;
			g_manager.Game_Over (col.gameObject);
		}
	}
}
