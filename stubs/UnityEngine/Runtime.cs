// Stand-in for Unity's runtime services (not rebuilt): clock, input, screen, camera, renderers,
// sound and saved preferences, with only the members that the game and its host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Static settings and services that the game reads and the test host sets directly. Time is
    /// advanced by Engine.Step, a released key lasts one frame, and PlayerPrefs keep key=value
    /// lines in a text file.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode? keyUp;
        public static Vector3 mousePosition;

        // The host releases a key for the next frame only.
        public static void ReleaseKey(KeyCode key) => keyUp = key;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
    }

    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional, Japanese, Russian, Portuguese }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying { get; internal set; } = true;
        /// <summary>
        /// Only clears isPlaying and the program goes on, whereas Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => isPlaying = false;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    /// <summary>An orthographic camera looking down the z axis.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Returns the first Camera on an active object, without Unity's check for the MainCamera
        /// tag.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }
    }

    /// <summary>Draws a sprite of the given size; its bounds follow that size and the world scale.</summary>
    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Ignores rotation; Unity's bounds enclose the rotated sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Prints what would be heard instead of playing it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        float _end = float.MinValue;

        public bool isPlaying => Time.time < _end;

        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            _end = Time.time + delay + clip.length / Mathf.Abs(pitch);
            Console.WriteLine($"[sound] {clip.name} volume {volume:0.##} pitch {pitch:0.###} in {delay:0.##} s");
        }
    }

    /// <summary>Preferences kept in a file, named by the PLAYERPREFS_FILE setting, so they outlive the program.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string _file;

        static string File => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        static Dictionary<string, string> Values
        {
            get
            {
                if (_file != File)
                {
                    _file = File;
                    _values = System.IO.File.Exists(_file)
                        ? System.IO.File.ReadAllLines(_file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
    }
}
