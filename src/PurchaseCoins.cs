using UnityEngine;

public class PurchaseCoins : MonoBehaviour {

	public GameObject NotEnouhCoins;
	public GameObject IncreaseTime;

	//Show or hide the buy more time panel
	public void IncreaseTimeAct (bool show) {
		IncreaseTime.SetActive (show);
	}
}
