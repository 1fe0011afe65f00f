using UnityEngine;
using System.Collections;

public class Music_Controller : MonoBehaviour 
{
	public AudioSource menu_music;
	public AudioSource game_ambient;

	void Start () 
	{
		menu_music.Play ();
	}

	public void Stop_Menu_Music(float t)
	{
		StartCoroutine (Fade (menu_music, menu_music.volume, 0, t));
	}

	public void Stop_Game_Music(float t)
	{
		StartCoroutine (Fade (game_ambient, game_ambient.volume, 0, t));
	}

	public IEnumerator Start_Game_Ambient(float delay, float fade)
	{
		yield return new WaitForSeconds (delay);
		game_ambient.Play ();
		StartCoroutine (Fade (game_ambient, 0, 1, fade));
	}

	public IEnumerator Start_Menu_Ambient(float delay, float fade)
	{
		yield return new WaitForSeconds (delay);
		menu_music.Play ();
		StartCoroutine (Fade (menu_music, 0, 1, fade));
	}

	/// <summary>
	/// Goes from one volume to the other over t seconds; a music faded to 0 is stopped.
	/// </summary>
	IEnumerator Fade(AudioSource source, float from, float to, float t)
	{
		for (float time = 0; time < t; time += Time.deltaTime) 
		{
			source.volume = Mathf.Lerp (from, to, time / t);
			yield return null;
		}
		source.volume = to;
		if (to == 0)
			source.Stop ();
	}
}
