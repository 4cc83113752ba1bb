// Stand-in for Unity's Time, Input, Screen, Application, PlayerPrefs, Random, Resources, Debug, GUI and Gizmos.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1;

		internal static void Advance(float dt) {
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void Reset() {
			deltaTime = time = realtimeSinceStartup = 0;
			timeScale = 1;
		}
	}

	public enum KeyCode { None, Backspace, Escape }

	public static class Input {
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition;
		static bool down, held, up;
		static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		public static void PressMouse(Vector3 position) {
			mousePosition = position;
			down = held = true;
		}

		public static void ReleaseMouse() {
			up = held;
			held = false;
		}

		public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }

		internal static void EndFrame() {
			down = up = false;
			keysUp.Clear();
		}
	}

	public static class Screen {
		public static int width = 480;
		public static int height = 800;
	}

	public static class Application {
		internal static int pendingLevel = -1;
		public static int loadedLevel { get; set; }
		public static bool quitRequested { get; internal set; }

		public static void LoadLevel(int index) { pendingLevel = index; }

		public static AsyncOperation LoadLevelAsync(int index) {
			LoadLevel(index);
			return new AsyncOperation();
		}

		public static void Quit() {
			quitRequested = true;
			foreach (GameObject go in UnityHost.objects.ToArray()) go.SendMessage("OnApplicationQuit");
		}
	}

	/// <summary>
	/// Values live only in this dictionary for the life of the process, unlike Unity, which saves
	/// them to disk.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Random {
		static System.Random rng = new System.Random();
		static int seedValue;

		public static int seed {
			get { return seedValue; }
			set {
				seedValue = value;
				rng = new System.Random(value);
			}
		}

		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + value * (max - min); }
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
	}

	public static class Resources {
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type) {
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*")) {
				Object asset;
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".png" || ext == ".jpg") {
					byte[] b = File.ReadAllBytes(file);
					asset = new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
				} else {
					asset = new TextAsset(File.ReadAllText(file));
				}
				asset.name = Path.GetFileNameWithoutExtension(file);
				if (type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object {
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public static class Debug {
		/// <summary>
		/// Always true here, unlike Unity, where it is false in a non-development player build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class GUI {
		public static int depth;
		public static Color color = Color.white;
		/// <summary>
		/// Draws nothing in this stub, while Unity renders the texture during OnGUI.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) {}
	}

	public static class Gizmos {
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) {}
	}
}
