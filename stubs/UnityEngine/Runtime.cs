// Stand-in for the Unity engine, not the engine itself: time, input, camera, renderers, audio,
// application and stored settings, with only the members that src/, host/ and tests call. There is no
// renderer, no audio device and no browser: OpenURL and Quit print a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A frame is 1/60 s of real time; deltaTime scales it by timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static int frameCount;
        public static float deltaTime { get { return timeScale / 60f; } }
        public static float unscaledDeltaTime { get { return 1 / 60f; } }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>The host sets the touches and held keys of the next frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static KeyCode[] keysHeld = new KeyCode[0];

        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
    }

    /// <summary>An orthographic camera over a screen of pixelWidth by pixelHeight.</summary>
    public class Camera : Component
    {
        public float orthographicSize;
        public int pixelWidth, pixelHeight;

        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return new Vector3(transform.position.x + (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect,
                transform.position.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, p.z);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioClip : Object { }

    /// <summary>No audio device: nothing is heard.</summary>
    public class AudioSource : Component
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip) { }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string bundleIdentifier;
        public static event Action quitting;

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            if (quitting != null)
                quitting();
        }
    }

    /// <summary>The log goes to standard error, off the screen.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>Keeps its ints in a small file of key=value lines.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        static Dictionary<string, int> Read()
        {
            if (!File.Exists(path))
                return new Dictionary<string, int>();
            return File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = Read();
            all[key] = value;
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Empty: the game loads no scene by name; host/Scene.cs builds the one scene.</summary>
    public static class SceneManager { }
}
