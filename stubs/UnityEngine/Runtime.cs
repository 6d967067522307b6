// Stand-in for the Unity engine (UnityEngine): time, input, application, saved preferences, logging,
// resources, audio, cameras, meshes and the Android bridge, with plain answers where a device would answer.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		/// <summary>The host presses a key; it reads as down for the next frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		internal static void EndFrame() { down.Clear(); }
	}

	public enum SystemLanguage { English, French, German, Italian, Spanish, Portuguese, Russian, Unknown }

	public static class Application
	{
		/// <summary>Settings: the host sets these from its options (GAME_LANGUAGE, GAME_SAVE_DIR).</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void LoadLevel(string name) { Player.RequestLoad(name); }
	}

	/// <summary>Kept in memory and written to playerprefs.txt under persistentDataPath when changed.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static bool dirty;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
				if (values == null || loadedFrom != file)
				{
					values = new Dictionary<string, string>();
					loadedFrom = file;
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
						}
				}
				return values;
			}
		}

		static void Set(string key, string value) { Values[key] = value; dirty = true; }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { float v; return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { dirty |= Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); dirty = true; }

		/// <summary>
		/// Unity writes to disk on quit or on an explicit Save, but here Player.Frame calls Save
		/// every frame, and it writes only when a value has changed.
		/// </summary>
		public static void Save()
		{
			if (!dirty) return;
			dirty = false;
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value.Replace("\n", "\\n"));
			File.WriteAllLines(loadedFrom, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Unity gives a device-specific identifier, but this stub gives the machine name.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>Loads text resources from the Resources folder beside the program.</summary>
	public static class Resources
	{
		/// <summary>
		/// The type argument is ignored: any file found comes back as a TextAsset, and the path
		/// must name the file with its extension, whereas Unity paths leave the extension out.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1f;
		public float volume = 1f;
		public bool loop;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void PlayOneShot(AudioClip clip, float volume) { Console.WriteLine("PlayOneShot: " + clip.name + " " + volume.ToString("0.##")); }
		/// <summary>
		/// Unlike Unity, isPlaying stays true after a non-looping clip would have ended, until Stop
		/// is called.
		/// </summary>
		public void Play() { isPlaying = clip != null; if (isPlaying) Console.WriteLine("Play: " + clip.name + " " + volume.ToString("0.##")); }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The aspect is fixed here, whereas Unity derives it from the screen.
		/// </summary>
		public float aspect = 1280f / 960f;
		public float orthographicSize = 480f;
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public Color[] colors;
		public int[] triangles;
		public void Clear() { vertices = null; uv = null; colors = null; triangles = null; }
		/// <summary>
		/// Empty: this stub's Mesh has no bounds to compute.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class MeshRenderer : Component
	{
		public bool enabled = true;
		public bool castShadows;
		public bool receiveShadows;
	}

	/// <summary>The Android bridge: prints each call and answers the type's default.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public T Call<T>(string method, params object[] args) { return Answer<T>(method); }
		public T CallStatic<T>(string method, params object[] args) { return Answer<T>(method); }
		public T GetStatic<T>(string field) { return Answer<T>(field); }
		T Answer<T>(string member)
		{
			Console.WriteLine("Android: " + className + "." + member);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default(T);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
