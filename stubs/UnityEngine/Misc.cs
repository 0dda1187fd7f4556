// Stand-in for Unity's UnityEngine Time, Debug, Application, Screen, SystemInfo, PlayerPrefs and Input (not Unity's code): simulated clock, console log, file-backed prefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
	public static class Time
	{
		internal static double td, utd;
		internal static float t, ut, dt = 1f / 60f, udt = 1f / 60f, scale = 1f, levelStart;
		internal static int frames;

		public static float time { get { return t; } }
		public static float deltaTime { get { return dt; } }
		public static float smoothDeltaTime { get { return dt; } }
		public static float unscaledTime { get { return ut; } }
		public static float unscaledDeltaTime { get { return udt; } }
		public static float realtimeSinceStartup { get { return ut; } }
		public static float timeSinceLevelLoad { get { return t - levelStart; } }
		public static float fixedTime { get { return t; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int frameCount { get { return frames; } }
		public static float timeScale
		{
			get { return scale; }
			set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); scale = value; }
		}
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		/// <summary>
		/// Always true in this stub, while Unity reports whether the running player is a
		/// development build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		internal static void Write(LogType type, string text)
		{
			if (Engine.LogToConsole)
			{
				if (type == LogType.Log) Console.WriteLine(text);
				else Console.WriteLine(type + ": " + text);
			}
			Application.Raise(text, type);
		}

		static string S(object o) { return o == null ? "Null" : o.ToString(); }

		public static void Log(object message) { Write(LogType.Log, S(message)); }
		public static void Log(object message, Object context) { Write(LogType.Log, S(message)); }
		public static void LogWarning(object message) { Write(LogType.Warning, S(message)); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, S(message)); }
		public static void LogError(object message) { Write(LogType.Error, S(message)); }
		public static void LogError(object message, Object context) { Write(LogType.Error, S(message)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, S(exception)); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, S(exception)); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, S(message)); }
		/// <summary>
		/// Empty here, so nothing is drawn, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which pauses the editor.
		/// </summary>
		public static void Break() { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// The stack trace passed to listeners is always empty here, while Unity fills it in.
		/// </summary>
		internal static void Raise(string text, LogType type) { LogCallback cb = logMessageReceived; if (cb != null) cb(text, "", type); }

		/// <summary>
		/// Fixed to Android here, whatever the host actually is.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static string dataPath { get { return Engine.DataPath; } }
		public static string temporaryCachePath { get { return Engine.TemporaryCachePath; } }
		public static string streamingAssetsPath { get { return Path.Combine(Engine.DataPath, "StreamingAssets"); } }
		public static string version { get { return Engine.Version; } }
		public static string identifier { get { return Engine.Identifier; } }
		public static string bundleIdentifier { get { return Engine.Identifier; } }
		public static string productName { get { return Engine.ProductName; } }
		public static SystemLanguage systemLanguage { get { return Engine.SystemLanguage; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Only logs the URL, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, and SetResolution ignores its arguments, while Unity reports
		/// and changes the real window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static void SetResolution(int width, int height, bool fullscreen) { }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (SHA1 sha = SHA1.Create())
				{
					// Unlike Unity's device-specific id, this is the hex SHA-1 of the persistent
					// data path, so it changes whenever that folder changes.
					byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(Path.GetFullPath(Engine.PersistentDataPath)));
					StringBuilder sb = new StringBuilder();
					foreach (byte b in h) sb.Append(b.ToString("x2"));
					return sb.ToString();
				}
			}
		}
		public static string deviceModel { get { return "StandIn Device"; } }
		public static string deviceName { get { return "StandIn"; } }
		public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
		public static int systemMemorySize { get { return 4096; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload()
		{
			values = new Dictionary<string, string>();
			loadedFrom = Engine.PersistentDataPath;
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		static Dictionary<string, string> Values
		{
			get { if (values == null || loadedFrom != Engine.PersistentDataPath) Reload(); return values; }
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void Write()
		{
			Directory.CreateDirectory(Engine.PersistentDataPath);
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		/// <summary>
		/// Each change is written to the file at once, so the empty Save below loses nothing, while
		/// Unity writes to disk only on Save or on quit.
		/// </summary>
		static void Set(string key, string v) { Values[key] = v; Write(); }

		static bool TryGet(string key, char kind, out string v)
		{
			string s;
			v = null;
			if (!Values.TryGetValue(key, out s) || s.Length == 0 || s[0] != kind) return false;
			v = s.Substring(1);
			return true;
		}

		public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + (value ?? "")); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; return TryGet(key, 'i', out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v; return TryGet(key, 'f', out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return TryGet(key, 's', out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
		public static void DeleteAll() { Values.Clear(); Write(); }
		public static void Save() { }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pending = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> releasePending = new HashSet<KeyCode>();

		internal static void NextFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyCode k in releasePending) { held.Remove(k); up.Add(k); }
			releasePending.Clear();
			// A key queued in pending counts as down and held for exactly one frame and then as up
			// on the next, so a held key cannot be simulated, unlike Unity.
			foreach (KeyCode k in pending) { down.Add(k); held.Add(k); releasePending.Add(k); }
			pending.Clear();
		}

		internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); pending.Clear(); releasePending.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Always zero here, so no touches are ever reported.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool multiTouchEnabled { get; set; }
	}
}
