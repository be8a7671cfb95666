// Stand-in for the Unity engine: time, input, screen, application, saved preferences, logging,
// file downloads and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Space = 32, A = 97, D = 100, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, F12 = 293, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, Escape = 27, Mouse0 = 323 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal object level;
		public bool isDone;
		public bool allowSceneActivation = true;
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float fixedTime { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount { get; private set; }
		internal static void Reset()
		{
			time = fixedTime = deltaTime = 0;
			timeScale = 1;
			frameCount = 0;
		}
		internal static void Advance()
		{
			frameCount++;
			// Each frame here is exactly one fixed step of fixedDeltaTime times timeScale; in
			// Unity, deltaTime is the measured frame time and fixedTime moves on its own in
			// fixedDeltaTime steps.
			deltaTime = fixedDeltaTime * timeScale;
			time += deltaTime;
			fixedTime += deltaTime;
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	/// <summary>Input as the host sets it: keys held, mouse buttons and position, touches.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		static bool[] mouse = new bool[3];
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) held.Add(key);
			else held.Remove(key);
		}
		public static void SetMouseButton(int button, bool down) { mouse[button] = down; }
		public static void SetTouches(params Touch[] t) { touches = t; }
		internal static void Reset()
		{
			held.Clear();
			last.Clear();
			mouse = new bool[3];
			mousePosition = Vector3.zero;
			touches = new Touch[0];
		}
		internal static void EndFrame() { last = new HashSet<KeyCode>(held); }

		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? mouse[0] : held.Contains(key); }
		/// <summary>
		/// Reads only the key set, so GetKeyDown(KeyCode.Mouse0) is never true here even while
		/// mouse button 0 is held; Unity reports mouse buttons through this call too.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static Touch GetTouch(int i) { return touches[i]; }
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static ScreenOrientation orientation;
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static int levelCount { get { return Engine.SceneCount; } }
		public static bool isPlaying { get; internal set; } = true;
		public static int targetFrameRate;
		/// <summary>The URLs handed to the platform, in order.</summary>
		public static List<string> openedURLs = new List<string>();

		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(int index) { return Async(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Async(name); }
		static AsyncOperation Async(object level)
		{
			Engine.pendingAsync = new AsyncOperation { level = level };
			return Engine.pendingAsync;
		}
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Both overloads draw nothing here; Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// <summary>Preferences kept in a file; the path is this stand-in's setting.</summary>
	public static class PlayerPrefs
	{
		public static string path = Environment.GetEnvironmentVariable("GAME_PREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "game-prefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path)) {
							int i = line.IndexOf('=');
							if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return values;
			}
		}
		/// <summary>Forgets what is held in memory, so the next read loads the file as a new run would.</summary>
		public static void Reload() { values = null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int fallback = 0) { int v; return Values.ContainsKey(key) && int.TryParse(Values[key], out v) ? v : fallback; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static string GetString(string key, string fallback = "") { return Values.ContainsKey(key) ? Values[key] : fallback; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
		}
	}

	/// <summary>Reads file:// URLs; anything else fails, as nothing can be downloaded here.</summary>
	public class WWW
	{
		public bool isDone;
		public string error;
		public WWW(string url)
		{
			// Finishes at once in the constructor and keeps none of the read bytes; Unity's WWW
			// works asynchronously and exposes the downloaded data.
			isDone = true;
			try {
				File.ReadAllBytes(new Uri(url).LocalPath);
			} catch (Exception e) {
				error = e.Message;
			}
		}
		/// <summary>
		/// The version is ignored and nothing is cached here, unlike Unity, which uses the version
		/// to decide whether a cached copy can be reused.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
	}
}
