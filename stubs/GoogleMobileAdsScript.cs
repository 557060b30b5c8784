// A stand-in for the ad service, which can't be had here: no network; an interstitial is "loaded"
// on request and shown at most once.
using UnityEngine;

public class GoogleMobileAdsScript
{
	public static GoogleMobileAdsScript Instance = new GoogleMobileAdsScript();
	bool loaded;

	public void RequestInterstitial() { loaded = true; }

	/// <summary>Shows the loaded interstitial, if there is one, and unloads it.</summary>
	public void ShowInterstitial()
	{
		if (!loaded) return;
		loaded = false;
		Engine.Log("interstitial shown");
	}
}
