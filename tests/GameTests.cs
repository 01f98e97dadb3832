/*
 * Drives the game's scripts through the console host. Most tests clear PlayerPrefs, capture
 * console output and open a scene, then feed typed lines to Program.Run or call scripts directly.
 * They check which objects are active, texts, fills, positions, Time.timeScale, saved prefs and
 * the printed ad and analytics lines. Engine lists, the clock and the game's flags are static, so
 * a test sets the flags it relies on before opening a scene and puts back any it changed. Waits
 * run whole 0.02 s frames, so pairs such as 4.9 and 5.1 s place a timer between them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {

	readonly StringWriter output = new StringWriter ();

	void Open (string scene) {
		// Prefs are cleared before the load so the scene's Start reads every pref as 0.
		PlayerPrefs.DeleteAll ();
		Console.SetOut (output);
		Program.Open (scene);
	}

	static void Run (params string[] lines) => Array.ForEach (lines, Program.Run);
	static bool Shown (string name) => GameObject.Find (name) != null;
	static string TextOf (string name) => GameObject.Find (name).GetComponent<Text> ().text;
	static UIController UI () => GameObject.FindObjectOfType<UIController> ();
	bool Printed (string line) => output.ToString ().Contains (line);

	[Fact]
	public void LevelStartSendsEventAndHidesBanner () {
		Open ("2");
		Assert.True (Printed ("Analytics: LevelStarted2"));
		Assert.True (Printed ("Ad: hide big banner"));
	}

	[Fact]
	public void BriefStartsPlayWithTheTutorialOnlyOnce () {
		// tut is static and set before the load; the second run below keeps whatever the first
		// left, and no tutorial shows then.
		UIController.tut = true;
		Open ("1");
		Run ("UI.HintOk");
		Assert.True (Shown ("InGameUI"));
		Assert.False (Shown ("briefPanel") || Shown ("levelStartPanel"));
		Run ("wait 0.6");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Shown ("TutorialPanel") && Shown ("throttle"));
		// These steps advance while timeScale is 0, when scaled waits never finish, so unscaled
		// time must drive them.
		Run ("wait 3");
		Assert.True (Shown ("airbrakes") && !Shown ("throttle"));
		Run ("wait 3");
		Assert.True (Shown ("tilt") && !Shown ("airbrakes"));
		Run ("wait 3");
		Assert.False (Shown ("TutorialPanel") || Shown ("tilt"));
		Assert.Equal (1, Time.timeScale);

		Open ("1");
		Run ("UI.StartLevel", "wait 1");
		Assert.False (Shown ("TutorialPanel"));
		UI ().MideBriefPanel.SetActive (true);
		Time.timeScale = 0;
		Run ("UI.BriefEndOk");
		Assert.False (Shown ("MideBriefPanel"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void PauseAndResumeUndoEachOther () {
		Open ("1");
		AudioListener listener = GameObject.Find ("Main Camera").GetComponent<AudioListener> ();
		AudioSource tick = GameObject.Find ("TimerTick").GetComponent<AudioSource> ();
		Run ("UI.PauseGame");
		Assert.Equal (0, Time.timeScale);
		Assert.False (listener.enabled || Shown ("InGameUI"));
		Assert.Equal (0, tick.volume);
		Assert.True (Shown ("PausePanel"));
		Assert.True (Printed ("Ad: interstitial 3") && Printed ("Ad: big banner 3"));

		Run ("UI.ResumeGame");
		Assert.Equal (1, Time.timeScale);
		Assert.True (listener.enabled && Shown ("InGameUI"));
		Assert.Equal (1, tick.volume);
		Assert.False (Shown ("PausePanel"));

		Run ("UI.StartLevelsub");
		Assert.Equal (1, Time.timeScale);
		Assert.True (listener.enabled && Shown ("InGameUI") && !Shown ("PausePanel"));
	}

	[Fact]
	public void CoinsAreGivenAndDriftPointsBecomeCoins () {
		Open ("1");
		Run ("UI.GiveCoins 250");
		Assert.Equal ("250", TextOf ("showCoins"));
		Assert.Equal ("250", TextOf ("coinstext"));
		// After 4.9 s of waiting the coins text is still up; 0.2 s more hides it.
		Run ("wait 4.9");
		Assert.True (Shown ("showCoins"));
		Run ("wait 0.2");
		Assert.False (Shown ("showCoins"));

		// 999 direct calls show +999 and pay nothing; the next two carry the count past 1000,
		// adding 1000 coins (250 to 1250) and restarting the text at +1.
		for (int i = 0; i < 999; i++)
			UI ().UpdateDriftPoints ();
		Assert.Equal ("+999", TextOf ("DriftText"));
		Assert.Equal (250, PlayerPrefs.GetInt ("GetCoins"));
		Run ("UI.UpdateDriftPoints", "UI.UpdateDriftPoints");
		Assert.Equal ("+1", TextOf ("DriftText"));
		Assert.Equal ("1250", TextOf ("coinstext"));
	}

	[Fact]
	public void LevelCompleteUnlocksTheNextLevelAndPays () {
		Open ("2");
		Run ("UI.LevelComlete");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Shown ("LevelCompleteP") && !Shown ("InGameUI"));
		Assert.Equal (3, PlayerPrefs.GetInt ("LevelsUnlocked"));
		Assert.True (Printed ("Ad: interstitial 4"));
		// A higher unlocked count set by hand is kept rather than lowered to 3, and the two
		// completions together leave 200 coins.
		PlayerPrefs.SetInt ("LevelsUnlocked", 7);
		Run ("UI.LevelComlete");
		Assert.Equal (7, PlayerPrefs.GetInt ("LevelsUnlocked"));
		Assert.Equal (200, PlayerPrefs.GetInt ("GetCoins"));
	}

	[Fact]
	public void LevelFailedHidesReviveWithoutACheckpoint () {
		GameManagerScript.checkpointname = null;
		Open ("1");
		Run ("UI.LevelFailed");
		Assert.True (Shown ("LevelFailedP") && !Shown ("Revive") && !Shown ("InGameUI"));
		Assert.Equal (0, Time.timeScale);
		Assert.True (Printed ("Ad: interstitial 5"));

		GameManagerScript.checkpointname = "Bridge";
		Open ("1");
		Run ("UI.LevelFailed");
		Assert.True (Shown ("Revive"));
		// Put back so that later tests don't find a checkpoint.
		GameManagerScript.checkpointname = null;
	}

	[Fact]
	public void ReviveReloadsTheLevelOnTheNextFrame () {
		Open ("2");
		UIController before = UI ();
		GameManagerScript.checkpointactive = false;
		// Called directly, so no frame runs: the load stays pending and loading stays shown until
		// the frame below.
		before.RevivePlayer ();
		Assert.True (GameManagerScript.checkpointactive && Shown ("loading"));
		PlayerLoop.Frame (Program.Step);
		Assert.Equal ("2", SceneManager.GetActiveScene ().name);
		Assert.NotSame (before, UI ());
		Assert.False (Shown ("loading"));
	}

	[Fact]
	public void LevelsGoBackToTheMenu () {
		Open ("1");
		Run ("UI.BackToMM", "wait 0.02");
		Assert.Equal ("NewMainMenu", SceneManager.GetActiveScene ().name);
		Assert.True (Shown ("LevelSelection") && Shown ("popup"));

		Open ("1");
		// Scene 1 is still active after 3.9 s, and the menu shows by 4.1 s.
		Run ("UI.LoadNextLevel", "wait 3.9");
		Assert.Equal ("1", SceneManager.GetActiveScene ().name);
		Run ("wait 0.2");
		Assert.True (Shown ("LevelSelection"));
		Assert.Equal (2, PlayerPrefs.GetInt ("ShowInappPopUp"));

		Open ("3");
		// With the clock paused, the popup still shows after 2.1 s, so that delay runs on unscaled
		// time.
		Time.timeScale = 0;
		Run ("UI.GameFinishLoading", "wait 2.1");
		Assert.True (Shown ("popup"));
	}

	[Fact]
	public void CountdownStartsAtOnceOrAfterTheIntro () {
		Open ("1");
		Run ("wait 5.1");
		Assert.True (Shown ("startCountdownPanel") && !Shown ("startCutscenePanel"));

		Open ("1");
		Run ("UI.StartRaceCountdown");
		Assert.True (Shown ("startCountdownPanel") && !Shown ("startCutscenePanel"));
		GameObject.Find ("startCountdownPanel").SetActive (false);
		// After the panel is hidden by hand, 6 s pass the intro's 5 s; the panel stays hidden, so
		// the pending StartRaceCountdown did not run again.
		Run ("wait 6");
		Assert.False (Shown ("startCountdownPanel"));
	}

	[Fact]
	public void SteeringTurnsTheVehicleAndExtraTimeShowsItsPanel () {
		Open ("1");
		Run ("UI.RotateAngelCar 15", "UI.RotateAngelCar -5");
		Assert.Equal (10, GameObject.Find ("Vehicle").transform.eulerAngles.y);
		Run ("UI.IncreaseTimePanel");
		Assert.True (Shown ("IncreaseTime"));
	}

	[Fact]
	public void HangarBrowsesBySwipesAndButtons () {
		Open ("NewMainMenu");
		Transform panel = GameObject.Find ("buttonPanel").transform;
		Image engine = GameObject.Find ("Engine_Bar").GetComponent<Image> ();
		// A 500-pixel drag to the left is a Left swipe; 0.2 s into the 0.5 s timeToLerp, the panel
		// and the engine bar are between aircraft 0 and aircraft 1 (0.3 to 0.6).
		Run ("swipe 600 300 100 300", "wait 0.2");
		Assert.InRange (panel.localPosition.x, -999, -1);
		Assert.InRange (engine.fillAmount, 0.31f, 0.59f);
		Run ("wait 0.4");
		Assert.Equal (-1000, panel.localPosition.x);
		Assert.Equal (0.6f, engine.fillAmount);
		Assert.Equal ("500", TextOf ("Price"));
		Assert.False (Shown ("StartLevel_button"));

		Run ("swipe 100 300 600 300", "wait 0.6");
		Assert.Equal (0, panel.localPosition.x);
		Assert.True (Shown ("StartLevel_button") && !Shown ("coins_Button"));
		Run ("swipe 100 300 600 300", "wait 0.6", "swipe 300 600 300 100", "wait 0.6");
		Assert.Equal (0, panel.localPosition.x);

		// The second MoveLeft comes before the first move ends, and the panel still stops at
		// -1000.
		Run ("Hangar.MoveLeft", "Hangar.MoveLeft", "wait 0.6");
		Assert.Equal (-1000, panel.localPosition.x);
		// With waits between the moves, the panel reaches -2000, the third and last aircraft, and
		// goes no further.
		Run ("Hangar.MoveLeft", "wait 0.6", "Hangar.MoveLeft", "wait 0.6");
		Assert.Equal (-2000, panel.localPosition.x);
		Assert.Equal ("1000", TextOf ("Price"));
		Run ("Hangar.MoveRight", "wait 0.6");
		Assert.Equal (-1000, panel.localPosition.x);
	}

	[Fact]
	public void BuyingAnAircraftTakesItsPriceOnlyWhenCoinsSuffice () {
		Open ("NewMainMenu");
		// Set after the load, so coinstext shows 200 only because BuyCars updates it: 700 - 500
		// leaves 200.
		PlayerPrefs.SetInt ("GetCoins", 700);
		Run ("Hangar.MoveLeft", "wait 0.6", "Hangar.BuyCars");
		Assert.Equal (200, PlayerPrefs.GetInt ("GetCoins"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Cars1"));
		Assert.Equal ("200", TextOf ("coinstext"));
		Assert.True (Shown ("StartLevel_button") && !Shown ("coins_Button"));

		// The third aircraft costs 1000, more than the 200 left, so nothing is taken and it stays
		// unowned.
		Run ("Hangar.MoveLeft", "wait 0.6", "Hangar.BuyCars");
		Assert.True (Shown ("NotEnouhCoins") && Shown ("coins_Button"));
		Assert.Equal (200, PlayerPrefs.GetInt ("GetCoins"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Cars2"));
	}

	[Fact]
	public void UnlockAllOwnsEveryAircraft () {
		Open ("NewMainMenu");
		Run ("Hangar.MoveLeft");
		Assert.True (Shown ("CoinsBuyImages1"));
		Run ("Hangar.UnlockAllcarsSuccessfull");
		for (int i = 0; i < 3; i++)
			Assert.Equal (1, PlayerPrefs.GetInt ("Cars" + i));
		Assert.False (Shown ("CoinsBuyImages1") || Shown ("coins_Button"));
		Assert.True (Shown ("StartLevel_button"));
	}

	[Fact]
	public void ChoosingAnAircraftOpensTheLevelSelection () {
		Open ("NewMainMenu");
		Run ("Hangar.MoveLeft", "Hangar.StartLevel");
		Assert.Equal (1, GameManagerScript.CurrentCar_active);
		Assert.True (Shown ("LevelSelection"));
	}

	[Fact]
	public void UnlockLevelsShowsTheGivenInterstitial () {
		Open ("NewMainMenu");
		Run ("Levels.Consoli1 7");
		Assert.True (Printed ("Ad: interstitial 7"));
	}

	[Fact]
	public void HostRunsTypedLinesAndGoesOnAfterAnError () {
		// The first line fails, but Main prints its message and goes on; it returns when the
		// reader runs out.
		Console.SetIn (new StringReader ("Nobody.Click\nscene 2\nUI.GiveCoins 40\nshow\n"));
		Console.SetOut (output);
		PlayerPrefs.DeleteAll ();
		Program.Main ();
		Assert.True (Printed ("No active object Nobody"));
		Assert.True (Printed ("scene 2, timeScale 1") && Printed ("GetCoins = 40") && Printed ("coinstext text \"40\""));
	}
}
