/*
 * Drives the whole game through Play's host commands, as a player would, and checks the state
 * after each step: the home menu and its stored sound setting, store links, the exit prompt,
 * starting a level, aiming, shooting, the next line coming in, the speed button, pause, going
 * home, game over with its continue, and replay. Each test gets a new scene seeded with 9 and its
 * own empty settings file from Play's constructor. Launch(9) within a test builds a new scene over
 * that same file, which is how a stored setting is shown to survive a restart. Fixed board
 * positions in these tests depend on that seed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job.</summary>
public class GameTests : Play
{
    [Fact]
    public void LaunchShowsHomeWithTheStoredSound()
    {
        Assert.Equal(MainState.State.Home, MainState.state);
        Assert.True(Shown("Start"));
        Assert.Equal("on", scene.startGame.sound1.sprite.name);

        // Sound 0 is stored first, then the scene is rebuilt. PlayerPrefs.path is left as it was,
        // so the new scene reads the stored 0: the third sound sprite reads off and the audio
        // source starts muted.
        Settings.SetSound(0);
        Launch(9);
        Assert.Equal("off", scene.startGame.sound3.sprite.name);
        Assert.True(scene.audio.source.mute);
    }

    [Fact]
    public void SoundToggleIsStoredAndMutes()
    {
        // One press turns sound off and mutes. The relaunch shows that the choice was stored. A
        // second press unmutes and stores 1.
        Run("press StartGameScript.SoundClick");
        Assert.True(scene.audio.source.mute);
        Launch(9);
        Assert.True(scene.audio.source.mute);
        Assert.Equal("off", scene.startGame.sound2.sprite.name);
        Run("press StartGameScript.SoundClick");
        Assert.False(scene.audio.source.mute);
        Assert.Equal(1, Settings.GetSound);
    }

    [Fact]
    public void MoreAndRateOpenTheStorePages()
    {
        // In the stub, OpenURL writes its address to standard output. Standard output is swapped
        // for a StringWriter around the two presses, then put back, so the store links can be
        // checked as text.
        var printed = new StringWriter();
        TextWriter screen = Console.Out;
        Console.SetOut(printed);
        Run("press StartGameScript.MoreClick", "press StartGameScript.RateClick");
        Console.SetOut(screen);
        Assert.Contains("apps/developer?id=", printed.ToString());
        Assert.Contains("apps/details?id=com.example.brickbreaker", printed.ToString());
    }

    [Fact]
    public void EscapeAtHomeAsksThenQuits()
    {
        // The first Escape at Home opens the Exit prompt. Left alone for 130 frames, which is
        // about 2.2 s at the stub's 60 frames a second, the prompt closes back to Home. Two
        // presses in a row quit the game.
        Run("key escape");
        Assert.Equal(MainState.State.Exit, MainState.state);
        Assert.True(Shown("Exit"));
        Run("frames 130");
        Assert.Equal(MainState.State.Home, MainState.state);
        Assert.False(Shown("Exit"));

        Run("key escape", "key escape");
        Assert.True(game.quit);
    }

    [Fact]
    public void StartPlayBuildsLevelOneAndShowsTheTutorialOnTheFirstFiveStarts()
    {
        // With the start counter stored as 4, one more start raises it to 5 and the tutorial
        // shows. Level 1's line fills one to three of the seven cells of row 7.
        Settings.SetTimer(4);
        StartPlay();
        Assert.Equal(MainState.State.Ingame, MainState.state);
        Assert.Equal("1", scene.inGame.levelText.text);
        Assert.True(scene.inGame.tutorial.activeSelf);
        Assert.Equal(5, Settings.GetTimer());
        Assert.InRange(Enumerable.Range(0, 7).Count(j => scene.grid.map[7, j] != null), 1, 3);

        // The waits between presses let the pause and home transitions play out before the next
        // start. After that start the counter stays at 5 and the tutorial is hidden.
        Run("press PauseScript.PauseGame", "frames 20", "press PauseScript.HomeButton", "frames 40");
        StartPlay();
        Assert.False(scene.inGame.tutorial.activeSelf);
        Assert.Equal(5, Settings.GetTimer());
    }

    [Fact]
    public void AimShowsTheArrowAndDotsOnlyForALongEnoughDragNotTooSteep()
    {
        StartPlay();
        // A 200-pixel drag straight down aims straight up. The arrow sits at (0, -0.5), and the
        // dots run up the centre line with dot 9 above dot 1.
        Run("touch 360 600", "touch 360 400");
        Assert.Equal(new Vector2(0, -0.5f), (Vector2)scene.drag.arrow.position);
        Assert.True(scene.drag.listCircle.All(c => c.position.x == 0 && c.position.y > -1));
        Assert.True(scene.drag.listCircle[9].position.y > scene.drag.listCircle[1].position.y);

        // A 30-pixel drag is too short, and a drag of (-260, -40) aims about 81° from straight up,
        // which is too flat. Both put the arrow at y -20. Releasing after the flat drag leaves the
        // state Free, so no shot is fired.
        Run("touch 360 570");
        Assert.Equal(-20, scene.drag.arrow.position.y);
        Run("touch 100 560");
        Assert.Equal(-20, scene.drag.arrow.position.y);
        Run("release 100 560");
        Assert.Equal(MainState.StateIngame.Free, MainState.stateIngame);
    }

    [Fact]
    public void ShootingBreaksBricksAndTakesStarsAndGiftBalls()
    {
        // These cells hold for seed 9. Once the 1-point brick at (7,2) breaks and the balls are
        // back, the board moves down a row, so (6,2) is empty. Cell (7,0) now belongs to the
        // level-2 line, and its star gift raises the star count to 1. The ball gift that has moved
        // down to (6,3) adds a second ball.
        StartPlay();
        Assert.Equal(1, scene.grid.map[7, 2].point);
        ShootAt(scene.grid.listPos[7, 2]);
        Assert.Null(scene.grid.map[6, 2]);

        Assert.Equal(Unit.Type.StarGif, scene.grid.map[7, 0].type);
        ShootAt(scene.grid.listPos[7, 0]);
        Assert.Equal(1, scene.inGame.starInt);
        Assert.Equal("1", scene.inGame.starText.text);

        Assert.Equal(Unit.Type.BallGif, scene.grid.map[6, 3].type);
        ShootAt(scene.grid.listPos[6, 3]);
        Assert.Equal(2, scene.ballCtr.sizeBall);
    }

    [Fact]
    public void NextLineComesInOnceTheBallsAreBack()
    {
        StartPlay();
        // Row 7 is kept before a shot straight up. After the balls are back, each of the same
        // objects sits one row lower, at that row's listed position, and a new line fills at least
        // one cell of row 7.
        Unit[] line = Enumerable.Range(0, 7).Select(j => scene.grid.map[7, j]).ToArray();
        ShootAt(new Vector2(0, 8));
        Assert.Equal("2", scene.inGame.levelText.text);
        for (int j = 0; j < 7; j++)
        {
            Assert.Same(line[j], scene.grid.map[6, j]);
            if (line[j] != null)
                Assert.Equal(scene.grid.listPos[6, j], (Vector2)line[j].transform.position);
        }
        Assert.Contains(Enumerable.Range(0, 7), j => scene.grid.map[7, j] != null);
    }

    [Fact]
    public void SpeedButtonSetsTimeWhileHeld()
    {
        StartPlay();
        // Holding the button sets timeScale to 3. Releasing it, or moving the pointer off it while
        // held, sets timeScale back to 1.
        Run("press OnClickCanvasButton2.OnPointerDown");
        Assert.Equal(3, Time.timeScale);
        Run("press OnClickCanvasButton2.OnPointerUp");
        Assert.Equal(1, Time.timeScale);
        Run("press OnClickCanvasButton2.OnPointerDown", "press OnClickCanvasButton2.OnPointerExit");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        StartPlay();
        // The pause comes five frames into a shot. With timeScale 0, the stub's deltaTime is 0, so
        // the ball keeps its height through 30 more frames. After resuming, time runs again and
        // the ball has climbed further.
        Run("touch 360 600", "touch 360 400", "release 360 400", "frames 5", "press PauseScript.PauseGame", "frames 30");
        Vector3 ball = scene.ballCtr.listBall[0].transform.position;
        Assert.Equal(MainState.State.Pause, MainState.state);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, scene.pause.group.alpha);
        Assert.True(Shown("Pause"));
        Run("frames 30");
        Assert.Equal(ball.y, scene.ballCtr.listBall[0].transform.position.y);

        Run("press PauseScript.UnPause", "frames 30");
        Assert.Equal(MainState.State.Ingame, MainState.state);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Pause"));
        Assert.True(scene.ballCtr.listBall[0].transform.position.y > ball.y);
    }

    [Fact]
    public void HomeFromPauseClearsTheBoard()
    {
        StartPlay();
        Run("touch 360 600", "touch 360 400", "release 360 400", "frames 5");
        // Going home mid-shot resets the level to 0, empties every cell of the board, restores
        // timeScale 1 and leaves the in-game state Free, although balls were still in flight.
        Run("press PauseScript.PauseGame", "frames 20", "press PauseScript.HomeButton", "frames 40");
        Assert.Equal(MainState.State.Home, MainState.state);
        Assert.Equal(MainState.StateIngame.Free, MainState.stateIngame);
        Assert.True(Shown("Start"));
        Assert.False(Shown("Pause"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, scene.grid.level);
        Assert.All(scene.grid.map.Cast<Unit>(), Assert.Null);
    }

    /// <summary>
    /// Shoots straight up, at most 20 times, until the state leaves Ingame, so the lines keep
    /// coming down until the game ends.
    /// </summary>
    void PlayToGameOver()
    {
        StartPlay();
        for (int i = 0; i < 20 && MainState.state == MainState.State.Ingame; i++)
            ShootAt(new Vector2(0, 8));
    }

    [Fact]
    public void GameOverOffersOneContinueForStars()
    {
        // The star count is set before play. A continue costs as many stars as the current level:
        // for example, level 12 leaves 18. The continue empties rows 0 to 3. The second time the
        // game ends, Lost is shown and Continue is not, so there is one continue per game.
        scene.inGame.starInt = 30;
        PlayToGameOver();
        Assert.True(Shown("Continue"));
        Assert.False(scene.inGame.videoButton.activeSelf);
        int level = scene.grid.level;
        Run("press InGameScript.StarContinue", "frames 120");
        Assert.Equal(30 - level, scene.inGame.starInt);
        Assert.Equal(MainState.State.Ingame, MainState.state);
        Assert.False(Shown("Continue"));
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 7; j++)
                Assert.Null(scene.grid.map[i, j]);

        for (int i = 0; i < 20 && MainState.state == MainState.State.Ingame; i++)
            ShootAt(new Vector2(0, 8));
        Run("frames 30");
        Assert.False(Shown("Continue"));
        Assert.True(Shown("Lost"));
    }

    [Fact]
    public void DecliningTheContinueShowsTheLostPanel()
    {
        // With a rewarded ad marked ready, the end offers the video button and not the star
        // button. Declining goes to GameOver and shows the Lost panel.
        scene.ads.rewardedAdReady = true;
        PlayToGameOver();
        Assert.False(scene.inGame.starButton.activeSelf);
        Assert.True(scene.inGame.videoButton.activeSelf);
        Run("press InGameScript.Decline", "frames 30");
        Assert.Equal(MainState.State.GameOver, MainState.state);
        Assert.False(Shown("Continue"));
        Assert.True(Shown("Lost"));
    }

    [Fact]
    public void ReplayFromTheLostPanelStartsANewGame()
    {
        PlayToGameOver();
        // Replay starts a new game at level 1 with one ball. Every unit left on the board is in
        // row 7.
        Run("frames 30", "press LostScript.Replay", "frames 60");
        Assert.Equal(MainState.State.Ingame, MainState.state);
        Assert.False(Shown("Lost"));
        Assert.False(Shown("Start"));
        Assert.Equal("1", scene.inGame.levelText.text);
        Assert.Equal(1, scene.ballCtr.sizeBall);
        Assert.Equal(scene.grid.map.Cast<Unit>().Count(u => u != null), Enumerable.Range(0, 7).Count(j => scene.grid.map[7, j] != null));
    }
}
