using UnityEngine;

public class GameManagerScript : MonoBehaviour {

	public GameObject Vehicle;
	public static bool checkpointactive;
	public static string checkpointname;
	public static int CurrentCar_active;

	// The race countdown starts by itself once the 5 s intro has played.
	void Start () {
		Invoke ("StartRaceCountdown", 5);
	}

	public void StartRaceCountdown () {
		UIController ui = FindObjectOfType<UIController> ();
		ui.startCutscenePanel.SetActive (false);
		ui.startCountdownPanel.SetActive (true);
	}
}
