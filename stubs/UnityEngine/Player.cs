// Stand-in for the Unity engine (UnityEngine): time, input, application, screen, random, player prefs, debug.
// Time is stepped by the host (1/60 s a frame); input comes from the host's pointer and key commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's engine statics for a loop the host drives: Time counts frames the host
	/// advances at a fixed 1/60 s, Input replays queued pointer and key commands with at most one
	/// pointer change per frame, and Screen, Application and Random give fixed or seeded values
	/// instead of reading the device.
	/// </summary>
	public static class Time
	{
		public const float Step = 1f / 60f;
		private static int frames;

		public static float time { get { return frames * Step; } }
		/// <summary>
		/// Always 1/60 s, unlike Unity, where deltaTime is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return Step; } }
		public static float fixedDeltaTime { get { return Step; } }
		public static float fixedTime { get { return time; } }

		internal static void Advance() { frames++; }

		internal static void Reset() { frames = 0; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, KeypadEnter = 271, Mouse0 = 323 }

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

	public sealed class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; set; }
		public Vector2 mousePosition { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
		public int button { get; set; }

		public bool isMouse
		{
			get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; }
		}

		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

		public void Use() { type = EventType.Used; }

		internal Event Copy() { return (Event)MemberwiseClone(); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	/// <summary>Mouse and keys as the host feeds them (the mouse starts at the screen's centre); a desktop player has no touches.</summary>
	public static class Input
	{
		private static readonly Queue<KeyValuePair<bool, Action>> pending = new Queue<KeyValuePair<bool, Action>>();
		private static List<Event> frameEvents = new List<Event>();
		private static bool button, down, up;
		private static Vector3 position;
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return position; } }
		/// <summary>
		/// Only button 0 is tracked in this stub; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Always 0 here, unlike Unity, which counts the current touches on touch devices.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool multiTouchEnabled { get; set; }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }

		internal static void Reset()
		{
			pending.Clear();
			frameEvents.Clear();
			keysDown.Clear();
			button = down = up = false;
			position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		}

		/// <summary>Host: the pointer goes down at a GUI point (origin top left) in the next frame.</summary>
		public static void QueuePointer(EventType type, float guiX, float guiY)
		{
			pending.Enqueue(new KeyValuePair<bool, Action>(true, () =>
			{
				position = new Vector3(guiX, Screen.height - guiY, 0);
				if (type == EventType.MouseDown) { button = true; down = true; }
				if (type == EventType.MouseUp) { button = false; up = true; }
				if (type == EventType.MouseDrag && !button) type = EventType.MouseMove;
				frameEvents.Add(new Event { type = type, mousePosition = new Vector2(guiX, guiY) });
			}));
		}

		/// <summary>Host: a key (and the character it types, or '\0') in the next frame.</summary>
		public static void QueueKey(KeyCode key, char character)
		{
			pending.Enqueue(new KeyValuePair<bool, Action>(false, () =>
			{
				keysDown.Add(key);
				frameEvents.Add(new Event { type = EventType.KeyDown, keyCode = key, character = character, mousePosition = new Vector2(position.x, Screen.height - position.y) });
			}));
		}

		/// <summary>Applies one queued pointer change, or all queued keys, and gives the frame's GUI events.</summary>
		internal static List<Event> BeginFrame()
		{
			down = up = false;
			keysDown.Clear();
			frameEvents = new List<Event>();
			bool pointerTaken = false;
			while (pending.Count > 0)
			{
				bool isPointer = pending.Peek().Key;
				if (isPointer && pointerTaken) break;
				pointerTaken |= isPointer;
				pending.Dequeue().Value();
			}
			return frameEvents;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, MetroPlayerARM = 20, WP8Player = 21 }

	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get; internal set; }
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Fixed values in this stub; Unity reports the platform and language the player actually
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		/// <summary>Loads the level at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768 here, where Unity gives the current resolution of the window or
		/// display.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}

	/// <summary>Unity's seedable random numbers.</summary>
	public static class Random
	{
		private static System.Random generator = new System.Random(0);
		private static int seedValue;

		public static int seed
		{
			get { return seedValue; }
			set { seedValue = value; generator = new System.Random(value); }
		}

		public static float value { get { return (float)generator.NextDouble(); } }

		/// <summary>Floats: min inclusive, max inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

		/// <summary>Ints: min inclusive, max exclusive.</summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}

	/// <summary>Kept in a file the host names, so a saved game survives a restart.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private static string file;

		/// <summary>Host: the file the prefs are read from and saved to.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return values.TryGetValue(key, out v) ? v.Substring(1) : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int i; return values.TryGetValue(key, out v) && int.TryParse(v.Substring(1), out i) ? i : defaultValue; }
		/// <summary>
		/// Each set writes the file at once in this stub, while Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		public static void SetString(string key, string value) { values[key] = "s" + value; Save(); }
		public static void SetInt(string key, int value) { values[key] = "i" + value; Save(); }

		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t"); }

		private static string Unescape(string s)
		{
			var b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}
}
