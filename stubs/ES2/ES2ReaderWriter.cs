// Stand-in for Easy Save 2's ES2Reader and ES2Writer (not Easy Save's code). The layout is this stand-in's own:
// every value starts with a tag naming its type (0 for null) and its registered ES2Type writes the rest, so a
// value read back as another type fails at once instead of shifting every later field.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class ES2Writer
{
	internal readonly BinaryWriter writer;

	internal ES2Writer(Stream stream)
	{
		writer = new BinaryWriter(stream, Encoding.UTF8);
	}

	public void Write<T>(T param)
	{
		if (Header(param, typeof(T), ""))
			ES2TypeManager.GetES2Type(typeof(T)).Write(param, this);
	}

	public void Write<T>(T[] param)
	{
		if (Header(param, typeof(T), "[]"))
			Items(param);
	}

	public void Write<T>(T[,] param)
	{
		if (!Header(param, typeof(T), "[,]"))
			return;
		writer.Write(param.GetLength(0));
		writer.Write(param.GetLength(1));
		for (int i = 0; i < param.GetLength(0); i++)
			for (int j = 0; j < param.GetLength(1); j++)
				Write<T>(param[i, j]);
	}

	internal void WriteList<T>(List<T> param)
	{
		if (Header(param, typeof(T), " List"))
			Items(param);
	}

	internal void WriteDictionary<TKey, TValue>(Dictionary<TKey, TValue> param)
	{
		if (!Header(param, typeof(TKey), "," + ES2Layout.Name(typeof(TValue)) + " Dictionary"))
			return;
		writer.Write(param.Count);
		foreach (KeyValuePair<TKey, TValue> pair in param)
		{
			Write<TKey>(pair.Key);
			Write<TValue>(pair.Value);
		}
	}

	void Items<T>(ICollection<T> items)
	{
		writer.Write(items.Count);
		foreach (T item in items)
			Write<T>(item);
	}

	// 0 for null, else the tag; true when the value follows.
	bool Header(object param, Type type, string form)
	{
		writer.Write(param == null ? 0 : ES2Layout.Tag(type, form));
		return param != null;
	}
}

public class ES2Reader
{
	internal readonly BinaryReader reader;

	internal ES2Reader(Stream stream)
	{
		reader = new BinaryReader(stream, Encoding.UTF8);
	}

	public T Read<T>()
	{
		if (!Header(typeof(T), ""))
			return default(T);
		object value = ES2TypeManager.GetES2Type(typeof(T)).Read(this);
		if (typeof(T).IsEnum)
			return (T)Enum.ToObject(typeof(T), value);
		return (T)value;
	}

	public T[] ReadArray<T>()
	{
		return Header(typeof(T), "[]") ? Items<T>().ToArray() : null;
	}

	public T[,] Read2DArray<T>()
	{
		if (!Header(typeof(T), "[,]"))
			return null;
		int rows = reader.ReadInt32();
		T[,] result = new T[rows, reader.ReadInt32()];
		for (int i = 0; i < rows; i++)
			for (int j = 0; j < result.GetLength(1); j++)
				result[i, j] = Read<T>();
		return result;
	}

	internal List<T> ReadList<T>()
	{
		return Header(typeof(T), " List") ? Items<T>() : null;
	}

	internal Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>()
	{
		if (!Header(typeof(TKey), "," + ES2Layout.Name(typeof(TValue)) + " Dictionary"))
			return null;
		int count = reader.ReadInt32();
		Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>(count);
		for (int i = 0; i < count; i++)
		{
			TKey key = Read<TKey>();
			result[key] = Read<TValue>();
		}
		return result;
	}

	List<T> Items<T>()
	{
		int count = reader.ReadInt32();
		List<T> result = new List<T>(count);
		for (int i = 0; i < count; i++)
			result.Add(Read<T>());
		return result;
	}

	// False for a stored null; throws when the stored value is of another type than the one asked for.
	bool Header(Type type, string form)
	{
		int tag = reader.ReadInt32();
		if (tag == 0)
			return false;
		if (tag != ES2Layout.Tag(type, form))
			throw new InvalidDataException("ES2: the data does not hold a " + ES2Layout.Name(type) + form + " here (written with another type or field order)");
		return true;
	}
}

static class ES2Layout
{
	// Enums share the handler registered for System.Enum, so any enum reads back as any other.
	internal static string Name(Type type)
	{
		return type.IsEnum ? "System.Enum" : type.FullName;
	}

	// FNV-1a of the type's name and form ("", "[]", "[,]", " List", ...); never 0, which marks null.
	internal static int Tag(Type type, string form)
	{
		uint hash = 2166136261;
		foreach (char c in Name(type) + form)
			hash = (hash ^ c) * 16777619;
		return hash == 0 ? 1 : (int)hash;
	}
}
