using UnityEngine;

public class CarRotate : MonoBehaviour {

	//Turn the vehicle by f degrees about its up axis
	public void Rotate (float f) {
		transform.Rotate (0, f, 0);
	}
}
