// Stand-in for Unity's UnityEngine Resources and WWW (not Unity's code): text assets from the Resources folder, placeholder art and prefabs, real HTTP GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityStandIn;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] textExts = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

		internal static string FindText(string path)
		{
			if (string.IsNullOrEmpty(Engine.ResourcesPath) || !Directory.Exists(Engine.ResourcesPath)) return null;
			string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			foreach (string ext in textExts)
			{
				string p = Path.Combine(dir, file + ext);
				if (File.Exists(p)) return p;
			}
			if (!Directory.Exists(dir)) return null;
			foreach (string p in Directory.GetFiles(dir))
				if (string.Equals(Path.GetFileNameWithoutExtension(p), file, StringComparison.OrdinalIgnoreCase) && Array.IndexOf(textExts, Path.GetExtension(p).ToLowerInvariant()) >= 0) return p;
			return null;
		}

		static TextAsset LoadText(string path)
		{
			string file = FindText(path);
			if (file == null) return null;
			TextAsset t = new TextAsset();
			t.data = File.ReadAllBytes(file);
			t.name = Path.GetFileName(path);
			return t;
		}

		static Type UntypedType(string path)
		{
			if (Engine.PrefabFor(path) != null) return typeof(GameObject);
			string best = null;
			foreach (string k in Engine.AssetTypes.Keys) if (path.StartsWith(k, StringComparison.OrdinalIgnoreCase) && (best == null || k.Length > best.Length)) best = k;
			if (best != null) return Engine.AssetTypes[best];
			return FindText(path) != null ? typeof(TextAsset) : typeof(GameObject);
		}

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			path = path.Replace('\\', '/').Trim('/');
			Type type = systemTypeInstance;
			if (type == null || type == typeof(Object)) type = UntypedType(path);
			string key = type.FullName + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			if (type == typeof(TextAsset)) o = LoadText(path);
			else if (type == typeof(GameObject) || type == typeof(Transform)) { GameObject g = Engine.PrefabAsset(path); o = type == typeof(GameObject) ? (Object)g : g.transform; }
			else if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject g = Engine.PrefabAsset(path);
				o = g.GetComponent(type);
			}
			else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
			{
				o = (Object)Activator.CreateInstance(type);
				o.name = Path.GetFileName(path);
			}
			if (o != null) cache[key] = o;
			return o;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> l = new List<Object>();
			// Only prefab paths are walked, so text assets and other types under the folder are
			// never returned. Unity loads every asset in the folder.
			foreach (string p in Engine.PrefabPathsUnder(path))
			{
				Object o = Load(p, typeof(GameObject));
				if (systemTypeInstance.IsInstanceOfType(o)) l.Add(o);
			}
			return l.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }

		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.done = true; op.prog = 1f; return op; }
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] data = new byte[0];
		string err;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = await client.GetAsync(url);
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { err = e.GetBaseException().Message; }
				done = true;
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 here, while Unity reports the fraction downloaded so far.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return done ? System.Text.Encoding.UTF8.GetString(data) : ""; } }
		/// <summary>
		/// Each read returns a new blank texture and ignores the downloaded bytes, while Unity
		/// decodes the response into the texture.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(); } }
		public override bool keepWaiting { get { return !done; } }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}
}

namespace UnityEngine.Networking
{
	internal static class NetworkingNamespace { }
}
