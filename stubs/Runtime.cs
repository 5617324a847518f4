// Stand-in for Unity's runtime services: Time, Application, Screen, Input, Debug, PlayerPrefs,
// Resources (reading the placeholders copied beside the build), LayerMask, GUI and Gizmos (which
// draw nothing). The device behind them is Player's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Spanish = 34, Unknown = 42 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public static class Time
	{
		public static float time { get { return Player.inFixedUpdate ? Player.fixedTime : Player.time; } }
		public static float deltaTime { get { return Player.inFixedUpdate ? fixedDeltaTime : Player.deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale { get { return Player.timeScale; } set { Player.timeScale = value; } }
		public static int frameCount { get { return Player.frameCount; } }
		public static float timeSinceLevelLoad { get { return Player.time - Player.levelLoadTime; } }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		internal static List<string> openedURLs = new List<string>();
		public static int targetFrameRate = 60;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform { get { return Player.platform; } }
		public static SystemLanguage systemLanguage { get { return Player.language; } }
		// The folder is there whenever it is asked for, as on a device.
		public static string persistentDataPath { get { return Directory.CreateDirectory(Player.persistentDataPath).FullName; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void LoadLevel(string name) { Player.LoadLevel(name); }
		public static void LoadLevel(int index) { Player.LoadLevel(index); }
		/// <summary>
		/// Quit only sets a flag and logs; OpenURL only records and logs the address, unlike Unity,
		/// which opens it.
		/// </summary>
		public static void Quit() { Player.quit = true; Player.Log("Quit"); }
		public static void OpenURL(string url) { openedURLs.Add(url); Player.Log("OpenURL: " + url); }
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
		static void ResetStatics() { logCallback = null; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
	}

	public static class Screen
	{
		public static int width { get { return Player.screenWidth; } }
		public static int height { get { return Player.screenHeight; } }
		public static float dpi { get { return Player.dpi; } }
		public static int sleepTimeout = -2;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches { get { return Player.touches.ToArray(); } }
		public static int touchCount { get { return Player.touches.Count; } }
		public static Touch GetTouch(int index) { return Player.touches[index]; }
		public static Vector3 mousePosition { get { return Player.mousePosition; } }
		public static bool GetMouseButtonDown(int button) { return Player.mouseDown[button]; }
		public static bool GetKeyUp(KeyCode key) { return Player.keysUp.Contains(key); }
		// No keyboard axes on a tablet.
		public static float GetAxis(string axis) { return 0; }
		public static Vector3 acceleration { get { return Player.acceleration; } }
	}

	public static class Debug
	{
		public static bool isDebugBuild = false;
		static void ResetStatics() { isDebugBuild = false; }
		public static void Log(object message) { Write(message, "", LogType.Log); }
		public static void LogWarning(object message) { Write(message, "", LogType.Warning); }
		public static void LogError(object message) { Write(message, "", LogType.Error); }
		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		static void Write(object message, string stack, LogType type)
		{
			Player.Log((type == LogType.Log ? "" : type + ": ") + message);
			if (Application.logCallback != null) Application.logCallback(message + "", stack ?? "", type);
		}
	}

	/// <summary>Kept in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (loadedFrom != File_)
				{
					loadedFrom = File_;
					values = File.Exists(File_) ? File.ReadAllLines(File_).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		/// <summary>
		/// Each SetInt writes the file at once, unlike Unity, which writes on Save or on quitting.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			File.WriteAllLines(File_, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>Loads the placeholders in Resources/ beside the build; the same asset each time.</summary>
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static void ResetStatics() { loaded.Clear(); }

		public static Object Load(string path)
		{
			Object o;
			if (loaded.TryGetValue(path, out o)) return o;
			string file = Directory.Exists(Dir(path)) ? Directory.GetFiles(Dir(path), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			string name = Path.GetFileName(path);
			switch (Path.GetExtension(file))
			{
				case ".wav": o = AudioClip.FromWav(name, File.ReadAllBytes(file)); break;
				// A png loads as a 1 by 1 texture here, unlike Unity, which loads the image at its
				// real size.
				case ".png": o = new Sprite { name = name, texture = new Texture2D(1, 1) { name = name } }; break;
				case ".mat": o = new Material((Shader)null) { name = name }; break;
				case ".prefab":
					var go = Player.Prefab(name);
					foreach (string type in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l != ""))
						go.AddComponent(Player.FindType(type));
					o = go;
					break;
				default: return null;
			}
			return loaded[path] = o;
		}
		static string Dir(string path) { return Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path)); }
		public static T Load<T>(string path) where T : Object
		{
			Object o = Load(path);
			if (typeof(T) == typeof(Texture2D) && o is Sprite) return (T)(Object)((Sprite)o).texture;
			return o as T;
		}
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		/// <summary>
		/// Nothing is freed, unlike Unity; loaded assets stay cached until ResetStatics runs.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public struct LayerMask
	{
		public int value;
		public static int NameToLayer(string name) { return Array.IndexOf(Player.layers, name); }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	[Serializable] public class GUIStyleState { public Color textColor; }
	[Serializable] public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); public int fontSize; }

	// Immediate-mode GUI draws nothing here; controls return what they are given.
	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
