/*
 * Checks how scene components respond to the screen size, sorting, frame timing and enabling, and
 * how Services maps its calls onto the platform stubs. Each test lets the scene run with Wait
 * before it reads values. Floats are compared either exactly or to four decimal places. Opened
 * links are checked in the captured output, where the OpenURL stub prints them.
 */
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : SceneTest
{
	[Fact]
	public void Screen_fitting_follows_the_screen_ratio_and_the_camera_view()
	{
		Wait(0.1f);
		// These positions and scales hold for the current Screen.width and Screen.height, which
		// the theory below sets to other values.
		Assert.Equal(new Vector2(-28, -821), scene.canvas_scaler.plasma.anchoredPosition);
		Assert.Equal(new Vector2(286, -820), scene.canvas_scaler.back.anchoredPosition);
		Assert.Equal(0.08873708f, scene.anchors.screen_filter.localScale.x);
		Assert.Equal(new Vector3(5.625f, 10, 1), scene.fit.transform.localScale);
		// These scales are compared to four decimal places, unlike the exact comparisons above.
		Assert.Equal(7.03125f, scene.rescale.transform.localScale.x, 4);
		Assert.Equal(10f, scene.rescale.transform.localScale.y, 4);
	}

	/// <summary>
	/// With Screen.width at 1000 the heights give ratios from 1.3 to 1.8, in pairs around band
	/// edges. From 1550 to 1590 the reference width stays 895 while the filter scale drops from 0.1
	/// to 0.0988. From 1590 to 1600 the filter stays while the reference drops to 837, so the two
	/// components change bands at different ratios.
	/// </summary>
	[Theory]
	[InlineData(1300, 1023, 0.1179437f)]
	[InlineData(1400, 800, 0.1f)]
	[InlineData(1550, 895, 0.1f)]
	[InlineData(1590, 895, 0.09880837f)]
	[InlineData(1600, 837, 0.09880837f)]
	[InlineData(1650, 800, 0.1f)]
	[InlineData(1800, 800, 0.1f)]
	public void The_ratio_bands_of_Canvas_Scaler_and_multi_res_anchors_at_their_edges(int height, float reference_x, float filter_x)
	{
		Screen.width = 1000;
		Screen.height = height;
		// Restart follows the size change so that the rebuilt scene starts with the new screen
		// size.
		Restart();
		Wait(0.1f);
		Assert.Equal(reference_x, scene.canvas_scaler.GetComponent<CanvasScaler>().referenceResolution.x);
		Assert.Equal(filter_x, scene.anchors.screen_filter.localScale.x);
	}

	[Fact]
	public void Sorting_sets_the_layer_and_order()
	{
		Wait(0.1f);
		Renderer mesh = scene.mesh_order.GetComponent<Renderer>(), text = scene.text_order.GetComponent<Renderer>();
		Assert.Equal(("UI", 3), (mesh.sortingLayerName, mesh.sortingOrder));
		Assert.Equal(("UI", 4), (text.sortingLayerName, text.sortingOrder));
	}

	[Fact]
	public void The_FPS_counter_shows_milliseconds_and_frames_a_second()
	{
		// 16.7 ms is 1000 / 60 rounded to one decimal. Every PlayerLoop frame sets Time.deltaTime
		// to exactly 1/60 s, so the reading does not depend on how fast the test machine runs.
		Wait(2f);
		Assert.Equal("16.7 ms (60 fps)", scene.fps.tmesh.text);
	}

	[Fact]
	public void The_colour_fade_goes_to_its_end_colour_and_back_and_starts_again_when_enabled_again()
	{
		SpriteRenderer sprite = scene.color_fade.GetComponent<SpriteRenderer>();
		Wait(0.5f);
		// Alpha is about half at 0.5 s, almost full at 1 s and almost gone at 2.05 s, so each way
		// of the fade takes about one second.
		Assert.InRange(sprite.color.a, 0.4f, 0.6f);
		Wait(0.5f);
		Assert.True(sprite.color.a > 0.95f);
		Wait(1.05f);
		Assert.True(sprite.color.a < 0.05f);

		Wait(0.45f);
		// Switching the object off and on without running a frame must set alpha back to 0 at
		// once.
		scene.color_fade.gameObject.SetActive(false);
		scene.color_fade.gameObject.SetActive(true);
		Assert.Equal(0, sprite.color.a);
	}

	[Fact]
	public void Services_open_their_addresses_and_answer_from_the_machine()
	{
		Services.Rate_Us("", "com.example.game");
		Services.FB_Share("1", "http://a.example/b c", "p", "n", "c", "d", null);
		Services.FB_Open_Page("123");
		Services.TW_Share("hi there", "u", "r");
		Services.TW_Open_Page("42");
		string opened = output.ToString();
		Assert.Contains("OpenURL: market://details?id=com.example.game", opened);
		Assert.Contains("OpenURL: http://www.facebook.com/dialog/feed?app_id=1&link=http%3a%2f%2fa.example%2fb+c&picture=p&name=n&caption=c&description=d&redirect_uri=http%3a%2f%2fwww.facebook.com", opened);
		Assert.Contains("OpenURL: fb://page/123", opened);
		Assert.Contains("OpenURL: http://twitter.com/intent/tweet?text=hi+there&url=u&related=r&lang=en", opened);
		Assert.Contains("OpenURL: twitter://user?user_id=42", opened);

		CultureInfo culture = CultureInfo.CurrentCulture;
		// The systemLanguage stub turns the culture's two-letter code into its English name, so
		// de-DE gives German. The culture is put back afterwards for the tests that follow.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Assert.Equal("German", Services.Get_System_Language());
		CultureInfo.CurrentCulture = culture;

		Services.Screen_Never_Sleep();
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// The expected value comes from the same query as the internetReachability stub, so the
		// test passes on a machine with or without a network.
		bool online = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
		Assert.Equal(online, Services.Have_Mobile_Internet());
	}
}
