using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the scene that the start builds, with empty PlayerPrefs and the game's
/// static state set back, and drives it as the start does.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected Scene scene;
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected SceneTest()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game_tests_PlayerPrefs.txt");
		File.Delete(PlayerPrefs.path);
		Screen.width = 1080;
		Screen.height = 1920;
		Menu._active = false;
		GameManager.current_level = 0;
		GameManager.continue_points = 3;
		Console.SetOut(output);
		Restart();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	/// <summary>
	/// A new start of the program: a fresh scene on the same PlayerPrefs.
	/// </summary>
	protected void Restart()
	{
		PlayerLoop.Reset();
		scene = Scene.Build();
	}

	protected static void Wait(float seconds)
	{
		PlayerLoop.Run(seconds);
	}

	protected static void Tap(string name)
	{
		Assert.True(Scene.Tap(name), name + " is not on screen");
	}

	protected static Vector3 OnScreen(Transform t)
	{
		return Camera.main.WorldToScreenPoint(t.position);
	}

	/// <summary>
	/// Plays from the start until the first obstacle ends the run and the game-over menu is back.
	/// </summary>
	protected void GameOver()
	{
		Wait(7.1f);
		Tap("play");
		Wait(4.5f);
		Assert.Equal(Active_State.game_over, scene.menu.active_menu_state);
	}
}
