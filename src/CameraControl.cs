using UnityEngine;

public class CameraControl : MonoBehaviour {

	/// <summary>
	/// Half the visible world width.
	/// </summary>
	public float screenWidth;

	void Awake() {
		Camera cam = GetComponent<Camera> ();
		screenWidth = cam.orthographicSize * cam.aspect;
	}
}
