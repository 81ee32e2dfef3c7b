// Stand-in for the Unity engine's services: a fixed-step Time, Debug printing lines, PlayerPrefs in
// a file under GAME_DATA, Resources from the Resources folder, Application, Input fed by the
// Player, and Screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		// Waits end within this much of their time, so a second is always thirty frames.
		internal const float Epsilon = 0.001f;

		public const double FrameStep = 1.0 / 30.0;
		static double clock;
		public static float time { get { return (float)clock; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		/// <summary>
		/// Each frame advances by exactly one thirtieth of a second times timeScale, while Unity's
		/// deltaTime is the measured length of the last frame.
		/// </summary>
		internal static void Step()
		{
			frameCount++;
			deltaTime = (float)FrameStep * timeScale;
			clock += FrameStep * timeScale;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char n = s[++i];
				b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return b.ToString();
		}

		static void Set(string key, string value)
		{
			// Every change rewrites the whole file at once, while Unity writes PlayerPrefs to disk
			// on quit or on PlayerPrefs.Save.
			Values[key] = value;
			Save();
		}

		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : string.Empty; }

		public static int GetInt(string key)
		{
			int i;
			return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			if (File.Exists(FilePath)) File.Delete(FilePath);
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// Text files load as TextAsset; the art is absent, so a sprite is a blank placeholder, and
		// any other missing asset (sound) gives null.
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Sprite)) return new Sprite { name = path };
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
			return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
		}
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData") : dir;
			}
		}

		/// <summary>
		/// The URL is only printed to standard output, while Unity opens it with the system's
		/// browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit() { EngineHost.QuitRequested = true; }

		// Nothing is rendered, so the screenshot is a blank 1x1 PNG placeholder.
		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(persistentDataPath);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
		}
	}

	public enum KeyCode { None, Space, Escape }

	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool mouseDown, mouseHeld, mouseUp;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked, so other buttons always read false here, while Unity also
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		/// <summary>Player: the key is down for the next frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>Player: the mouse for the next frame (pressed: held down; first frames report down, release up).</summary>
		public static void SetMouse(Vector3 position, bool held)
		{
			mouseDown = held && !mouseHeld;
			mouseUp = !held && mouseHeld;
			mouseHeld = held;
			mousePosition = position;
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			mouseDown = mouseUp = false;
		}
	}

	public static class Screen
	{
		public static bool fullScreen;
	}
}
