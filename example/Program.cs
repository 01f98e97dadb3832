// The console host: lays out each scene as Unity would load it from its scene file, runs frames,
// and turns typed lines into clicks, swipes and waits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// Length of one frame, 0.02 s; a typed wait of N seconds runs round(N / 0.02) frames, so wait
	/// 0.6 runs 30.
	/// </summary>
	public const float Step = 1 / 50f;
	static readonly List<GameObject> objects = new List<GameObject> ();
	/// <summary>
	/// Script holders stay inactive until Lay has filled every field, then are activated together.
	/// </summary>
	static readonly List<GameObject> scripts = new List<GameObject> ();

	static Program () {
		// The position in this array is the build index: the menu is 0 and the levels 1 to 3,
		// which Lay's buildIndex test relies on.
		SceneManager.scenes = new[] { "NewMainMenu", "1", "2", "3" };
		SceneManager.sceneLoaded += Lay;
	}

	public static void Main () {
		Open ("NewMainMenu");
		string line;
		// A failing line prints only its message, and the loop goes on until the end of input.
		while ((line = Console.ReadLine ()) != null) {
			try {
				Run (line);
			} catch (Exception e) {
				Console.WriteLine (e.Message);
			}
		}
	}

	// Loads a scene as Play mode does from the editor, then runs its first frame.
	public static void Open (string scene) {
		// Time.timeScale is static, so a scene left paused at 0 would otherwise open frozen.
		Time.timeScale = 1;
		SceneManager.LoadScene (scene);
		// LoadScene only marks the load as pending; this zero-length frame carries it out at its
		// end, destroying the old objects and calling Lay, without moving the clocks.
		PlayerLoop.Frame (0);
		PlayerLoop.Frame (Step);
	}

	public static void Run (string line) {
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		float N (int i) => float.Parse (w [i]);
		switch (w [0]) {
		case "swipe":
			EasyTouch.Drag (N (1), N (2), N (3), N (4));
			PlayerLoop.Frame (Step);
			break;
		case "wait":
			// Math.Round rounds half to even, and a wait under half a frame runs no frame at all.
			for (int i = (int)Math.Round (N (1) / Step); i > 0; i--)
				PlayerLoop.Frame (Step);
			break;
		case "scene":
			Open (w [1]);
			break;
		case "show":
			Show ();
			break;
		default:
			Click (w);
			PlayerLoop.Frame (Step);
			break;
		}
	}

	// A click on a button wired to a public method of the script on the named active object.
	static void Click (string[] w) {
		// A word with no dot throws here, and Main reports it like any other error.
		string[] parts = w [0].Split ('.');
		// Find sees only objects active in the hierarchy, so a hidden object's script can't be
		// clicked.
		GameObject go = GameObject.Find (parts [0]) ?? throw new Exception ("No active object " + parts [0]);
		MonoBehaviour script = go.GetComponent<MonoBehaviour> ();
		MethodInfo method = script.GetType ().GetMethod (parts [1]) ?? throw new Exception ("No method " + w [0]);
		// Each parameter takes the next word, parsed as a float and converted to the parameter's
		// type, so 250 reaches an int parameter as 250.
		object[] args = method.GetParameters ().Select ((p, i) => Convert.ChangeType (float.Parse (w [i + 1]), p.ParameterType)).ToArray ();
		// DoNotWrapExceptions lets the script's own message reach Main; a returned IEnumerator
		// runs as a coroutine over later frames.
		if (method.Invoke (script, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
			script.StartCoroutine (routine);
	}

	static void Show () {
		Console.WriteLine ("scene " + SceneManager.GetActiveScene ().name + ", timeScale " + Time.timeScale);
		foreach (var p in PlayerPrefs.saved)
			Console.WriteLine ("  " + p.Key + " = " + p.Value);
		foreach (GameObject g in objects.Where (g => g && g.activeInHierarchy)) {
			string s = "  " + g.name;
			if (g.GetComponent<Text> ()?.text is string text)
				s += " text \"" + text + "\"";
			if (g.GetComponent<Image> () is Image image)
				s += " fill " + image.fillAmount;
			if (!g.transform.position.Equals (new Vector3 ()))
				s += " position " + g.transform.position;
			if (!g.transform.eulerAngles.Equals (new Vector3 ()))
				s += " rotation " + g.transform.eulerAngles;
			Console.WriteLine (s);
		}
	}

	static GameObject Make (string name, GameObject parent = null) {
		GameObject g = new GameObject (name);
		g.transform.SetParent (parent?.transform);
		objects.Add (g);
		return g;
	}

	// An inactive object holding the script, with an object for each field that the editor fills,
	// named after the field: Text and Image fields shown, GameObject fields shown or hidden as
	// `shown` says, except the names in `flip`.
	static T Add<T> (string name, bool shown, params string[] flip) where T : MonoBehaviour, new() {
		// The holder is inactive while fields are filled, so AddComponent fires no OnEnable before
		// the script's fields are set.
		GameObject holder = Make (name);
		holder.SetActive (false);
		scripts.Add (holder);
		T script = holder.AddComponent<T> ();
		// Parts are root objects, not children of the holder, so they can be active while it is
		// not.
		GameObject Part (string part) {
			GameObject g = Make (part);
			// Hangar passes shown as true, so coins_Button, which is flipped, starts inactive and
			// its unflipped parts start active.
			g.SetActive (shown != flip.Contains (part));
			return g;
		}
		// Only public fields are filled; a GameObject[] field gets three parts named with 0 to 2
		// appended, such as CoinsBuyImages0.
		foreach (FieldInfo f in typeof(T).GetFields ()) {
			if (f.FieldType == typeof(GameObject))
				f.SetValue (script, Part (f.Name));
			else if (f.FieldType == typeof(GameObject[]))
				f.SetValue (script, Enumerable.Range (0, 3).Select (i => Part (f.Name + i)).ToArray ());
			else if (f.FieldType == typeof(Text))
				f.SetValue (script, Make (f.Name).AddComponent<Text> ());
			else if (f.FieldType == typeof(Image))
				f.SetValue (script, Make (f.Name).AddComponent<Image> ());
		}
		return script;
	}

	static void Lay (Scene scene) {
		objects.Clear ();
		if (scene.buildIndex == 0) {
			Add<MMController> ("MainMenu", false);
			Add<PopUpCounter> ("PopUp", false);
			Add<PurchaseCoins> ("Shop", false);
			Add<UnlockLevels> ("Levels", false);
			swipejhaz hangar = Add<swipejhaz> ("Hangar", true, "coins_Button", "NewCarsUnlocked", "CoinsBuyImages0", "CoinsBuyImages1", "CoinsBuyImages2", "CarNames1", "CarNames2");
			hangar.gameObject.AddComponent<AudioSource> ();
			for (int i = 0; i < 3; i++)
				Make ("Aircraft" + i, hangar.Panel);
			// Price sits under coins_Button, so it is hidden whenever that button is.
			Make ("Price", hangar.coins_Button).AddComponent<Text> ();
			// Index i of each array belongs to aircraft i; the prices are strings.
			hangar.Engine = new[] { 0.3f, 0.6f, 0.9f };
			hangar.TopSpeed = new[] { 0.4f, 0.7f, 1f };
			hangar.Armour = new[] { 0.5f, 0.3f, 0.8f };
			hangar.TotalCoins = new[] { "0", "500", "1000" };
			hangar.timeToLerp = 0.5f;
			hangar.Engine_Bar.fillAmount = hangar.Engine [0];
			hangar.TopSpeed_Bar.fillAmount = hangar.TopSpeed [0];
			hangar.Armour_Bar.fillAmount = hangar.Armour [0];
		} else {
			UIController ui = Add<UIController> ("UI", false, "levelStartPanel", "briefPanel", "startCutscenePanel", "TimerTick");
			ui.gameObject.AddComponent<AudioSource> ();
			ui.TimerTick.AddComponent<AudioSource> ();
			ui.showCoins.AddComponent<Text> ();
			Make ("Revive", ui.LevelFailedP);
			Add<GameManagerScript> ("GameManager", true).Vehicle.AddComponent<CarRotate> ();
			GameObject camera = Make ("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<AudioListener> ();
			Add<PurchaseCoins> ("Shop", false);
		}
		// Activation runs every script's OnEnable with the whole scene in place; Start follows on
		// the next frame.
		foreach (GameObject g in scripts)
			g.SetActive (true);
		// Emptied so the next layout does not reactivate these holders.
		scripts.Clear ();
	}
}
