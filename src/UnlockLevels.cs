/*
 * Shows an AdsManager interstitial for the ad number the caller passes in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockLevels : MonoBehaviour {

	public int LevelsUnlocked;

	public void Consoli1(int ad){
		AdsManager.Instance.ShowInterstitial (ad);

	}
}
