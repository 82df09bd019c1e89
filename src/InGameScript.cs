/*
 * Keeps the HUD's level and star counts and runs the offer to continue. AskContinue sets the cost
 * to the level and shows only the offers that apply. StarContinue pays that cost in stars,
 * VideoContinue continues only if the ad gives its reward, and Decline ends the game instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameScript : MonoBehaviour {

	public Text levelText;
	public Text starText;
	public int starInt;

	public GameObject tutorial;

	public CanvasGroup continueGroup;
	public GameObject starButton;
	public GameObject videoButton;
	public Text costText;

	int cost;

	public void SetLeveltext(int level) {
		levelText.text = level.ToString ();
	}

	public void SetStarText() {
		starText.text = starInt.ToString ();
	}

	public void EnableTutorial() {
		tutorial.SetActive (true);
	}

	public void DisableTutorial() {
		tutorial.SetActive (false);
	}

	/// <summary>
	/// The star offer costs level stars; the video offer shows a rewarded ad.
	/// </summary>
	public void AskContinue(bool video, bool enoughStars, int level) {
		cost = level;
		costText.text = level.ToString ();
		starButton.SetActive (enoughStars);
		videoButton.SetActive (video);
		MainCanvas.Main.faderScript.FadeInPanel (continueGroup);
	}

	public void StarContinue() {
		// Pays the cost stored by the last AskContinue.
		starInt -= cost;
		SetStarText ();
		Continue ();
	}

	public void VideoContinue() {
		AdsController.Instance.ShowRewardedAd (Continue);
	}

	public void Decline() {
		MainAudio.Main.PlaySound (TypeAudio.Click);
		MainCanvas.Main.faderScript.FadeOutPanel (continueGroup);
		MainCanvas.Main.lostScript.GameOver ();
	}

	void Continue() {
		MainCanvas.Main.faderScript.FadeOutPanel (continueGroup);
		MainObjControl.Instance.grid.PlayAgain ();
	}
}
