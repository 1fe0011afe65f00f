/*
 * Drives the menu scene through timed waits, presses, releases, drags, taps and swipes. It checks
 * the intro animation, button feedback, the shop and skins views, skin purchases, saved
 * preferences, the ad service and level choice. Most tests wait 7.1 s before giving input, because
 * the intro test shows Menu._active still false at 6.9 s and true at 7.1 s. Results are read from
 * scene objects, static fields such as GameManager.all_crystall, PlayerPrefs and the captured
 * console output.
 */
using System.Linq;
using System.Reflection;
using Together;
using UnityEngine;
using Vectrosity;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void Intro_grows_the_lines_draws_the_circles_fades_the_texts_in_and_pops_the_buttons_in()
	{
		main_menu_lines l = scene.lines;
		Wait(3f);
		// At 3 s the lines have not grown yet: points[0] and points[3] sit together, the material
		// is transparent and the icons are hidden.
		Assert.Equal(l.points[0].position, l.points[3].position);
		Assert.Equal(0, l.mat.color.a);
		Assert.False(l.button_icons[0].activeSelf);

		Wait(3.9f);
		// v_circles is private, so it is read by reflection; renaming the field or changing its
		// type breaks this test.
		var circles = (VectorLine[])typeof(main_menu_lines).GetField("v_circles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(l);
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(l.destin_points[i].localPosition, l.points[i + 1].localPosition);
			Assert.Equal(41, circles[i].points3.Count);
			Assert.Equal(new Vector3(0.1727f, 0.1727f, 1), l.button_sprites[i].localScale);
			Assert.True(l.button_icons[i].activeSelf);
		}
		Assert.Equal(new Vector3(1, 1, 1), l.play_btn.localScale);
		Assert.Equal(1, l.noble.color.a);
		// At 6.9 s every part of the intro is done, but the menu still takes no input; it does by
		// 7.1 s.
		Assert.False(Menu._active);

		Wait(0.2f);
		Assert.True(Menu._active);
		Wait(0.6f);
		// The level text finishes its fade only by 7.7 s, after the menu has become active.
		Assert.Equal(1, l.level.color.a);
	}

	[Fact]
	public void A_press_shows_its_feedback_and_a_release_over_the_same_button_runs_it_and_undoes_it()
	{
		Wait(7.1f);
		Transform circle = scene.menu.buttons[1].FindChild("circle");
		Vector3 at = OnScreen(scene.menu.buttons[1]);

		// Input.Press holds for one frame only, because PlayerLoop.Frame clears input at its end.
		// So each press or release is followed by exactly one Frame call.
		Input.Press(at);
		PlayerLoop.Frame();
		// When pressed, the circle grows by 0.03 from its rest scale of 0.1727 and its alpha drops
		// to 0.6.
		Assert.Equal(0.2027f, circle.localScale.x, 4);
		Assert.Equal(0.6f, circle.GetComponent<SpriteRenderer>().color.a, 4);

		Input.Release(at);
		PlayerLoop.Frame();
		// The release over the same button runs it, turning sound off from its starting value of
		// true, and sets scale and alpha back.
		Assert.False(Menu.sound);
		Assert.Equal(0.1727f, circle.localScale.x, 4);
		Assert.Equal(1f, circle.GetComponent<SpriteRenderer>().color.a, 4);
	}

	[Fact]
	public void A_drag_off_the_button_runs_nothing_and_leaves_its_circle_as_it_was()
	{
		Wait(7.1f);
		Transform circle = scene.menu.buttons[1].FindChild("circle");

		// The drag ends at the screen centre, off the button, so sound stays on and the circle
		// keeps no feedback.
		Scene.Drag(OnScreen(scene.menu.buttons[1]), new Vector3(540, 960));

		Assert.True(Menu.sound);
		Assert.Equal(0.1727f, circle.localScale.x, 4);
		Assert.Equal(1f, circle.GetComponent<SpriteRenderer>().color.a, 4);
	}

	[Fact]
	public void Sound_swaps_its_sprite_and_the_listener_volume()
	{
		Wait(7.1f);
		Tap("sound");
		Assert.Equal("sound_off", scene.menu.sound_rend.sprite.name);
		// Volume starts at 1, the value PlayerLoop.Reset sets.
		Assert.Equal(0, AudioListener.volume);

		Tap("sound");
		Assert.Equal("sound_on", scene.menu.sound_rend.sprite.name);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void Facebook_opens_the_page()
	{
		Wait(7.1f);
		Tap("facebook");
		Assert.Contains("OpenURL: fb://page/000000000000000", output.ToString());
	}

	[Fact]
	public void The_shop_rises_with_blur_and_fade_blocks_play_opens_its_links_and_closes()
	{
		Menu m = scene.menu;
		Wait(7.1f);
		Tap("no_ads");
		Assert.Equal(Active_State.shop, m.active_menu_state);
		Wait(1.2f);
		Assert.Equal(0, m.shop_panel.localPosition.y);
		Assert.Equal(4, m.shop_blur_mat.GetFloat("_blurSizeXY"));
		Assert.Equal(0.4f, m.shop_fade.color.a, 4);
		// Scene.Tap on play returns false while the shop is up and true once the shop has closed.
		Assert.False(Scene.Tap("play"));

		Transform cubway = m.shop_panel.FindChild("cubway");
		Input.Press(OnScreen(cubway));
		PlayerLoop.Frame();
		// Shop links have their own press feedback: a scale of 1.03 that the release sets back to
		// 1.
		Assert.Equal(1.03f, cubway.localScale.x, 4);
		Input.Release(OnScreen(cubway));
		PlayerLoop.Frame();
		Assert.Equal(1f, cubway.localScale.x, 4);
		Tap("skyspin");
		Tap("rate us");
		Assert.Contains("OpenURL: https://apps.example/app/cubway", output.ToString());
		Assert.Contains("OpenURL: market://details?id=com.jalrotra.skyspin", output.ToString());
		Assert.Contains("OpenURL: https://apps.example/app/rate", output.ToString());

		Tap("close_shop");
		Wait(1.2f);
		Assert.Equal(Active_State.main_menu, m.active_menu_state);
		Assert.Equal(-5.5f, m.shop_panel.localPosition.y);
		Assert.Equal(0, m.shop_fade.color.a);
		Assert.True(Scene.Tap("play"));
	}

	[Fact]
	public void The_skins_view_opens_and_closes_from_the_main_menu_and_from_game_over()
	{
		Menu m = scene.menu;
		Wait(7.1f);
		Tap("skins");
		Wait(1.3f);
		Assert.Equal(Active_State.skins, m.active_menu_state);
		Assert.Equal(-10, m.cam.transform.position.y);
		// Buttons 3 and 4 are renamed by state: no_ads and shop in the main menu and the skins
		// view, home and replay at game over. Closing the skins view when it was opened from game
		// over brings home and replay back.
		Assert.Equal(new[] { "no_ads", "shop" }, new[] { m.buttons[3].name, m.buttons[4].name });
		Assert.Equal(scene.lines.skin_point_fix.position, scene.lines.skin_point.position);
		Assert.Equal("video", m.shop_rend.sprite.name);

		Tap("close");
		Wait(1.3f);
		Assert.Equal(Active_State.main_menu, m.active_menu_state);
		Assert.Equal(0, m.cam.transform.position.y);
		Assert.NotEqual(scene.lines.skin_point_fix.position, scene.lines.skin_point.position);
		Assert.Equal("crystall", m.shop_rend.sprite.name);
		Assert.Equal(new[] { "no_ads", "shop" }, new[] { m.buttons[3].name, m.buttons[4].name });

		GameOver();
		Tap("skins");
		Wait(1.3f);
		Assert.Equal(new[] { "no_ads", "shop" }, new[] { m.buttons[3].name, m.buttons[4].name });
		Tap("close");
		Wait(1.3f);
		Assert.Equal(Active_State.game_over, m.active_menu_state);
		Assert.Equal(new[] { "home", "replay" }, new[] { m.buttons[3].name, m.buttons[4].name });
		Assert.True(m.btns[9].activeSelf);
		Assert.False(m.btns[3].activeSelf);
	}

	[Fact]
	public void A_skin_is_bought_when_the_balance_covers_it_and_an_owned_skin_is_selected_for_free()
	{
		Menu m = scene.menu;
		// The balance is saved before Restart, so the rebuilt scene starts with 120 crystals.
		// skin_3 costs 100, leaving 20, and skin_1, already owned, costs nothing.
		PlayerPrefs.SetInt("all_crystall", 120);
		Restart();
		Wait(7.1f);
		Tap("skins");
		Wait(1.3f);

		Tap("skin_3");
		Assert.Equal("20", scene.game.crystall_text.text);
		// Skin icons are indexed from zero, so skin_icons[2] is skin_3; its child 0 is hidden and
		// child 1 shown once the skin is owned.
		Assert.False(scene.menu.skin_icons[2].GetChild(0).gameObject.activeSelf);
		Assert.True(scene.menu.skin_icons[2].GetChild(1).gameObject.activeSelf);
		// The Social stub prints each report and answers false.
		Assert.Contains("ReportProgress: skin3 100", output.ToString());
		// A single child shows that the old character model was replaced, not added to.
		Assert.Equal(1, scene.character.transform.childCount);
		Assert.Equal("char_3(Clone)", scene.character.transform.GetChild(0).name);
		Assert.Equal("skin_3", scene.menu.current_char_skin.sprite.name);

		Tap("skin_1");
		Assert.Equal(20, GameManager.all_crystall);
		Assert.Equal("char_1(Clone)", scene.character.transform.GetChild(0).name);
	}

	[Fact]
	public void A_skin_with_too_few_crystals_changes_nothing_and_flashes_the_counter()
	{
		TextMesh counter = scene.menu.texts[9];
		Wait(7.1f);
		Tap("skins");
		Wait(1.3f);

		Tap("skin_2");
		// With a balance of 0 nothing is spent or saved; GetInt gives 0 for a key that was never
		// written.
		Assert.Equal(0, GameManager.all_crystall);
		Assert.True(scene.menu.skin_icons[1].GetChild(0).gameObject.activeSelf);
		Assert.Equal("char_1(Clone)", scene.character.transform.GetChild(0).name);
		Assert.Equal(0, PlayerPrefs.GetInt("char_2"));
		Assert.True(counter.GetComponent<Animation>().isPlaying);
		Wait(0.25f);
		// The flash turns the counter's green channel down within 0.25 s and leaves the counter
		// white again by 1.45 s.
		Assert.True(counter.color.g < 0.2f);
		Wait(1.2f);
		Assert.Equal(Color.white, counter.color);
	}

	[Fact]
	public void The_balance_the_owned_skins_and_the_selection_survive_a_new_start()
	{
		PlayerPrefs.SetInt("all_crystall", 120);
		Restart();
		Wait(7.1f);
		Tap("skins");
		Wait(1.3f);
		Tap("skin_3");

		// The second Restart checks that the balance, the owned icon and the chosen model come
		// back from saved preferences.
		Restart();
		Wait(0.1f);
		Assert.Equal("20", scene.game.crystall_text.text);
		Assert.True(scene.menu.skin_icons[2].GetChild(1).gameObject.activeSelf);
		Assert.Equal("char_3(Clone)", scene.character.transform.GetChild(0).name);
	}

	[Fact]
	public void Shop_in_the_skins_view_shows_an_ad_whose_reward_adds_30_crystals()
	{
		Wait(7.1f);
		Tap("skins");
		Wait(1.3f);
		Tap("shop");
		// The reward adds 30 to a zero balance, both shown and saved, within 0.1 s of the tap.
		Wait(0.1f);
		Assert.Contains("TGSDK: showing ad", output.ToString());
		Assert.Equal("30", scene.game.crystall_text.text);
		Assert.Equal(30, PlayerPrefs.GetInt("all_crystall"));
	}

	[Fact]
	public void The_ad_service_is_set_up_after_1_s_preloaded_after_4_s_and_again_when_an_ad_closes()
	{
		// Windows of 0.1 s around 1 s and 4 s pin down when the service is set up and when an ad
		// first becomes available.
		Wait(0.95f);
		Assert.DoesNotContain("TGSDK: initialized", output.ToString());
		Wait(0.1f);
		Assert.Contains("TGSDK: initialized", output.ToString());
		Wait(2.9f);
		Assert.False(TGSDK.CouldShowAd(""));
		Wait(0.1f);
		Assert.True(TGSDK.CouldShowAd(""));

		Wait(3f);
		Tap("skins");
		Wait(1.3f);
		Tap("shop");
		// Showing the ad uses it up; one frame later a new ad is available again.
		Assert.False(TGSDK.CouldShowAd(""));
		PlayerLoop.Frame();
		Assert.True(TGSDK.CouldShowAd(""));
	}

	[Fact]
	public void A_swipe_picks_the_next_or_previous_level()
	{
		Wait(7.1f);
		Scene.Swipe(true);
		// Levels are indexed from 0 but shown from 1.
		Assert.Equal(1, GameManager.current_level);
		Assert.Equal("LEVEL 2", scene.menu.texts[1].text);
		Scene.Swipe(false);
		Assert.Equal(0, GameManager.current_level);
		Assert.Equal("LEVEL 1", scene.menu.texts[1].text);
	}

	[Fact]
	public void The_slider_ignores_taps_short_drags_swipes_before_the_menu_is_ready_and_stays_within_the_levels()
	{
		Wait(1f);
		// At 1 s the menu is not ready, so the swipe does nothing.
		Scene.Swipe(true);
		Assert.Equal(0, GameManager.current_level);

		Wait(6.1f);
		// At level 0 a backward swipe stays at 0, and a 200 pixel drag is too short to count as a
		// swipe.
		Scene.Swipe(false);
		Scene.Drag(new Vector3(540, 960), new Vector3(340, 960));
		Assert.Equal(0, GameManager.current_level);

		Scene.Swipe(true);
		Scene.Swipe(true);
		Scene.Swipe(true);
		// Three forward swipes stop at level 2, the last level.
		Assert.Equal(2, GameManager.current_level);
		Assert.Equal("LEVEL 3", scene.menu.texts[1].text);
	}
}
