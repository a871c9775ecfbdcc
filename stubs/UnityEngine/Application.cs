// A plain stand-in for Unity's Application (scenes, web page calls), Resources, Debug and PlayerPrefs, not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		sealed class PendingLoad
		{
			internal string name;
			internal AsyncOperation operation;
		}

		static readonly List<PendingLoad> loads = new List<PendingLoad>();
		static string levelName = "";

		internal static void Reset()
		{
			loads.Clear();
			levelName = "";
		}

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return levelName; } }
		public static void LoadLevel(string name) { Queue(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Queue(name); }

		static AsyncOperation Queue(string name)
		{
			AsyncOperation op = new AsyncOperation();
			if (name == null || !Engine.scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				op.done = true;
				return op;
			}
			loads.Add(new PendingLoad { name = name, operation = op });
			return op;
		}

		/// <summary>End of frame: replaces the scene with the builder's.</summary>
		internal static void ProcessLoads()
		{
			while (loads.Count > 0)
			{
				PendingLoad load = loads[0];
				loads.RemoveAt(0);
				Action build;
				if (!Engine.scenes.TryGetValue(load.name, out build))
				{
					load.operation.done = true;
					continue;
				}
				foreach (GameObject go in Engine.gameObjects.ToArray())
					if (!go.destroyed && go.transform.parentTransform == null && !go.isAssetRoot && !go.dontDestroyOnLoad)
						Engine.DestroyNow(go);
				levelName = load.name;
				Engine.BeginDefer();
				try
				{
					if (build != null)
						build();
				}
				catch (Exception e)
				{
					Engine.LogException(e);
				}
				finally
				{
					Engine.EndDefer();
				}
				load.operation.done = true;
			}
		}

		/// <summary>
		/// Only prints the address, while Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Write("[open url] " + url); }

		/// <summary>
		/// Only prints the call with its arguments, while Unity calls that JavaScript function on
		/// the page hosting the player.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			StringBuilder line = new StringBuilder("[page] ").Append(functionName).Append('(');
			if (args != null)
			{
				for (int i = 0; i < args.Length; i++)
				{
					if (i > 0)
						line.Append(", ");
					object a = args[i];
					if (a is bool)
						line.Append((bool)a ? "true" : "false");
					else if (a is IFormattable)
						line.Append(((IFormattable)a).ToString(null, CultureInfo.InvariantCulture));
					else
						line.Append(a == null ? "null" : a.ToString());
				}
			}
			Debug.Write(line.Append(')').ToString());
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

		internal static void Reset() { texts.Clear(); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// Apart from registered assets, only .xml and .txt files load, as TextAssets cached per
		/// path; Unity loads any asset type stored under a Resources folder.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			Object asset;
			if (Engine.assets.TryGetValue(path, out asset) && !(asset is null) && !asset.destroyed && systemTypeInstance.IsInstanceOfType(asset))
				return asset;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return null;
			TextAsset text;
			if (texts.TryGetValue(path, out text))
				return text;
			string file = FindFile(path);
			if (file == null)
				return null;
			text = new TextAsset();
			text.text = File.ReadAllText(file);
			int slash = path.LastIndexOf('/');
			text.name = slash >= 0 ? path.Substring(slash + 1) : path;
			texts[path] = text;
			return text;
		}

		static string FindFile(string path)
		{
			string root = EngineHost.ResourcesDirectory;
			if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
				return null;
			foreach (string ext in new[] { ".xml", ".txt" })
			{
				string exact = Path.Combine(root, path + ext);
				if (File.Exists(exact))
					return exact;
				// Unity's look-up ignores case
				foreach (string file in Directory.EnumerateFiles(root, "*" + ext, SearchOption.AllDirectories))
					if (string.Equals(Path.GetRelativePath(root, file).Replace('\\', '/'), path + ext, StringComparison.OrdinalIgnoreCase))
						return file;
			}
			return null;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here, while Unity reports true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		internal static void Write(string line)
		{
			TextWriter output = EngineHost.Output ?? Console.Out;
			output.WriteLine((line ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + (message == null ? "Null" : message.ToString())); }
		public static void LogError(object message) { Write("Error: " + (message == null ? "Null" : message.ToString())); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool loaded;
		static string loadedFrom;

		internal static void Reset()
		{
			values.Clear();
			loaded = false;
			loadedFrom = null;
		}

		static void EnsureLoaded()
		{
			string path = EngineHost.PlayerPrefsPath;
			if (loaded && loadedFrom == path)
				return;
			loaded = true;
			loadedFrom = path;
			values.Clear();
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return;
			// one value a line: type (s, i, f), key and value, each escaped
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split(' ');
				if (parts.Length != 3)
					continue;
				string key = Uri.UnescapeDataString(parts[1]);
				string raw = Uri.UnescapeDataString(parts[2]);
				int i;
				float f;
				if (parts[0] == "i" && int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
					values[key] = i;
				else if (parts[0] == "f" && float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
					values[key] = f;
				else if (parts[0] == "s")
					values[key] = raw;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			EnsureLoaded();
			object value;
			return key != null && values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		static void Set(string key, object value)
		{
			if (key == null)
				return;
			EnsureLoaded();
			values[key] = value;
			// Each change rewrites the whole file at once, while Unity keeps changes in memory
			// until Save or a normal quit.
			Save();
		}

		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { Set(key, value); }

		public static bool HasKey(string key)
		{
			EnsureLoaded();
			return key != null && values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			EnsureLoaded();
			values.Clear();
			Save();
		}

		public static void Save()
		{
			EnsureLoaded();
			string path = EngineHost.PlayerPrefsPath;
			if (string.IsNullOrEmpty(path))
				return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> p in values)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string raw = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				b.Append(type).Append(' ').Append(Uri.EscapeDataString(p.Key)).Append(' ').Append(Uri.EscapeDataString(raw)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(dir))
				Directory.CreateDirectory(dir);
			File.WriteAllText(path, b.ToString());
		}
	}
}
