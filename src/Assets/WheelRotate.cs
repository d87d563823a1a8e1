/*
 * Turns its object one full turn per second of scaled time about its x axis.
 */
using UnityEngine;

public class WheelRotate : MonoBehaviour {

	void Update () {
		transform.Rotate (Time.deltaTime * 360f, 0, 0);
	}
}
