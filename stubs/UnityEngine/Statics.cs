// Stand-in for Unity's static services: Time, Input, Screen, Application, Debug, Profiler,
// Resources, PlayerPrefs. The host (Host.cs) feeds time and input.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class Time
	{
		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get; private set; }
		/// <summary>The frame's seconds times timeScale.</summary>
		public static float deltaTime { get; private set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
		internal static void reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public partial struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	/// <summary>One touch (finger 0), mirrored as mouse button 0, as Unity does on a phone.</summary>
	public static partial class Input
	{
		public static Vector3 acceleration;
		internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool held, beganPending, endedPending, hasTouch;
		static Vector2 touchPos, lastPos;
		static Touch current;

		public static int touchCount { get { return hasTouch ? 1 : 0; } }
		/// <summary>
		/// The index is ignored and the one touch is returned, even when touchCount is 0; Unity
		/// throws for an index out of range.
		/// </summary>
		public static Touch GetTouch(int index) { return current; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// True only in the frame the key was fed, the same as GetKeyDown; in Unity, GetKey stays
		/// true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && hasTouch && current.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && hasTouch && current.phase == TouchPhase.Ended; }
		public static bool GetMouseButton(int button) { return button == 0 && hasTouch && current.phase != TouchPhase.Ended; }
		public static Vector3 mousePosition { get { return touchPos; } }

		internal static void touch(Vector2 pos) { if (!held) { held = true; beganPending = true; } touchPos = pos; }
		internal static void release() { if (held) { held = false; endedPending = true; } }

		internal static void beginFrame()
		{
			keys = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
			hasTouch = true;
			if (beganPending) { beganPending = false; current.phase = TouchPhase.Began; lastPos = touchPos; }
			else if (held) current.phase = touchPos == lastPos ? TouchPhase.Stationary : TouchPhase.Moved;
			else if (endedPending) { endedPending = false; current.phase = TouchPhase.Ended; }
			else hasTouch = false;
			current.position = touchPos;
			current.deltaPosition = touchPos - lastPos;
			lastPos = touchPos;
		}
		internal static void endFrame() { keys.Clear(); }
		internal static void reset()
		{
			acceleration = Vector3.zero; held = beganPending = endedPending = hasTouch = false;
			keys.Clear(); pendingKeys.Clear(); touchPos = lastPos = Vector2.zero; current = new Touch();
		}
	}

	/// <summary>Settable by the host; 480x800 by default.</summary>
	public static partial class Screen
	{
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 800;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static partial class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		static string persistent = Path.Combine(Path.GetTempPath(), "unity_standin", "persistent");
		static string data = Path.Combine(Path.GetTempPath(), "unity_standin", "data");
		/// <summary>Settable; the folder is made when read, as the device has it.</summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(persistent); return persistent; } set { persistent = value; } }
		public static string dataPath { get { Directory.CreateDirectory(data); return data; } set { data = value; } }
		public static int loadedLevel { get; internal set; }
		/// <summary>Loads the level at the end of the current frame.</summary>
		public static void LoadLevel(int index) { Host.pendingLevel = index; }
		public static void Quit() { Host.Log("Application.Quit"); Host.QuitRequested = true; }
	}

	public static partial class Debug
	{
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Logs as a plain message, while Unity marks it as a warning.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		/// <summary>
		/// Only logs; in the Unity editor it pauses play.
		/// </summary>
		public static void Break() { Host.Log("Debug.Break"); }
	}

	public static partial class Profiler
	{
		public static bool enabled;
	}

	public static partial class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Kept in memory; a fresh device (Host.Reset) has none.</summary>
	/// <summary>Kept as on the device: in a file under the persistent data path, read again when that path changes.</summary>
	public static partial class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		static string loadedFrom;
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		public static int GetInt(string key, int defaultValue = 0) { load(); int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value)
		{
			load();
			ints[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> p in ints) lines.Add(p.Key + "=" + p.Value);
			// The whole file is written on every SetInt, while Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			File.WriteAllLines(file, lines);
		}
		static void load()
		{
			if (loadedFrom == file) return;
			loadedFrom = file;
			ints.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				int i = line.LastIndexOf('=');
				ints[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
			}
		}
		internal static void reset() { loadedFrom = null; }
	}
}
