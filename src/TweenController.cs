using UnityEngine;

/// <summary>
/// Holds an isForward flag for other code; its own handlers do nothing.
/// </summary>
public class TweenController : MonoBehaviour {

	public bool isForward;

	// Use this for initialization
	void Start () {

	}

	void OnEnable()
	{
		if (gameObject.GetComponent<TweenPosition>()) {
		
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
