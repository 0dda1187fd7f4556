// Stand-in for Easy Save 2's static ES2 class (not Easy Save's code): binary files under
// Application.persistentDataPath. A name is a path relative to that folder (a '/' makes a sub-folder) or a rooted
// path, used as given; "name?tag=t" keeps several tagged values in one file, "?savelocation=resources" puts the
// file under the repo's Resources folder (UnityStandIn.Engine.ResourcesPath).
// File layout (this stand-in's own): "ES2\0", entry count, then per entry its tag ("" when saved untagged), the
// stored type's name, the byte count and the value as ES2Writer writes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityStandIn;

public static class ES2
{
	public static bool initialised;

	static readonly byte[] magic = { (byte)'E', (byte)'S', (byte)'2', 0 };

	public static void Save<T>(T param, string identifier)
	{
		Put(identifier, ES2Layout.Name(typeof(T)), w => w.Write<T>(param));
	}

	public static void Save<T>(List<T> param, string identifier)
	{
		Put(identifier, "List<" + ES2Layout.Name(typeof(T)) + ">", w => w.WriteList<T>(param));
	}

	public static void Save<TKey, TValue>(Dictionary<TKey, TValue> param, string identifier)
	{
		Put(identifier, "Dictionary<" + ES2Layout.Name(typeof(TKey)) + "," + ES2Layout.Name(typeof(TValue)) + ">", w => w.WriteDictionary<TKey, TValue>(param));
	}

	public static T Load<T>(string identifier)
	{
		return Get(identifier, ES2Layout.Name(typeof(T))).Read<T>();
	}

	public static List<T> LoadList<T>(string identifier)
	{
		return Get(identifier, "List<" + ES2Layout.Name(typeof(T)) + ">").ReadList<T>();
	}

	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier)
	{
		return Get(identifier, "Dictionary<" + ES2Layout.Name(typeof(TKey)) + "," + ES2Layout.Name(typeof(TValue)) + ">").ReadDictionary<TKey, TValue>();
	}

	public static bool Exists(string identifier)
	{
		string tag;
		string path = Resolve(identifier, out tag);
		if (!File.Exists(path))
			return false;
		return tag == null || Find(ReadFile(path, identifier), tag) != null;
	}

	// Without a tag the file goes; with one only that tag.
	public static void Delete(string identifier)
	{
		string tag;
		string path = Resolve(identifier, out tag);
		if (!File.Exists(path))
			return;
		if (tag == null)
		{
			File.Delete(path);
			return;
		}
		List<Entry> entries = ReadFile(path, identifier);
		Entry entry = Find(entries, tag);
		if (entry != null)
		{
			entries.Remove(entry);
			WriteFile(path, entries);
		}
	}

	// Deletes the ES2 files under persistentDataPath (and the sub-folders left empty); other files there stay.
	public static void DeleteDefaultFolder()
	{
		string root = Application.persistentDataPath;
		if (!Directory.Exists(root))
			return;
		foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
			if (IsES2File(file))
				File.Delete(file);
		List<string> dirs = new List<string>(Directory.GetDirectories(root, "*", SearchOption.AllDirectories));
		dirs.Sort((a, b) => b.Length.CompareTo(a.Length));
		foreach (string dir in dirs)
			if (Directory.GetFileSystemEntries(dir).Length == 0)
				Directory.Delete(dir);
	}

	// The game's ES2Init.Init fills ES2TypeManager.types; when no scene ran it yet, it is called by name, as the
	// stand-in cannot see the game's assembly.
	internal static void Init()
	{
		if (initialised && ES2TypeManager.types != null)
			return;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type init = assembly.GetType("ES2Init");
			if (init != null)
			{
				init.GetMethod("Init", BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
				return;
			}
		}
		if (ES2TypeManager.types == null)
			throw new InvalidOperationException("ES2: ES2TypeManager.types is empty and no ES2Init.Init() was found");
	}

	class Entry
	{
		public string tag;
		public string type;
		public byte[] data;
	}

	static void Put(string identifier, string type, Action<ES2Writer> write)
	{
		Init();
		string tag;
		string path = Resolve(identifier, out tag);
		MemoryStream stream = new MemoryStream();
		ES2Writer writer = new ES2Writer(stream);
		write(writer);
		writer.writer.Flush();
		Entry entry = new Entry { tag = tag ?? "", type = type, data = stream.ToArray() };
		List<Entry> entries = new List<Entry>();
		if (tag != null && File.Exists(path))
		{
			entries = ReadFile(path, identifier);
			entries.Remove(Find(entries, tag));
		}
		entries.Add(entry);
		WriteFile(path, entries);
	}

	static ES2Reader Get(string identifier, string type)
	{
		Init();
		string tag;
		string path = Resolve(identifier, out tag);
		if (!File.Exists(path))
			throw new FileNotFoundException("ES2: no file for \"" + identifier + "\"", path);
		Entry entry = Find(ReadFile(path, identifier), tag ?? "");
		if (entry == null)
			throw new KeyNotFoundException("ES2: \"" + identifier + "\" names no value in its file (tag \"" + (tag ?? "") + "\")");
		if (entry.type != type)
			throw new InvalidCastException("ES2: \"" + identifier + "\" holds a " + entry.type + ", not a " + type);
		return new ES2Reader(new MemoryStream(entry.data));
	}

	// Splits "path?tag=t&savelocation=resources"; tag is null when none is given.
	static string Resolve(string identifier, out string tag)
	{
		tag = null;
		bool resources = false;
		string name = identifier;
		int q = identifier.IndexOf('?');
		if (q >= 0)
		{
			name = identifier.Substring(0, q);
			foreach (string part in identifier.Substring(q + 1).Split('&'))
			{
				int eq = part.IndexOf('=');
				string key = eq < 0 ? part : part.Substring(0, eq);
				string value = eq < 0 ? "" : part.Substring(eq + 1);
				if (key == "tag")
					tag = value;
				else if (key == "savelocation")
					resources = value == "resources";
			}
		}
		if (resources)
			return Path.Combine(Engine.ResourcesPath, name);
		if (Path.IsPathRooted(name))
			return name;
		return Path.Combine(Application.persistentDataPath, name);
	}

	static Entry Find(List<Entry> entries, string tag)
	{
		return entries.Find(e => e.tag == tag);
	}

	static bool IsES2File(string path)
	{
		byte[] head = new byte[magic.Length];
		using (FileStream stream = File.OpenRead(path))
			if (stream.Read(head, 0, head.Length) != head.Length)
				return false;
		return ((ReadOnlySpan<byte>)head).SequenceEqual(magic);
	}

	static List<Entry> ReadFile(string path, string identifier)
	{
		if (!IsES2File(path))
			throw new InvalidDataException("ES2: the file of \"" + identifier + "\" is not an ES2 file");
		List<Entry> entries = new List<Entry>();
		using (BinaryReader reader = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
		{
			reader.ReadBytes(magic.Length);
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Entry entry = new Entry { tag = reader.ReadString(), type = reader.ReadString() };
				entry.data = reader.ReadBytes(reader.ReadInt32());
				entries.Add(entry);
			}
		}
		return entries;
	}

	static void WriteFile(string path, List<Entry> entries)
	{
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir))
			Directory.CreateDirectory(dir);
		MemoryStream stream = new MemoryStream();
		using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
		{
			writer.Write(magic);
			writer.Write(entries.Count);
			foreach (Entry entry in entries)
			{
				writer.Write(entry.tag);
				writer.Write(entry.type);
				writer.Write(entry.data.Length);
				writer.Write(entry.data);
			}
		}
		File.WriteAllBytes(path, stream.ToArray());
	}
}
