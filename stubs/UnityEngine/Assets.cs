// Stand-in for Unity's assets, media components and small services: data holders, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class WWW
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }

        public byte[] bytes
        {
            get { return Encoding.UTF8.GetBytes(text); }
        }
    }

    public static class Resources
    {
        // From a Resources folder beside the program; the path has no extension, as in Unity.
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            return files.Length == 0 ? null : new TextAsset(File.ReadAllText(files[0])) as T;
        }
    }

    public static class Application
    {
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }

        public static Color fogColor { get; set; }

        public static float fogDensity { get; set; }
    }

    // Immediate-mode GUI without a screen: the controls read Input and take Input.mousePosition in GUI
    // coordinates (from the top left). Nothing is drawn or typed: a text field returns the text it is given.
    public static class GUI
    {
        // While the button is held inside it, x from its left to its right edge maps onto leftValue..rightValue.
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (!Input.GetMouseButton(0) || !Inside(position))
            {
                return value;
            }
            return Mathf.Lerp(leftValue, rightValue, (Input.mousePosition.x - position.x) / position.width);
        }

        public static string TextField(Rect position, string text)
        {
            return text;
        }

        // Flips on a press inside it.
        public static bool Toggle(Rect position, bool value, string text)
        {
            return Input.GetMouseButtonDown(0) && Inside(position) ? !value : value;
        }

        private static bool Inside(Rect position)
        {
            Vector3 mouse = Input.mousePosition;
            return mouse.x >= position.x && mouse.x <= position.x + position.width
                && mouse.y >= position.y && mouse.y <= position.y + position.height;
        }
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic,
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    public class Font : Object
    {
        private readonly HashSet<char> characters = new HashSet<char>();

        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
            this.characters.UnionWith(characters);
        }

        public bool HasCharacter(char c)
        {
            return characters.Contains(c);
        }
    }

    public class Camera : Behaviour
    {
    }

    public sealed class ParticleSystem : Component
    {
        private Color startColor;

        public int particleCount { get; private set; }

        public bool isPlaying { get; private set; } = true;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Emit(int count)
        {
            particleCount += count;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Clear()
        {
            particleCount = 0;
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        private bool paused;

        public float volume = 1;

        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        public void PlayDelayed(float delay)
        {
            Play();
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
            time = 0;
        }

        private void Update()
        {
            if (isPlaying)
            {
                time += Time.deltaTime;
            }
        }
    }
}
