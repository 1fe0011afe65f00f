// Stand-in for the TGSDK ad service, which can't be had here: no network and no ad. An ad that is
// shown counts as watched one frame later: its reward callback, then its close callback.
using System;
using UnityEngine;

namespace Together
{
	public static class TGSDK
	{
		public static Action<string> AdRewardSuccessCallback;
		public static Action<string> AdCloseCallback;
		static bool initialized, preloaded;

		internal static void Reset()
		{
			initialized = preloaded = false;
			AdRewardSuccessCallback = AdCloseCallback = null;
		}

		public static void Initialize(string appId, string channelId)
		{
			initialized = true;
			Console.WriteLine("TGSDK: initialized " + appId);
		}

		public static void PreloadAd()
		{
			preloaded = initialized;
			Console.WriteLine("TGSDK: ad preloaded");
		}

		/// <summary>
		/// True only after a preload that no ShowAd has used yet.
		/// </summary>
		public static bool CouldShowAd(string sceneId)
		{
			return preloaded;
		}

		public static void ShowAd(string sceneId)
		{
			if (!preloaded)
				return;
			preloaded = false;
			Console.WriteLine("TGSDK: showing ad " + sceneId);
			PlayerLoop.Later(() =>
			{
				AdRewardSuccessCallback?.Invoke(sceneId);
				AdCloseCallback?.Invoke(sceneId);
			});
		}
	}
}
