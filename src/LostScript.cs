using UnityEngine;

public class LostScript : MonoBehaviour {

	public CanvasGroup group;

	public void GameOver() {
		MainState.SetState (MainState.State.GameOver);
		MainCanvas.Main.faderScript.FadeInPanel (group);
	}

	public void Replay() {
		MainAudio.Main.PlaySound (TypeAudio.Click);
		AdsController.Instance.ShowInterstitial (0);
		MainObjControl.Instance.ballCtr.Reset ();
		// The grid and canvas are reset in middleReplay, which the fader calls back.
		MainCanvas.Main.faderScript.Fade (middleReplay);
	}

	void middleReplay() {
		MainObjControl.Instance.grid.Reset ();
		MainCanvas.Main.Reset (true);
		MainObjControl.Instance.drag.ResetTouch ();
	}
}
