// Part of the start: the player. It builds the scene, runs its first frame, then turns lines of
// standard input into frames, touches, key presses and button presses, and prints the screen as text.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Program
{
    readonly Scene scene;
    /// <summary>
    /// Set by a touch and cleared by a release. The first touch command sends a Began touch, and
    /// later ones send Moved until a release.
    /// </summary>
    bool fingerDown;
    public bool quit;

    public Program(Scene scene)
    {
        this.scene = scene;
        // The flag ends both the read loop in Main and any frames command still running.
        Application.quitting += () => quit = true;
        // This first frame calls Start on the active behaviours before any command is read.
        Engine.Frame();
    }

    static void Main()
    {
        var program = new Program(new Scene());
        string line;
        // Stops at the end of input, where ReadLine gives null, or once the game has quit.
        while (!program.quit && (line = Console.ReadLine()) != null)
        {
            string output = program.Command(line);
            if (output != null)
                Console.WriteLine(output);
        }
    }

    /// <summary>Runs one command; returns what it prints, if anything.</summary>
    public string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;
        try
        {
            // The key joins the command word with the word count. "frames 5" matches "frames/2",
            // while "frames" alone or with extra words falls through to the unknown command reply.
            switch (words[0] + "/" + words.Length)
            {
                case "frames/2":
                    // A word that is not an integer throws FormatException and gives the bad
                    // number reply. Zero or a negative count runs no frame.
                    for (int n = int.Parse(words[1]); n > 0 && !quit; n--)
                        Engine.Frame();
                    return null;
                case "touch/3":
                    Touch(fingerDown ? TouchPhase.Moved : TouchPhase.Began, words);
                    fingerDown = true;
                    return null;
                case "release/3":
                    Touch(TouchPhase.Ended, words);
                    fingerDown = false;
                    return null;
                case "key/2" when words[1] == "escape":
                    // The key is held for exactly one frame and then released, so it reads as a
                    // single press.
                    Input.keysHeld = new[] { KeyCode.Escape };
                    Engine.Frame();
                    Input.keysHeld = new KeyCode[0];
                    return null;
                case "press/2":
                    return Press(words[1]);
                case "apppause/1":
                    Engine.Send("OnApplicationPause");
                    return null;
                case "show/1":
                    return Show();
            }
        }
        catch (FormatException)
        {
            return "bad number: " + line;
        }
        return "unknown command: " + line;
    }

    void Touch(TouchPhase phase, string[] words)
    {
        // The touch exists only during the one frame run here, at the two parsed numbers.
        Input.touches = new[] { new UnityEngine.Touch { phase = phase, position = new Vector2(float.Parse(words[1]), float.Parse(words[2])) } };
        Engine.Frame();
        Input.touches = new UnityEngine.Touch[0];
    }

    /// <summary>The panel that holds a button: the canvas child above it.</summary>
    Transform Panel(Transform button)
    {
        // Walks up the parents until it reaches a direct child of the canvas. A button that is
        // itself a canvas child is its own panel.
        return button.parent == scene.canvas.transform ? button : Panel(button.parent);
    }

    /// <summary>A button answers only while it shows on the topmost panel.</summary>
    bool OnScreen(GameObject button)
    {
        // The last active child of the canvas counts as topmost. With InGame and Pause both
        // active, Pause is last, so only its buttons answer.
        Transform top = scene.canvas.transform.children.Last(c => c.gameObject.activeSelf);
        return button.activeInHierarchy && Panel(button.transform) == top;
    }

    string Press(string name)
    {
        // Names can repeat: PauseScript.HomeButton sits on both Pause and Lost, and the first
        // entry whose panel is topmost is the one pressed.
        foreach (var b in scene.buttons)
            if (b.name == name && OnScreen(b.button))
            {
                // The method is the part after the dot, so "PauseScript.UnPause" calls UnPause on
                // its behaviour.
                MethodInfo method = b.target.GetType().GetMethod(name.Split('.')[1]);
                // Pointer handlers take one argument and get a fresh PointerEventData. Other
                // methods are called with no arguments.
                method.Invoke(b.target, method.GetParameters().Length == 0 ? null : new object[] { new PointerEventData() });
                return null;
            }
        return "no button on screen: " + name;
    }

    public string Show()
    {
        var s = new StringBuilder();
        s.AppendLine($"state {MainState.state}, shot {MainState.stateIngame}, balls {scene.ballCtr.sizeBall}, sound {(scene.audio.source.mute ? "muted" : "on")}, time x{Time.timeScale}");
        s.AppendLine("panels: " + string.Join(" ", scene.canvas.transform.children.Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.name))
            + (scene.inGame.tutorial.activeSelf ? " +Tutorial" : ""));
        s.AppendLine("texts: " + string.Join(", ", scene.canvas.GetComponentsInChildren<Text>().Select(t => t.gameObject.name + " " + t.text)
            .Concat(scene.canvas.GetComponentsInChildren<Image>().Select(i => i.gameObject.name + " " + i.sprite.name))));
        s.AppendLine("buttons: " + string.Join(" ", scene.buttons.Where(b => OnScreen(b.button)).Select(b => b.name).Distinct()));
        if (scene.drag.arrow.position.y > -20)
            s.AppendLine($"aim: arrow {(Vector2)scene.drag.arrow.position}, dots {(Vector2)scene.drag.listCircle[0].position} .. {(Vector2)scene.drag.listCircle[^1].position}");
        // Rows print from the highest index down, so row 0 is the bottom line. Each cell is padded
        // to four characters.
        for (int i = scene.grid.row - 1; i >= 0; i--)
            s.AppendLine(string.Concat(Enumerable.Range(0, scene.grid.col).Select(j => Cell(scene.grid.map[i, j]).PadLeft(4))));
        return s.ToString().TrimEnd();
    }

    static string Cell(Unit unit)
    {
        if (unit == null)
            return ".";
        // A brick shows its points, a gift ball shows "o", and any other unit shows "*".
        return unit.type == Unit.Type.Brick ? unit.point.ToString() : unit.type == Unit.Type.BallGif ? "o" : "*";
    }
}
