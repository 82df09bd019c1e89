using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades run on unscaled time, so they go on while the game is paused.
/// </summary>
public class FaderScript : MonoBehaviour {

	public CanvasGroup fader;
	public float duration;

	public void FadeInPanel(CanvasGroup group) {
		group.gameObject.SetActive (true);
		StartCoroutine (Run (group, 0, 1, null));
	}

	public void FadeOutPanel(CanvasGroup group) {
		FadeOutPanel (group, null);
	}

	/// <summary>
	/// Hides the panel once faded out, with its alpha back at 1 for the next time it shows, then
	/// calls back.
	/// </summary>
	public void FadeOutPanel(CanvasGroup group, Action callback) {
		StartCoroutine (Run (group, 1, 0, () => {
			group.gameObject.SetActive (false);
			group.alpha = 1;
			if (callback != null) {
				callback ();
			}
		}));
	}

	/// <summary>
	/// Fades the screen to black, calls back in the middle, and fades back.
	/// </summary>
	public void Fade(Action middle) {
		fader.gameObject.SetActive (true);
		StartCoroutine (Run (fader, 0, 1, () => {
			middle ();
			StartCoroutine (Run (fader, 1, 0, () => fader.gameObject.SetActive (false)));
		}));
	}

	IEnumerator Run(CanvasGroup group, float from, float to, Action end) {
		for (float timer = 0; timer < duration; timer += Time.unscaledDeltaTime) {
			group.alpha = Mathf.Lerp (from, to, timer / duration);
			yield return null;
		}
		group.alpha = to;
		if (end != null) {
			end ();
		}
	}
}
