/*
 * Moves this UI element vertically from its starting anchored position with a spring-like bounce,
 * and restarts from that position whenever it is enabled or the application pauses.
 */
using UnityEngine;
using System.Collections;

public class UIMove : MonoBehaviour {

	public float speed;
	public float G;
	public float F;

	RectTransform rec;
	float x;
	float y;
	IEnumerator run;
	float coppySpeed;


	void Awake() {
		rec = GetComponent<RectTransform> ();
		x = rec.anchoredPosition.x;
		y = rec.anchoredPosition.y;
	}

	void OnEnable() {
		run = StartLerp ();
		StartCoroutine (run);
	}

	IEnumerator StartLerp () {
		coppySpeed = speed;

		rec.anchoredPosition = new Vector2 (x, y);
		while (true) {
			// G is a constant pull, and F scales a pull proportional to the offset from the start
			// y.
			coppySpeed -= (G + (rec.anchoredPosition.y - y)*F) * Time.deltaTime;

			rec.anchoredPosition = new Vector2(x, rec.anchoredPosition.y + coppySpeed * Time.deltaTime);
			yield return null;
		}

	}

	void OnApplicationPause() {
		rec.anchoredPosition = new Vector2 (x, y);
		coppySpeed = speed;
	}
}
