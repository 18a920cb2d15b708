// The start: the host's commands (listed in README.md), run against the engine stand-in.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class Game
	{
		/// <summary>
		/// Start clears this and Quit sets it. Once it is true, Frames runs no more frames.
		/// </summary>
		public static bool Ended { get; private set; }

		/// <summary>Starts the game at "Loading" with the prefs file and the random seed given.</summary>
		public static void Start(string prefsFile, int seed, bool match3Grid)
		{
			// The engine is reset first so nothing from an earlier run survives. Scenes.Register
			// fills the scene list before LoadLevelNow looks up "Loading" in it.
			Engine.Reset();
			Ended = false;
			PlayerPrefs.UseFile(prefsFile);
			// A fixed seed makes every Random draw repeat from run to run.
			UnityEngine.Random.seed = seed;
			Scenes.Register(match3Grid);
			Engine.LoadLevelNow("Loading");
		}

		public static void Frames(int count)
		{
			// The loop stops early if a frame asked to quit, so a quit request ends the remaining
			// count at once.
			for (int i = 0; i < count && !Ended; i++)
			{
				Engine.Frame();
				if (Engine.QuitRequested) Quit();
			}
		}

		private static void Quit()
		{
			// Every object hears OnApplicationQuit before Ended stops further frames.
			Engine.Broadcast("OnApplicationQuit", null);
			Ended = true;
		}

		/// <summary>Runs one command and gives what it prints.</summary>
		public static string Run(string line)
		{
			// Only the command word is split off. arg keeps the rest with its inner spaces, which
			// press, tap and type use whole, while args breaks it on spaces and drops empty
			// pieces.
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			string[] args = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (parts[0])
			{
				// Seconds are turned into frames at 60 a second, so "wait 0.5" runs Round(30) = 30
				// frames.
				case "wait": Frames((int)Math.Round(Number(args[0]) * 60)); return "";
				case "frames": Frames(int.Parse(args[0])); return "";
				case "screen": return Screen();
				case "click": Click(Number(args[0]), Number(args[1])); return "";
				case "press": return Press(arg);
				case "drag": Drag(Number(args[0]), Number(args[1]), Number(args[2]), Number(args[3])); return "";
				case "tap": return Tap(arg);
				case "type":
					// All characters are queued first and one frame follows, so they all arrive in
					// the same frame.
					foreach (char c in arg) Input.QueueKey(KeyCode.None, c);
					Frames(1);
					return "";
				case "key":
					// The key name is parsed ignoring case, so "key return" gives KeyCode.Return.
					// It carries no character.
					Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true), '\0');
					Frames(1);
					return "";
				case "objects": return Objects();
				case "send": return Send(args);
				case "quit": Quit(); return "";
				default: return "unknown command: " + parts[0] + "\n";
			}
		}

		/// <summary>
		/// Invariant culture makes "0.5" parse the same whatever the machine's locale.
		/// </summary>
		private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>
		/// A press and a release, each followed by its own frame: two frames in all.
		/// </summary>
		public static void Click(float x, float y)
		{
			Input.QueuePointer(EventType.MouseDown, x, y);
			Frames(1);
			Input.QueuePointer(EventType.MouseUp, x, y);
			Frames(1);
		}

		/// <summary>
		/// Twelve frames in all. With ten steps from (0, 0) to (100, 50), step 3 moves to (30, 15),
		/// and step 10 lands exactly on the end point before the release.
		/// </summary>
		private static void Drag(float x1, float y1, float x2, float y2)
		{
			const int steps = 10;
			Input.QueuePointer(EventType.MouseDown, x1, y1);
			Frames(1);
			for (int i = 1; i <= steps; i++)
			{
				Input.QueuePointer(EventType.MouseDrag, x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
				Frames(1);
			}
			Input.QueuePointer(EventType.MouseUp, x2, y2);
			Frames(1);
		}

		private static string Press(string text)
		{
			// The control is found by the text it showed, and the click goes to its centre. For
			// example, x 100 with width 200 gives 200.
			GuiEntry entry = GuiRecord.Find(text);
			if (entry == null) return "no control shows \"" + text + "\"\n";
			Click(entry.Rect.x + entry.Rect.width / 2, entry.Rect.y + entry.Rect.height / 2);
			return "";
		}

		/// <summary>The GUI point of a named object: its collider's centre, its GUITexture's centre, or its position.</summary>
		public static Vector2? PointOf(string name)
		{
			// A GUITexture wins over a collider, and a collider's centre wins over the plain
			// position. Both screen results are flipped so y counts down from the top: on a 768
			// high screen, screen y 100 becomes 668.
			GameObject go = GameObject.Find(name);
			if (go == null) return null;
			GUITexture texture = go.GetComponent<GUITexture>();
			if (texture != null)
			{
				Rect r = texture.GetScreenRect();
				return new Vector2(r.x + r.width / 2, UnityEngine.Screen.height - (r.y + r.height / 2));
			}
			Collider collider = go.GetComponent<Collider>();
			Vector3 world = collider != null ? collider.bounds.center : go.transform.position;
			Vector3 screen = Camera.main.WorldToScreenPoint(world);
			return new Vector2(screen.x, UnityEngine.Screen.height - screen.y);
		}

		private static string Tap(string name)
		{
			Vector2? point = PointOf(name);
			if (point == null) return "no object \"" + name + "\"\n";
			Click(point.Value.x, point.Value.y);
			return "";
		}

		private static string Send(string[] args)
		{
			// Instantiated prefabs carry the "(Clone)" suffix, so the bare name is tried first and
			// then the suffixed one.
			GameObject go = GameObject.Find(args[0]) ?? GameObject.Find(args[0] + "(Clone)");
			if (go == null) return "no object \"" + args[0] + "\"\n";
			// The optional third word is the only argument passed. DontRequireReceiver lets the
			// call go through even when no component handles the message, and one frame follows.
			go.SendMessage(args[1], args.Length > 2 ? args[2] : null, SendMessageOptions.DontRequireReceiver);
			Frames(1);
			return "";
		}

		private static string Screen()
		{
			var b = new StringBuilder();
			b.AppendLine("scene: " + Application.loadedLevelName);
			foreach (GuiEntry e in GuiRecord.Last)
			{
				// The format "0" rounds each rect number to a whole one.
				b.AppendFormat(CultureInfo.InvariantCulture, "{0} [{1:0},{2:0} {3:0}x{4:0}] {5}\n", e.Kind, e.Rect.x, e.Rect.y, e.Rect.width, e.Rect.height, e.Text);
			}
			return b.ToString();
		}

		private static string Objects()
		{
			var b = new StringBuilder();
			foreach (GameObject go in Engine.SceneObjects())
			{
				b.AppendFormat(CultureInfo.InvariantCulture, "{0} tag={1} layer={2} active={3} pos={4}", Path(go.transform), go.tag, go.layer, go.activeInHierarchy, go.transform.position);
				Renderer r = go.GetComponent<Renderer>();
				// sharedMaterial is read rather than material, because reading material would give
				// the renderer its own copy and change what the listing shows.
				if (r != null) b.AppendFormat(CultureInfo.InvariantCulture, " renderer={0} material={1}", r.enabled ? "on" : "off", r.sharedMaterial == null ? "none" : r.sharedMaterial.name + " color=" + r.sharedMaterial.color);
				MeshFilter f = go.GetComponent<MeshFilter>();
				if (f != null && f.mesh != null && f.mesh.uv.Length > 0)
				{
					// The atlas cell the uvs show: column from the left, row from the top.
					float u = f.mesh.uv.Min(p => p.x), v = f.mesh.uv.Max(p => p.y), w = f.mesh.uv.Max(p => p.x) - u, h = v - f.mesh.uv.Min(p => p.y);
					// For uvs spanning u 0.25 to 0.5 and v 0.5 to 1, u = 0.25, w = 0.25, v = 1 and
					// h = 0.5. That gives column 1, row 0, of 4x2.
					b.AppendFormat(CultureInfo.InvariantCulture, " cell={0},{1} of {2}x{3}", Math.Round(u / w), Math.Round((1 - v) / h), Math.Round(1 / w), Math.Round(1 / h));
				}
				b.AppendLine();
			}
			return b.ToString();
		}

		/// <summary>
		/// Builds the path recursively from the root, joined by "/", as in "Shooter/Shooter
		/// Spring".
		/// </summary>
		private static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
	}
}
