// Stand-in for Unity (UnityEngine): values, platform, preferences, resources and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }
        public float sqrMagnitude
        {
            get { return x * x + y * y; }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        /// <summary>
        /// This stub compares exactly; Unity's == counts two vectors as equal when the squared
        /// length of their difference is below 1e-10.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override bool Equals(object other) { return other is Vector2 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() * 31; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>
        /// The seed goes to System.Random, so a seeded sequence repeats between runs here but
        /// differs from the one Unity gives for the same seed.
        /// </summary>
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max is never returned here, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    /// <summary>Unity's numbers, which the game stores in PlayerPrefs.</summary>
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            Debug.Log("resolution: " + width + "x" + height + (fullscreen ? " fullscreen" : ""));
        }
    }

    public static class Application
    {
        /// <summary>ISO codes in SystemLanguage order, up to Vietnamese.</summary>
        private const string CODES = "af ar eu be bg ca zh cs da nl en et fo fi fr de el he hu is id it ja ko lv lt no pl pt ro ru sh sk sl es sv th tr uk vi";
        private static int frameRate = -1;

        public static int targetFrameRate
        {
            get { return frameRate; }
            set
            {
                frameRate = value;
                Debug.Log("target frame rate: " + value);
            }
        }

        /// <summary>Taken from the current culture; an unlisted one gives Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                int index = Array.IndexOf(CODES.Split(' '), CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                return index < 0 ? SystemLanguage.Unknown : (SystemLanguage)index;
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("open url: " + url);
        }

        /// <summary>Saves the preferences, as Unity does when the player quits.</summary>
        public static void Quit()
        {
            Debug.Log("quit");
            PlayerPrefs.Save();
            Engine.HasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    /// <summary>Kept in a small file beside the running program.</summary>
    public static class PlayerPrefs
    {
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static readonly Dictionary<string, int> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Resources
    {
        /// <summary>The file under the program's Resources folder, whatever its extension.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            // A missing folder makes Directory.GetFiles throw DirectoryNotFoundException here,
            // where Unity's Resources.Load returns null.
            string found = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            // Any found file is read as text and wrapped in a TextAsset, so asking for another
            // type gives null in this stub, while Unity loads the asset as that type.
            return found == null ? null : new TextAsset(File.ReadAllText(found)) as T;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
