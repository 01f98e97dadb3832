/*
 * Drives the in-level menus: it toggles panels, freezes and restores Time.timeScale for pause,
 * tutorial and end screens, and loads scenes for restart, menu return and the next step. Start
 * caches the GameManagerScript and the vehicle's CarRotate, which RotateAngelCar and
 * StartRaceCountdown need later. Coins live in the GetCoins PlayerPrefs key; drift points,
 * GiveCoins and level completion add to it, and UpdateCoins redraws the label. Coroutines that use
 * real-time waits keep running while timeScale is 0, and HideBigBannerCoroutine clears the banner
 * on start, resume and every scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class UIController : MonoBehaviour
{	

	//GameObject declaration section start//

	public GameObject InGameUI, PausePanel, LevelCompleteP, LevelFailedP, startCutscenePanel, startCountdownPanel,briefPanel, levelStartPanel, PauseButton, MideBriefPanel, loading, TimerTick, TutorialPanel, tilt, airbrakes,throttle;
	public Text coinstext;
	public int nextlevel;
	public GameObject extraTime;
	public float direction;
	GameManagerScript gm;
	/// <summary>
	/// Static, so it keeps its value across scene reloads; the first tutorial run clears it, so the
	/// tutorial shows once per app run.
	/// </summary>
	public static bool tut = true;
	public GameObject RewardVideoPOpup;
	public GameObject VideoNotAvalible;
	//declaration section end//

	//Start
	void Start ()
	{
		nextlevel = PlayerPrefs.GetInt ("NextLevel");
		Analytics.CustomEvent("LevelStarted"+SceneManager.GetActiveScene().name);
		gm = FindObjectOfType<GameManagerScript> ();
		// Needs gm.Vehicle to exist when Start runs; RotateAngelCar uses this cached component and
		// fails if Start has not run yet.
		cr = gm.Vehicle.GetComponent<CarRotate> ();

		StartCoroutine("HideBigBannerCoroutine");

	}

	public void UpdateCoins() {
		coinstext.text = PlayerPrefs.GetInt ("GetCoins").ToString();
	}

	IEnumerator Notavail()
	{
		// Real-time wait, so the message still hides while timeScale is 0.
		yield return new WaitForSecondsRealtime (1);
		VideoNotAvalible.SetActive (false);
	}


	CarRotate cr;
	public void RotateAngelCar(float f)
	{
		
		cr.Rotate (f);
	}

	public void IncreaseTimePanel()
	{
		FindObjectOfType<PurchaseCoins> ().IncreaseTimeAct (true);
	}


	float t;
	int score_temp;
	public Text DriftText;
	/// <summary>
	/// Each call in which the check passes adds one point and shows it; when the counter reaches
	/// exactly 1000, that amount is added to GetCoins and the counter resets, so the thousandth
	/// call banks 1000 coins.
	/// </summary>
	public void UpdateDriftPoints(){
			t = 0.1f * Time.deltaTime;
			if (t != 2) {
				score_temp++;
				DriftText.text = "+" + score_temp;
				t = 0;
					if (score_temp == 1000) {
					PlayerPrefs.SetInt("GetCoins", PlayerPrefs.GetInt("GetCoins")+score_temp);
					UpdateCoins ();
						score_temp = 0;
					}
		}
	}

	public GameObject showCoins;
	public void GiveCoins(int c){
		PlayerPrefs.SetInt ("GetCoins", PlayerPrefs.GetInt ("GetCoins") + c);
		showCoins.GetComponent<Text> ().text = c.ToString();
		UpdateCoins ();
		showCoins.SetActive (true);
		StartCoroutine ("HideShowCoins");
	}

	//Wait for a few seconds and dissable the show Coins Game Object
	IEnumerator HideShowCoins(){
		// Scaled wait: while timeScale is 0, for example on the pause or end panels, the popup
		// stays up until time runs again.
		yield return new WaitForSeconds (5f);
		showCoins.SetActive (false);
	}

	public void RevivePlayer()
	{
		// Static, so the flag is still set in the scene that Restart reloads.
		GameManagerScript.checkpointactive = true;
		Restart ();
	}
		public GameObject CheckPointUi;

	//Close brief start the game
	public void HintOk()
	{
		GetComponent<AudioSource> ().Play ();
		StartLevel ();
		briefPanel.SetActive (false);
	}

	//Start the Level
	public void StartLevel()
	{

		GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1;

		InGameUI.SetActive (true);

		// Skips the tutorial when no panel is assigned.
		if (tut == true && TutorialPanel != null) {
			StartCoroutine (Tutorial ());
		}

		levelStartPanel.SetActive (false);
	}

	IEnumerator Tutorial(){
		// Cleared before the first yield, so a repeat StartLevel during the half-second delay
		// cannot start a second run.
		tut = false;
		yield return new WaitForSecondsRealtime (0.5f);

		// Freezes gameplay while three hints show for 3 real seconds each, about 9.5 s in all with
		// the lead-in; scaled waits would never finish at timeScale 0.
		Time.timeScale = 0;
		TutorialPanel.SetActive (true);
		throttle.SetActive (true);
		yield return new WaitForSecondsRealtime (3);
		throttle.SetActive (false);

		airbrakes.SetActive (true);
		yield return new WaitForSecondsRealtime (3);
		airbrakes.SetActive (false);

		tilt.SetActive (true);
		yield return new WaitForSecondsRealtime (3);
		tilt.SetActive (false);


		TutorialPanel.SetActive (false);
		Time.timeScale = 1;
	}

	public void StartLevelsub()
	{

		// The pause steps are undone at once, so the method ends with time at 1, the listener
		// enabled, InGameUI shown and PausePanel hidden.
		Time.timeScale = 0;
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioListener> ().enabled = false;
		InGameUI.SetActive (false);

		PausePanel.SetActive (true);

		Time.timeScale = 1;
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioListener> ().enabled = true;
		InGameUI.SetActive (true);


		PausePanel.SetActive (false);
	}

	//Pause the Level
	public void PauseGame()
	{
		GetComponent<AudioSource>().Play();
		Time.timeScale = 0;
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioListener> ().enabled = false;
		InGameUI.SetActive (false);
		PausePanel.SetActive (true);
		// TimerTick is optional; its sound is muted here and set back to full volume in
		// ResumeGame.
		if (TimerTick)
			TimerTick.GetComponent<AudioSource> ().volume = 0;
		StartCoroutine(PauseAd());
		Analytics.CustomEvent("Level"+ SceneManager.GetActiveScene().buildIndex + ": PauseClicked");
	}

	//Consoli Ads
	public IEnumerator PauseAd(){
		yield return new WaitForSeconds (0f);
		AdsManager.Instance.ShowInterstitial (3);
		AdsManager.Instance.ShowBigBanner (3);
		Debug.Log ("Pause");
	}


	public IEnumerator HideBigBannerCoroutine(){
		AdsManager.Instance.HideBigBanner();
		yield return new WaitForSeconds (0f);
	}
	//Resume the Game
	public void ResumeGame()
	{
		StartCoroutine("HideBigBannerCoroutine");
		GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1;
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioListener> ().enabled = true;
		InGameUI.SetActive (true);
		PausePanel.SetActive (false);
		if (TimerTick)
			TimerTick.GetComponent<AudioSource> ().volume = 1;

	}

	public void Restart()
	{
		StartCoroutine("HideBigBannerCoroutine");
		GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1;
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
		// SceneManager.LoadScene finishes in the next frame, so the loading panel is still
		// activated in the current scene.
		loading.SetActive (true);
	}

	public void BackToMM()
	{
		StartCoroutine("HideBigBannerCoroutine");
		loading.SetActive (true);
		GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1;
		MMController.DirectLS = true;
		PopUpCounter.ispopupshow = true;
		MMController.DirectLS = true;
		// The static flags set above persist into the loaded scene at build index 0.
		SceneManager.LoadScene (0);
	}

	public void LoadNextLevel()
	{
		StartCoroutine("HideBigBannerCoroutine");
		loading.SetActive (true);
		Time.timeScale = 1;
		StartCoroutine ("Loading");
	
	}

	public IEnumerator Loading(){
		// Waits 4 real seconds with the loading panel up, then sets the static flags and loads
		// build index 0.
		yield return new WaitForSecondsRealtime (4f);

		MMController.DirectLS = true;
		PopUpCounter.ispopupshow = true;
		SceneManager.LoadScene (0);
		// The counter defaults to 1 when unset, so the first increment stores 2.
		PlayerPrefs.SetInt ("ShowInappPopUp", PlayerPrefs.GetInt ("ShowInappPopUp", 1) + 1);
	}


	//Loading Ads
	public IEnumerator loading1Ad(){
		yield return new WaitForSeconds (0f);
		Debug.Log ("Loading 1");
	}

	public IEnumerator GameFinishLoading(){
		loading.SetActive (true);

		yield return new WaitForSecondsRealtime (2f);

		MMController.DirectLS = true;
		PopUpCounter.ispopupshow = true;
		SceneManager.LoadScene ("NewMainMenu");
		PlayerPrefs.SetInt ("ShowInappPopUp", PlayerPrefs.GetInt ("ShowInappPopUp", 1) + 1);
	}

	// Level Complete methods
	public void LevelComlete()
	{
		Debug.Log ("UiComplete");
		Time.timeScale = 0;
		LevelCompleteP.SetActive (true);
		InGameUI.SetActive (false);
		StartCoroutine (GameplayAd ());

		// The scene name must parse as an integer, or int.Parse throws. Example: in scene "5" with
		// LevelsUnlocked at 5, the value becomes 6; if it is already 7, or 30 or more, it stays.
		if ((PlayerPrefs.GetInt ("LevelsUnlocked") <= int.Parse (SceneManager.GetActiveScene ().name)) && PlayerPrefs.GetInt ("LevelsUnlocked") < 30) {
			PlayerPrefs.SetInt ("LevelsUnlocked", (int.Parse (SceneManager.GetActiveScene ().name) + 1));
			print ("Levels after 10 " + PlayerPrefs.GetInt ("LevelsUnlocked"));
		}
		// Flat 100-coin reward, given whether or not a level was unlocked; the coins label is not
		// redrawn here.
		PlayerPrefs.SetInt ("GetCoins", PlayerPrefs.GetInt ("GetCoins") + 100);

		//Game Analytics
		Analytics.CustomEvent("LevelComplete"  + SceneManager.GetActiveScene().name);

	}
	//Level Fail methods
	public void LevelFailed()
	{
		Time.timeScale = 0;
		LevelFailedP.SetActive (true);
		if (GameManagerScript.checkpointname == null)
			GameObject.Find ("Revive").SetActive (false);
		InGameUI.SetActive (false);
		StartCoroutine (GameplayAdFail ());
		Analytics.CustomEvent("LevelFailed"  + SceneManager.GetActiveScene().name);
	}

	public IEnumerator GameplayAd(){
		yield return new WaitForSeconds (0f);
		AdsManager.Instance.ShowInterstitial (4);
		AdsManager.Instance.ShowBigBanner (4);
		Debug.Log ("Pause");
	}
	public IEnumerator GameplayAdFail(){
		yield return new WaitForSeconds (0f);
		AdsManager.Instance.ShowInterstitial (5);
		AdsManager.Instance.ShowBigBanner (5);
		Debug.Log ("Pause");
	}


	public void BriefEndOk()
	{
		MideBriefPanel.SetActive (false);
		Time.timeScale = 1;
	}

	public void StartRaceCountdown()
	{
		// Cancels any pending Invoke of the countdown on the manager and runs it now, so it starts
		// once, without the delay.
		gm.CancelInvoke ("StartRaceCountdown");
		gm.StartRaceCountdown ();
	}
}
