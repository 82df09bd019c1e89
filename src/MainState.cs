/*
 * Holds the game's global state and in-game sub-state in static fields shared by every script.
 * SetState is overloaded on the enum type, and other scripts also write the fields directly.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MainState
{

    public enum State
    {
        Home,
        Ingame,
        GameOver,
        Pause,
        Waiting,
        Exit
    }

    public enum StateIngame
    {
        Free,
        Runing,
        Wait
    }

    public static State state;
    public static StateIngame stateIngame;

    public static void SetState(State newState)
    {
        state = newState;
    }

    public static State GetState
    {
        get { return state; }
    }


    public static void SetState(StateIngame newState)
    {
        stateIngame = newState;
    }

    public static StateIngame GetStateIngame
    {
        get { return stateIngame; }
    }
}
