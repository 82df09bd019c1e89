using UnityEngine;

public class MainCanvas : MonoBehaviour {

	public static MainCanvas Main;

	public InGameScript inGameScript;
	public LostScript lostScript;
	public FaderScript faderScript;
	public ExitScript exit;
	public StartGameScript startGame;
	public PauseScript pause;

	void Awake() {
		Main = this;
	}

	/// <summary>
	/// Shows home at launch, so the stored sound setting applies.
	/// </summary>
	void Start() {
		Reset (false);
	}

	/// <summary>
	/// false goes home and shows the start panel; true is the replay, which starts play at once.
	/// </summary>
	public void Reset(bool replay) {
		MainState.SetState (MainState.State.Home);
		pause.Reset ();
		inGameScript.continueGroup.gameObject.SetActive (false);
		lostScript.gameObject.SetActive (false);
		startGame.Reset (!replay);
	}
}
