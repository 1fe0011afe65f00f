using UnityEngine;

public class Services : MonoBehaviour 
{
	/// <summary>
	/// Rate us button clicked then call this function
	/// </summary>
	public static void Rate_Us(string ios_app_id = "",string android_boundle = "")
	{
		Application.OpenURL("market://details?id="+android_boundle);
	}

	/// <summary>
	/// If your game required Mobile Internet Connecting the use this function
	/// </summary>
	/// <returns><c>true</c>, if have mobile internet was opened, <c>false</c> otherwise.</returns>
	public static bool Have_Mobile_Internet()
	{
		// Returns true for both Wi-Fi and carrier data, not only mobile data.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
		    Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sharing post in user's timeline
	/// </summary>
	/// <param name="AppId">My app identifier.</param>
	/// <param name="link">Link is page which want to share.</param>
	/// <param name="pictureLink">Link is seen image.</param>
	/// <param name="name">Name is seen title.</param>
	/// <param name="caption">Caption is som text.</param>
	/// <param name="description">Description of shared or new progress.</param>
	/// <param name="redirectUri">Redirect URI.</param>
	public static void FB_Share(string AppId, string link, string pictureLink, string name, string caption, string description, string redirectUri) 
	{
		// A null or empty redirect falls back to the default below.
		string FBDIALOG = "http://www.facebook.com/dialog/feed";
		// check redirect uriif it doesn't work
		if(string.IsNullOrEmpty(redirectUri)) 
		{
			redirectUri = "http://www.facebook.com";
		}
		// Every value except AppId is URL-escaped, so AppId must not contain reserved characters.
		Application.OpenURL(FBDIALOG+
		                    "?app_id=" + AppId +
		                    "&link=" + WWW.EscapeURL(link) +
		                    "&picture=" + WWW.EscapeURL(pictureLink) +
		                    "&name=" + WWW.EscapeURL(name) +
		                    "&caption=" + WWW.EscapeURL(caption) +
		                    "&description=" + WWW.EscapeURL(description) +
		                    "&redirect_uri=" + WWW.EscapeURL(redirectUri));
	}

	/// <summary>
	/// Opens the page in FaceBook.
	/// </summary>
	public static void FB_Open_Page(string id_andr_digit = "", string id_ios_name = "")
	{
			Application.OpenURL("fb://page/"+id_andr_digit);
	}

	/// <summary>
	/// Tw the share.
	/// </summary>
	/// <param name="text">Text is message from user</param>
	/// <param name="url">URL is Reference to the page</param>
	/// <param name="related">Related is sharing all his friend</param>
	/// <param name="lang">Lang is default will be use "english"</param>
	public static void TW_Share(string text, string url, string related, string lang = "en") 
	{
		string TWEET = "http://twitter.com/intent/tweet";
		// Each parameter is escaped; lang defaults to "en".
		Application.OpenURL(TWEET + 
		                    "?text=" + WWW.EscapeURL(text) +
		                    "&url=" + WWW.EscapeURL(url) +
		                    "&related=" + WWW.EscapeURL(related) +
		                    "&lang=" + WWW.EscapeURL(lang));
	}

	/// <summary>
	/// Opens the page in twitter.
	/// </summary>
	public static void TW_Open_Page(string id_andr = "", string id_ios = "")
	{
			// ID USER TWITTER
			Application.OpenURL("twitter://user?user_id="+id_andr);
	}

	/// <summary>
	/// Get is system language.
	/// </summary>
	/// <returns>The system language.</returns>
	public static string Get_System_Language()
	{
		// Returns the enum name, such as "English", not an ISO code.
		return Application.systemLanguage.ToString();
	}

	/// <summary>
	/// When screen rests the game don't close.
	/// </summary>
	public static void Screen_Never_Sleep()
	{
		// Stays in effect for the rest of the session unless set back.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
