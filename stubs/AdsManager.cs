// Stand-in for the ad service: it shows no ad and only prints a line for each call.
using UnityEngine;

public class AdsManager {

	public static AdsManager Instance = new AdsManager ();

	public void ShowInterstitial (int id) {
		Debug.Log ("Ad: interstitial " + id);
	}

	public void ShowBigBanner (int id) {
		Debug.Log ("Ad: big banner " + id);
	}

	public void HideBigBanner () {
		Debug.Log ("Ad: hide big banner");
	}
}
