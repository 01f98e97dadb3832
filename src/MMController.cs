using UnityEngine;
using UnityEngine.UI;

public class MMController : MonoBehaviour {

	//Set by a level to open the level selection as soon as the menu starts
	public static bool DirectLS;
	public Text coinstext;
	public GameObject LevelSelection;

	void Start () {
		UpdateCoins ();
		if (DirectLS) {
			DirectLS = false;
			TransportMissionActive ();
		}
	}

	public void UpdateCoins () {
		coinstext.text = PlayerPrefs.GetInt ("GetCoins").ToString ();
	}

	//Show the level selection
	public void TransportMissionActive () {
		LevelSelection.SetActive (true);
	}
}
