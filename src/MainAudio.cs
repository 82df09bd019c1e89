using UnityEngine;

public enum TypeAudio {
	Click,
	HitBrick,
	BrickBreak,
	LevelUp
}

public class MainAudio : MonoBehaviour {

	public static MainAudio Main;

	public AudioSource source;
	/// <summary>
	/// One clip for each TypeAudio, in its order.
	/// </summary>
	public AudioClip[] clips;

	void Awake() {
		Main = this;
	}

	public void PlaySound(TypeAudio type) {
		source.PlayOneShot (clips [(int)type]);
	}

	public void MuteSound(bool isMute) {
		source.mute = isMute;
	}
}
