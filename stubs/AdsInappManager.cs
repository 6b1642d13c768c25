// Plain stand-in for the ad networks (Chartboost, Leadbolt) and the store pages (more apps, rate
// us): nothing is shown; each show or load request is logged and kept, in order.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class AdsInappManager : MonoBehaviour
{
	public List<string> requests = new List<string> ();
	// No ad to show unless a test sets these.
	public bool chartboostHasRewardedVideo;
	public bool leadboltVideoAvailable;

	public bool _isChartboostHasRewardedVideo() { return chartboostHasRewardedVideo; }
	public bool isLeadboltVideoAvailable() { return leadboltVideoAvailable; }
	public void showChartboostInterstitial() { Request (); }
	public void loadChartboostInterstitial() { Request (); }
	public void showChartboostVideo() { Request (); }
	public void showLeadboltInterstitial() { Request (); }
	public void loadLeadboltInterstitial() { Request (); }
	public void showLeadboltVideo() { Request (); }
	public void showMoreApps() { Request (); }
	public void showRateUs() { Request (); }

	private void Request([CallerMemberName] string request = null)
	{
		Debug.Log ("Ads: " + request);
		requests.Add (request);
	}
}
