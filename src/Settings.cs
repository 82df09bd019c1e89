using UnityEngine;

/// <summary>
/// Kept with PlayerPrefs, so they last from one start of the game to the next.
/// </summary>
public static class Settings {

	/// <summary>
	/// 1 is sound on, the value until one is stored.
	/// </summary>
	public static int GetSound {
		get { return PlayerPrefs.GetInt ("sound", 1); }
	}

	public static void SetSound(int sound) {
		PlayerPrefs.SetInt ("sound", sound);
	}

	/// <summary>
	/// How many times the tutorial has shown, 0 until stored.
	/// </summary>
	public static int GetTimer() {
		return PlayerPrefs.GetInt ("timer", 0);
	}

	public static void SetTimer(int timer) {
		PlayerPrefs.SetInt ("timer", timer);
	}
}
