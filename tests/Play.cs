using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scene that host/Scene.cs builds through the host's commands, as a player would.</summary>
public abstract class Play
{
    protected Scene scene;
    protected Program game;

    protected Play()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Launch(9);
    }

    protected void Launch(int seed)
    {
        UnityEngine.Random.InitState(seed);
        scene = new Scene();
        game = new Program(scene);
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
            Assert.Null(game.Command(line));
    }

    protected bool Shown(string panel)
    {
        return game.Show().Split('\n')[1].Split(' ').Contains(panel);
    }

    protected void StartPlay()
    {
        Run("press StartGameScript.StartPlayGame", "frames 30");
    }

    /// <summary>Drags from the ball away from the target and releases, then waits until the balls are back.</summary>
    protected void ShootAt(Vector2 target)
    {
        Vector2 pull = (target - scene.ballCtr.GetBallMainPos).normalized * 200;
        Run("touch 360 600", $"touch {360 - pull.x} {600 - pull.y}", $"release {360 - pull.x} {600 - pull.y}");
        Assert.Equal(MainState.StateIngame.Runing, MainState.stateIngame);
        for (int i = 0; i < 3000 && MainState.stateIngame == MainState.StateIngame.Runing; i++)
            Run("frames 1");
        Run("frames 60");
    }
}
