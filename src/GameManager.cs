using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour 
{
	// The level picked on the menu's level slider, from 0.
	public static int current_level;
	public static int all_crystall;
	public static int continue_points = 3;

	public Character _character;
	public GameObject level;
	public TextMesh crystall_text;
	public Menu menu;

	GameObject last_obstacle;
	List<GameObject> passed_obstacles = new List<GameObject>();

	void Awake () 
	{
		all_crystall = PlayerPrefs.GetInt ("all_crystall");
		crystall_text.text = all_crystall.ToString ();
	}

	/// <summary>
	/// A price is passed as a negative count. The balance is saved at every change.
	/// </summary>
	public void Add_Crystall(int count)
	{
		all_crystall += count;
		PlayerPrefs.SetInt ("all_crystall", all_crystall);
		crystall_text.text = all_crystall.ToString ();
	}

	public IEnumerator Start_Game(float t)
	{
		yield return new WaitForSeconds (t);
		level.SetActive (true);
		_character.Climb (true);
	}

	/// <summary>
	/// Obstacles switched off by continues come back on for the new run.
	/// </summary>
	public IEnumerator Replay()
	{
		foreach (GameObject obstacle in passed_obstacles)
			obstacle.SetActive (true);
		passed_obstacles.Clear ();
		_character.Climb (true);
		yield break;
	}

	/// <summary>
	/// The obstacle that ended the run is switched off, so the character climbs on past it.
	/// </summary>
	public IEnumerator Continue()
	{
		last_obstacle.SetActive (false);
		passed_obstacles.Add (last_obstacle);
		_character.Climb (false);
		yield break;
	}

	public void Game_Over(GameObject obstacle)
	{
		last_obstacle = obstacle;
		StartCoroutine (menu.Game_Over (1f));
	}
}
