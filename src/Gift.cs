using UnityEngine;
using Together;

/// <summary>
/// The gift button of the game-over menu: a watched ad gives 30 crystals, and the gift stays
/// hidden until the next game over.
/// </summary>
public class Gift : MonoBehaviour 
{
	public GameManager g_manager;

	public void Show_Advertisement_B()
	{
		if (TGSDK.CouldShowAd ("YOUR_TGSDK_AD_SCENE_ID"))
		{
			TGSDK.ShowAd ("YOUR_TGSDK_AD_SCENE_ID");
		}

		TGSDK.AdRewardSuccessCallback = (ret) =>
		{
			g_manager.Add_Crystall (30);
			gameObject.SetActive (false);
		};
	}

	public void Reset()
	{
		gameObject.SetActive (true);
	}
}
