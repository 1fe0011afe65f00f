/*
 * Each test drives the scene built by SceneTest only through simulated play-loop time (Wait) and
 * taps on on-screen buttons by name, then checks the state of the menu, character, music, level
 * and crystals. Every test first lets 7.1 seconds pass before tapping anything, and most then
 * reach the game-over menu with the GameOver helper before testing a button there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : SceneTest
{
	[Fact]
	public void Play_sends_the_buttons_to_the_centre_fades_the_lines_switches_the_music_starts_the_run_and_hides_the_menu()
	{
		Menu m = scene.menu;
		Wait(7.1f);
		Tap("play");
		// Just under a second after play, buttons 1 to 5 (button 0 is left out) must each sit
		// within 0.15 of (0, -2.38).
		Wait(0.95f);
		for (int i = 1; i < 6; i++)
			Assert.True(System.Math.Abs(m.buttons[i].localPosition.x) < 0.15f && System.Math.Abs(m.buttons[i].localPosition.y + 2.38f) < 0.15f);
		Assert.Equal(0, m.line_mat.color.a);
		Assert.True(scene.music.menu_music.volume < 1);

		// At 1.15 seconds after the tap, the run has started and every child of the menu is
		// switched off.
		Wait(0.2f);
		Assert.True(scene.character.run);
		Assert.True(scene.level.activeSelf);
		Assert.False(m.cam.gameObject.activeSelf);
		Assert.All(m.transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));

		// The music change is checked only after five more seconds have passed.
		Wait(5f);
		Assert.False(scene.music.menu_music.isPlaying);
		Assert.True(scene.music.game_ambient.isPlaying);
		Assert.Equal(1, scene.music.game_ambient.volume);
	}

	[Fact]
	public void The_run_collects_crystals_moves_the_level_ahead_and_ends_at_an_obstacle()
	{
		crystall first = scene.crystals[0];
		Wait(7.1f);
		Scene.Swipe(true);
		Tap("play");
		Wait(1.1f);
		// At 1.1 seconds, renderers 0 and 2 show colors[2] and renderer 1 shows colors[3].
		Assert.Equal(first.colors[2], first.sp_rends[0].color);
		Assert.Equal(first.colors[3], first.sp_rends[1].color);
		Assert.Equal(first.colors[2], first.sp_rends[2].color);

		Wait(0.3f);
		// By 1.4 seconds the first crystal is counted, and its animation and sound are playing.
		Assert.Equal(1, GameManager.all_crystall);
		Assert.True(first.GetComponent<Animation>().isPlaying);
		Assert.True(first.GetComponent<AudioSource>().isPlaying);
		Assert.Contains(first, Object.FindObjectsOfType<crystall>());
		// Within 1.1 seconds more, the collected crystal is gone from the scene.
		Wait(1.1f);
		Assert.DoesNotContain(first, Object.FindObjectsOfType<crystall>());

		Wait(0.6f);
		Assert.Equal(20, scene.pieces[0].localPosition.y);
		// About 4.6 seconds after play the obstacle ends the run, which is why GameOver waits 4.5
		// seconds.
		Wait(1.5f);
		Assert.False(scene.character.run);
		Assert.Equal(Active_State.game_over, scene.menu.active_menu_state);
		Assert.True(scene.menu.cam.gameObject.activeSelf);
		Assert.Equal("continue", scene.menu.buttons[0].name);
	}

	[Fact]
	public void Continue_spends_a_point_and_goes_on_and_at_0_points_the_ad_gives_3_points()
	{
		Menu m = scene.menu;
		Wait(7.1f);
		GameOver();
		Tap("continue");
		// SceneTest starts each test with 3 points, so one continue leaves 2 points and the third
		// indicator off.
		Assert.Equal(2, GameManager.continue_points);
		Assert.Equal(new[] { true, true, false }, m.continue_points.Select(p => p.activeSelf));
		Wait(1f);
		Assert.True(scene.character.run);
		Assert.False(scene.obstacles[0].activeSelf);

		// Two more deaths and continues, 2.5 seconds apart, spend the last points.
		for (int i = 0; i < 2; i++)
		{
			Wait(2.5f);
			Tap("continue");
		}
		Wait(3f);
		Assert.Equal(0, GameManager.continue_points);
		Assert.Equal(Active_State.game_over, m.active_menu_state);
		Tap("continue");
		Wait(0.1f);
		// At 0 points, continue shows an ad, found in the captured console output, and refills to
		// 3 points without restarting the run.
		Assert.Contains("TGSDK: showing ad", output.ToString());
		Assert.Equal(3, GameManager.continue_points);
		Assert.All(m.continue_points, p => Assert.True(p.activeSelf));
		Assert.False(scene.character.run);
	}

	[Fact]
	public void Replay_starts_a_new_run_from_the_start()
	{
		Wait(7.1f);
		GameOver();
		Tap("continue");
		Wait(3f);
		Tap("replay");
		Wait(1.5f);
		Assert.True(scene.character.run);
		// A height below 8 shows that the character is back near the start.
		Assert.True(scene.character.transform.localPosition.y < 8);
		Assert.True(scene.obstacles[0].activeSelf);
		Assert.False(scene.menu.cam.gameObject.activeSelf);
	}

	[Fact]
	public void Home_brings_back_the_main_menu_with_its_names_icons_music_and_input()
	{
		Menu m = scene.menu;
		Wait(7.1f);
		GameOver();
		Tap("home");
		Wait(1.2f);
		Assert.Equal(Active_State.main_menu, m.active_menu_state);
		Assert.Equal(new[] { "play", "sound", "facebook", "no_ads", "shop", "skins" }, m.buttons.Select(b => b.name));
		// Buttons 0 to 4 of btns are on and buttons 6 to 10 are off.
		for (int i = 0; i < 5; i++)
		{
			Assert.True(m.btns[i].activeSelf);
			Assert.False(m.btns[i + 6].activeSelf);
		}
		Assert.True(m.slider_panel.activeSelf);
		Assert.False(m.statistics.activeSelf);
		Assert.True(scene.music.menu_music.isPlaying);
		Assert.True(Menu._active);

		Tap("play");
		Wait(1.2f);
		Assert.True(scene.character.run);
	}

	[Fact]
	public void The_gift_shows_an_ad_whose_reward_adds_30_crystals_and_hides_it_until_the_next_game_over()
	{
		Wait(7.1f);
		GameOver();
		int before = GameManager.all_crystall;
		Tap("gift");
		Wait(0.1f);
		Assert.Equal(before + 30, GameManager.all_crystall);
		Assert.False(scene.menu.gift.gameObject.activeSelf);

		Tap("continue");
		Wait(3f);
		Assert.True(scene.menu.gift.gameObject.activeSelf);
	}
}
