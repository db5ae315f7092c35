// Stand-in for the Unity engine: Application, PlayerPrefs, Debug, Time, Input, Screen, KeyCode, RuntimePlatform, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using StbImageWriteSharp;

namespace UnityEngine {
	public static class Application {
		/// <summary>
		/// The platform is always Android in this stub, whatever it runs on; Unity reports the
		/// platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Always false here, whereas Unity gives true when running inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string dataPath { get { return Engine.AssetsRoot; } }
		public static string persistentDataPath {
			get {
				// Unity gives a per-application folder chosen by the platform; this stub takes the
				// PERSISTENT_DATA_PATH environment variable, or "./save" when it is unset or
				// empty.
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				return string.IsNullOrEmpty(p) ? "./save" : p;
			}
		}
		public static int targetFrameRate { get; set; }

		// At the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// Only logs the URL; Unity opens it in the browser or the app that handles it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() {
			// Logs and sets Engine.QuitRequested instead of closing the player at once as Unity
			// does.
			Debug.Log("Quit");
			Engine.QuitRequested = true;
		}

		// A blank (black) PNG of the screen's size, written by StbImageWriteSharp; a relative name is under persistentDataPath.
		public static void CaptureScreenshot(string filename) {
			// The file is written at once here; Unity writes it only after the current frame has
			// been rendered.
			string path = Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			using (FileStream file = File.Create(path))
				new ImageWriter().WritePng(new byte[Screen.width * Screen.height * 3], Screen.width, Screen.height, ColorComponents.RedGreenBlue, file);
		}
	}

	// Kept in memory; Save() writes <persistentDataPath>/PlayerPrefs.json, read back by Engine.Start.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }

		// {"int": {...}, "float": {...}, "string": {...}}
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			var doc = new Dictionary<string, Dictionary<string, object>> {
				["int"] = prefs.Where(p => p.Value is int).ToDictionary(p => p.Key, p => p.Value),
				["float"] = prefs.Where(p => p.Value is float).ToDictionary(p => p.Key, p => p.Value),
				["string"] = prefs.Where(p => p.Value is string).ToDictionary(p => p.Key, p => p.Value),
			};
			File.WriteAllText(FilePath, JsonSerializer.Serialize(doc));
		}

		internal static void Load() {
			prefs.Clear();
			if (!File.Exists(FilePath)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
				foreach (JsonProperty section in doc.RootElement.EnumerateObject())
					foreach (JsonProperty p in section.Value.EnumerateObject())
						prefs[p.Name] = section.Name == "int" ? (object)p.Value.GetInt32() : section.Name == "float" ? (object)p.Value.GetSingle() : p.Value.GetString();
		}
	}

	// One line each on standard output; warnings and errors are prefixed.
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
		/// <summary>
		/// Does nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class Time {
		public static float deltaTime { get { return Engine.dt; } }
		public static float time { get { return (float)Engine.now; } }
		public static float timeScale { get; set; } = 1f;
	}

	// Set by the host: PressKey, SetAcceleration. No axis is set, so GetAxis answers 0.
	public static class Input {
		static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		static Vector3 tilt;

		public static bool GetKeyDown(KeyCode key) { return downFrame.TryGetValue(key, out int f) && f == Engine.frameCount; }
		public static bool GetKeyUp(KeyCode key) { return downFrame.TryGetValue(key, out int f) && f + 1 == Engine.frameCount; }
		public static float GetAxis(string axisName) { return 0f; }
		public static Vector3 acceleration { get { return tilt; } }

		// Down in the next frame, up in the frame after.
		public static void PressKey(KeyCode key) { downFrame[key] = Engine.frameCount + 1; }
		public static void SetAcceleration(Vector3 value) { tilt = value; }

		internal static bool Pending { get { return downFrame.Values.Any(f => f + 1 > Engine.frameCount); } }
		internal static void Reset() {
			downFrame.Clear();
			tilt = Vector3.zero;
		}
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed at 640 by 1136 here; Unity reports the real screen resolution, which
		/// can change.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	/// <summary>
	/// Only these two keys exist in this stub, with Unity's values; Unity defines many more.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute {
		/// <summary>
		/// The item name is ignored here; Unity adds the method to the component's Inspector
		/// context menu.
		/// </summary>
		public ContextMenu(string itemName) { }
	}
}
