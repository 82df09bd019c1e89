/*
 * Pausing sets the pause state, clears pending drag input, fades the pause panel in and freezes
 * scaled time. Resuming reverses each step and may show an interstitial. The home button resets
 * the balls, then resets the grid and canvas inside the fade callback.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {

	public CanvasGroup group;

	public void Reset() {
		SetActive (false);
	}

	public	void PauseGame() {
		MainState.state = MainState.State.Pause;
		MainAudio.Main.PlaySound (TypeAudio.Click);
		MainObjControl.Instance.drag.ResetTouch();
		MainCanvas.Main.faderScript.FadeInPanel(group);
		Time.timeScale=0;
	}

	public void UnPause()
    {
		MainState.state = MainState.State.Ingame;
		MainAudio.Main.PlaySound (TypeAudio.Click);
        AdsController.Instance.ShowInterstitial(0);
        MainCanvas.Main.faderScript.FadeOutPanel(group);
        MainObjControl.Instance.drag.ResetTouch();
        Time.timeScale=1;
	}

	public void HomeButton() {
		MainAudio.Main.PlaySound (TypeAudio.Click);
		// Normal time is restored first, so leaving from the pause panel does not carry a frozen
		// timeScale into the home screen.
		Time.timeScale = 1;
        AdsController.Instance.ShowInterstitial(0);
		MainObjControl.Instance.ballCtr.Reset ();
		MainCanvas.Main.faderScript.Fade (middleHome);
	}

	void middleHome() {
		MainObjControl.Instance.grid.Reset ();
		MainCanvas.Main.Reset (false);
		MainObjControl.Instance.drag.ResetTouch();
	}

	public void SetActive(bool isActive) {
		gameObject.SetActive (isActive);
	}


}
