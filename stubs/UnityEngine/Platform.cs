// Stand-in for the Unity engine's platform services: links, logs and achievements are printed on
// standard output, saved preferences go to a file, and the screen, network and language come from
// the host and this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Web;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate;

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		/// <summary>
		/// Reachable through the local network when an interface other than loopback is up.
		/// </summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
					? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			}
		}

		/// <summary>
		/// The language of the current culture, Unknown where it has none of the listed ones.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "iv" ? "" : new CultureInfo(CultureInfo.CurrentCulture.TwoLetterISOLanguageName).EnglishName;
				return Enum.TryParse(language, out SystemLanguage result) ? result : SystemLanguage.Unknown;
			}
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	/// <summary>
	/// Kept in a file of key=value lines; the host may point path elsewhere.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Read()
		{
			return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static int GetInt(string key)
		{
			return Read().TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> all = Read();
			all[key] = value;
			File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// No player is signed in to the achievement service, so every report answers false.
	/// </summary>
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("ReportProgress: " + achievementID + " " + progress + " (no player signed in)");
			callback(false);
		}
	}

	public static class WWW
	{
		public static string EscapeURL(string s)
		{
			return HttpUtility.UrlEncode(s);
		}
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}
	}

	public enum AndroidActivityIndicatorStyle
	{
		Small
	}
}
