/*
 * Runs the vehicle selection carousel in the main menu. EasyTouch swipes or button calls step
 * currentIndex by one, attach a TweenPosition that offsets the card panel 1000 units, and copy the
 * index into the static aircraftIndex. Each step calls Show_Statistics, which puts the old and new
 * car's Engine, TopSpeed and Armour values into lists that FixedUpdate lerps into the three fill
 * bars over timeToLerp seconds. Ownership is kept in PlayerPrefs keys "Cars"+index, and index 0
 * always shows the start button. canMove blocks new moves until ChangePos removes the tween after
 * 0.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class swipejhaz : MonoBehaviour {
	//Instance of the currentIndex
	public static int aircraftIndex = 0;

	//Assigned in editor mode
	public GameObject buttonPanel;
	public GameObject start;

	//Default Index
	public int currentIndex = 0;

	//For Left and Right Skip Buttons
	public GameObject leftbutton;
	public GameObject rightbutton;

	//Main Menu Game Object
	public GameObject MainMenuController;

	public float[] Engine;
	public float[] TopSpeed;
	public float[] Armour;


	//Progress Bar
	public Image Engine_Bar;
	public Image TopSpeed_Bar;
	public Image Armour_Bar;

	private bool toLerp = false;
	public float timeToLerp;
	/// <summary>
	/// Set together with toLerp by Show_Statistics; FixedUpdate measures the fill progress from
	/// this time.
	/// </summary>
	private float timeStartedLerping;



	public int MaxLevelUnlocked;
	/// <summary>
	/// Number of cards, read from Panel's child count on each enable; MoveLeft stops at
	/// Iterations-1.
	/// </summary>
	public int Iterations;
	public GameObject Panel;
	MMController mainmenu;
	public GameObject StartLevel_button;
	/// <summary>
	/// Prices stored as text and parsed with int.Parse in BuyCars, so a non-numeric entry throws.
	/// The array length also sets how many Cars keys UnlockAllcarsSuccessfull writes.
	/// </summary>
	public string[] TotalCoins;
	public GameObject[] CoinsBuyImages;
	public GameObject coins_Button;
	public GameObject[] CarNames;
	public GameObject NewCarsUnlocked;
	AudioSource audioSource;
	/// <summary>
	/// Cleared when a move starts and set again by ChangePos, so swipes during a slide are ignored.
	/// </summary>
	private bool canMove = true;
	Vector3 origPos, pos;



	/// <summary>
	/// Both lists hold three entries, in Engine, TopSpeed, Armour order; FixedUpdate reads indexes
	/// 0 to 2, so they are filled before toLerp is set.
	/// </summary>
	public List<float> initialValue = new List<float>();
	public List<float> finalValue = new List<float>();
	//Swipeing Buttons have started to Function
	void OnEnable () {
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		Iterations = Panel.transform.childCount;
		audioSource = GetComponent<AudioSource>();
	}

	//Disable the Touch Event
	void OnDisable()
	{
		// Removing a handler that is not subscribed leaves the event unchanged, so the second call
		// from OnDestroy has no effect.
		UnsubscribeEvent();
	}

	//Destroy the Touch Event
	void OnDestroy()
	{
		UnsubscribeEvent();
	}

	//Unsbscribe the Touch Event
	void UnsubscribeEvent()
	{
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}

	//Start Method of the scipt 
	void Start(){
		//Default Value
		aircraftIndex = 0;

		currentIndex = 0;

		mainmenu = GameObject.FindObjectOfType<MMController>();
	}


	//For Tweaking Purposes Start
	void On_SwipeStart(Gesture gesture){
		origPos = buttonPanel.transform.position;
		pos = new Vector3 (origPos.x - 280, origPos.y, origPos.y);
	}


	//During Swipe
	void On_Swipe(Gesture gesture){
		Vector3 Swipe = gesture.GetTouchToWordlPoint(5);
	}

	IEnumerator lockeddestroy()
	{
		yield return new WaitForSeconds(3);
		PlayerPrefs.SetInt("locked", 0);
	}
	//At the completion of swipe 
	void On_SwipeEnd (Gesture gesture) {

		float swipeAngle = gesture.GetSwipeOrDragAngle();

		// Compares the swipe enum by name: a right swipe calls MoveRight, which lowers the index,
		// and a left swipe raises it.
		if (gesture.swipe.ToString() == "Right") {
			MoveRight();
		} 
		if (gesture.swipe.ToString() == "Left") {
			MoveLeft();

		}
	}

	//Move Screen to Left
	public void MoveLeft(){

		if (canMove) {
			if (!audioSource.isPlaying) {
				audioSource.Play();
				print ("Play");
			}
			// Upper bound: with 5 cards, a move from index 4 does nothing, and a move from 2 goes
			// to 3.
			if (currentIndex < Iterations-1) {
				canMove = false;
				buttonPanel.AddComponent<TweenPosition> ();
				buttonPanel.GetComponent<TweenPosition> ().duration = 0.5f;
				buttonPanel.GetComponent<TweenPosition> ().from = buttonPanel.transform.localPosition;
				buttonPanel.GetComponent<TweenPosition> ().steeperCurves = false;
				buttonPanel.GetComponent<TweenPosition> ().to = new Vector3 (buttonPanel.transform.localPosition.x - 1000, buttonPanel.transform.localPosition.y, buttonPanel.transform.localPosition.z);
				buttonPanel.GetComponent<TweenPosition> ().PlayForward ();

				gameObject.GetComponent<AudioSource> ().Play ();

				// ChangePos removes this tween after its 0.5 s duration, so the next move adds a
				// new one and GetComponent does not pick up the old one.
				StartCoroutine ("ChangePos");
				currentIndex = currentIndex + 1;
				aircraftIndex = currentIndex;
				// Passes the old index as PreviousIndex so the bars animate from the old car's
				// stats to the new one's.
				Show_Statistics(currentIndex,currentIndex-1);
			}
		}



	}

	//Move Screen to Right
	public void MoveRight(){
		if (canMove) {
			if (!audioSource.isPlaying) {
				print ("Play");
			}

			// Lower bound: index 0 cannot move further right.
			if (currentIndex > 0 ) {
				canMove = false;
				gameObject.GetComponent<AudioSource> ().Play ();
				buttonPanel.AddComponent<TweenPosition> ();
				buttonPanel.GetComponent<TweenPosition> ().duration = 0.5f;
				buttonPanel.GetComponent<TweenPosition> ().from = buttonPanel.transform.localPosition;
				buttonPanel.GetComponent<TweenPosition> ().steeperCurves = false;
				buttonPanel.GetComponent<TweenPosition> ().to = new Vector3 (buttonPanel.transform.localPosition.x + 1000, buttonPanel.transform.localPosition.y, buttonPanel.transform.localPosition.z);
				StartCoroutine ("ChangePos");
				currentIndex = currentIndex - 1;
				aircraftIndex = currentIndex;
				Show_Statistics(currentIndex,currentIndex+1);
			}
		}
	}
	public void StartLevel()
	{
		GameManagerScript.CurrentCar_active = currentIndex;
		FindObjectOfType<MMController> ().TransportMissionActive();
	}

	//ChangePosition Coroutines
	private IEnumerator ChangePos(){

		// Matches the 0.5 s tween duration set in MoveLeft and MoveRight.
		yield return new WaitForSeconds (0.5f);
		Destroy (buttonPanel.GetComponent<TweenPosition> ());
		canMove = true;
	}
	public void UnlockAllcarsSuccessfull()
	{
		// Writes one Cars key for each TotalCoins entry, index 0 included.
		for (int i = 0; i < TotalCoins.Length; i++) {
			PlayerPrefs.SetInt ("Cars" + i, 1);
		}
		coins_Button.SetActive (false);
		NewCarsUnlocked.SetActive (true);
		StartCoroutine (newcar ());
		StartLevel_button.SetActive (true);
		for (int i = 0; i < CoinsBuyImages.Length; i++) {
			
				CoinsBuyImages[i].SetActive (false);

		}

	}
	public void BuyCars()
	{
		
		int coins = PlayerPrefs.GetInt ("GetCoins", 0);
		// Example: with 1500 coins and a price of "1200", 300 coins remain and Cars+index is
		// marked owned; with 1000 coins the not-enough-coins popup opens instead.
		if (coins >= int.Parse(TotalCoins [currentIndex])) {
			PlayerPrefs.SetInt ("GetCoins", PlayerPrefs.GetInt ("GetCoins") - int.Parse(TotalCoins [currentIndex]));
			PlayerPrefs.SetInt ("Cars" + currentIndex, 1);
			FindObjectOfType<MMController> ().UpdateCoins ();
			coins_Button.SetActive (false);
			NewCarsUnlocked.SetActive (true);
			StartCoroutine (newcar ());
			StartLevel_button.SetActive (true);
			for (int i = 0; i < CoinsBuyImages.Length; i++) {
				CoinsBuyImages[i].SetActive (false);
			}
		} else {
			FindObjectOfType <PurchaseCoins> ().NotEnouhCoins.SetActive (true);
		}

	}
	IEnumerator newcar(){
		yield return new WaitForSeconds (1f);
		NewCarsUnlocked.SetActive (false);
	}

	/// <summary>
	/// Both indexes have to be valid in Engine, TopSpeed and Armour. Moves keep them within 0 to
	/// Iterations-1, so those arrays need at least Iterations entries.
	/// </summary>
	void Show_Statistics(int CurrentIndex, int PreviousIndex){
		initialValue.Clear ();
		initialValue.Add (Engine[PreviousIndex]);
		initialValue.Add (TopSpeed[PreviousIndex]);
		initialValue.Add (Armour[PreviousIndex]);


		finalValue.Clear ();
		finalValue.Add (Engine[CurrentIndex]);
		finalValue.Add (TopSpeed[CurrentIndex]);
		finalValue.Add (Armour[CurrentIndex]);


		timeStartedLerping = Time.time;
		toLerp = true;
		



		for (int i = 0; i < CoinsBuyImages.Length; i++) {
			// Only the current car's image can show, and only when it is not index 0 and not
			// owned; every other image is hidden.
			if (i == currentIndex && currentIndex != 0) {
				if (PlayerPrefs.GetInt ("Cars" + currentIndex, 0) == 0) {
					CoinsBuyImages [i].SetActive (true);
				}
			}else{
				CoinsBuyImages [i].SetActive (false);
			}
		}


		for (int i = 0; i < CarNames.Length; i++) {
			if (i == currentIndex) {
				CarNames [i].SetActive (true);
			} else {
				CarNames [i].SetActive (false);
			}
		}



		// Index 0 and owned cars get the start button; an unowned car gets the buy button labelled
		// with its TotalCoins price.
		if (currentIndex != 0) {
			if (PlayerPrefs.GetInt ("Cars" + currentIndex, 0) == 0) {
				coins_Button.SetActive (true);
				StartLevel_button.SetActive (false);
				coins_Button.transform.GetChild (0).transform.GetComponent<Text>().text = TotalCoins [currentIndex];
			} else {
				coins_Button.SetActive (false);
				StartLevel_button.SetActive (true);
			}
		} else {
			coins_Button.SetActive (false);
			StartLevel_button.SetActive (true);
		}
	}


	void FixedUpdate(){
		if (toLerp) {
			float timeSinceStarted = Time.time - timeStartedLerping;
			// Example: with timeToLerp at 0.5, 0.25 s after the start gives 0.5, halfway between
			// the old and new value. Mathf.Lerp clamps, so values past 1 hold the final fill until
			// the flag clears.
			float percentageComplete = timeSinceStarted / timeToLerp;

			Engine_Bar.fillAmount = Mathf.Lerp (initialValue [0], finalValue [0], percentageComplete);
			TopSpeed_Bar.fillAmount = Mathf.Lerp (initialValue [1], finalValue [1], percentageComplete);
			Armour_Bar.fillAmount = Mathf.Lerp (initialValue [2], finalValue [2], percentageComplete);


			if (percentageComplete >= 1) {
				toLerp = false;
			}
		}
	}




}
