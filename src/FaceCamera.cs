/*
 * Turns this object every frame so it looks at the main camera.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {
	void Update () {
		transform.LookAt(Camera.main.transform);
	}
}
