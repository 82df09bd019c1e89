/*
 * Drives the start screen: starting a game, keeping the three sound icons in step with the stored
 * sound setting, handling the back key and opening store pages. Starting a game sets the in-game
 * state and decides whether to show the tutorial. It then fades the panel out, and level 1 is only
 * loaded once that fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartGameScript : MonoBehaviour
{

    public RectTransform rec;
    public CanvasGroup group;
    public Image sound1, sound2, sound3;
    public Sprite soundOn, soundOff;

    /// <summary>
    /// Passing false does more than hide the panel: it first starts a new game through Midle, then
    /// hides it.
    /// </summary>
    public void Reset(bool isActive)
    {
        if (!isActive)
        {
            Midle();
        }
        CheckSound();
        SetActive(isActive);
    }

    public void CheckSound()
    {
        // Only a stored 0 counts as muted; any other value shows the on icons and unmutes.
        if (Settings.GetSound == 0)
        {
            sound1.sprite = soundOff;
            sound2.sprite = soundOff;
            sound3.sprite = soundOff;
            MainAudio.Main.MuteSound(true);
        }
        else
        {
            sound1.sprite = soundOn;
            sound2.sprite = soundOn;
            sound3.sprite = soundOn;
            MainAudio.Main.MuteSound(false);
        }
    }

    public void StartPlayGame()
    {
        MainState.SetState(MainState.State.Ingame);
		MainAudio.Main.PlaySound (TypeAudio.Click);
        Debug.Log("qc 1");
        AdsController.Instance.ShowInterstitial(0);
        // The timer setting counts tutorial showings. Stored values 0 through 4 show the tutorial
        // and add one, so a stored 4 shows it and saves 5, and every later start skips it.
        int time = Settings.GetTimer();
        if (time < 5)
        {
            MainCanvas.Main.inGameScript.EnableTutorial();
            Settings.SetTimer(time + 1);
        }
        else
        {
            MainCanvas.Main.inGameScript.DisableTutorial();
        }
        MainCanvas.Main.faderScript.FadeOutPanel(group, StartMove);
    }

    void StartMove()
    {
        MainObjControl.Instance.grid.NewLevel(1);
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, so this check runs again each frame while
        // Escape stays down.
        if (Input.GetKey(KeyCode.Escape))
        {
			if (MainState.state == MainState.State.Home)
            {
                MainCanvas.Main.exit.StartWait();
            }
			else if (MainState.state == MainState.State.Exit)
            {
                Application.Quit();
            }
        }
    }

    void Midle()
    {
        StartPlayGame();
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void MoreClick()
    {
        MainAudio.Main.PlaySound(TypeAudio.Click);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
    }
    public void SoundClick()
    {
        // Only a stored 1 switches sound off; any other value, including 0, switches it on and
        // stores 1.
        if (Settings.GetSound == 1)
        {
            sound1.sprite = soundOff;
            sound2.sprite = soundOff;
            sound3.sprite = soundOff;
            Settings.SetSound(0);
            MainAudio.Main.MuteSound(true);
        }
        else
        {
            sound1.sprite = soundOn;
            sound2.sprite = soundOn;
            sound3.sprite = soundOn;
            Settings.SetSound(1);
            MainAudio.Main.MuteSound(false);
        }
        MainAudio.Main.PlaySound(TypeAudio.Click);
    }
    public void RateClick()
    {
        MainAudio.Main.PlaySound(TypeAudio.Click);
        Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
    }
}
