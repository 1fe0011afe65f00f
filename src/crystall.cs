/*
 * Tints three sprites from a palette holding two colors per level (level 2 uses entries 4 and 5);
 * Collect plays the animation and sound, then destroys the object after one second.
 */
using UnityEngine;

public class crystall : MonoBehaviour 
{
	public Color[] colors;
	public SpriteRenderer[] sp_rends;

	void Start () 
	{
		sp_rends [0].color = colors [GameManager.current_level*2];
		sp_rends [1].color = colors [GameManager.current_level*2 + 1];
		sp_rends [2].color = sp_rends [0].color;
	}

	public void Collect()
	{
		GetComponent<Animation> ().Play ();
		GetComponent<AudioSource> ().Play ();
		Destroy (gameObject, 1);
	}
}
