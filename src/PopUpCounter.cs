using UnityEngine;

public class PopUpCounter : MonoBehaviour {

	//Set by a level so the menu shows the popup when it starts
	public static bool ispopupshow;
	public GameObject popup;

	void Start () {
		if (ispopupshow) {
			ispopupshow = false;
			popup.SetActive (true);
		}
	}
}
