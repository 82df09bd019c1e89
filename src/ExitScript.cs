using System.Collections;
using UnityEngine;

/// <summary>
/// The exit prompt: a second Escape while it shows quits (StartGameScript.Update).
/// </summary>
public class ExitScript : MonoBehaviour {

	public float wait;

	public void StartWait() {
		MainState.SetState (MainState.State.Exit);
		gameObject.SetActive (true);
		StartCoroutine (Wait ());
	}

	IEnumerator Wait() {
		yield return new WaitForSeconds (wait);
		if (MainState.state == MainState.State.Exit) {
			MainState.SetState (MainState.State.Home);
		}
		gameObject.SetActive (false);
	}
}
