// Stand-in for Easy Save 2's built-in ES2_* handlers that ES2Init registers (not Easy Save's code). Primitives,
// enums and Unity's number structs (vectors, Color, Rect, Bounds, Matrix4x4, BoneWeight, gradient keys) really
// write and read; no caller saves a Unity object (Transform, Mesh, Texture2D, colliders, ...) or a Gradient, so
// their handlers exist and keep nothing.
using System;
using System.IO;
using UnityEngine;

// A handler that writes and reads the value straight through the file's BinaryWriter and BinaryReader.
public class ES2Value<T> : ES2Type
{
	readonly Action<BinaryWriter, T> write;
	readonly Func<BinaryReader, object> read;

	public ES2Value(Action<BinaryWriter, T> write, Func<BinaryReader, object> read) : base(typeof(T))
	{
		this.write = write;
		this.read = read;
	}

	public override void Write(object data, ES2Writer writer) { write(writer.writer, (T)data); }
	public override object Read(ES2Reader reader) { return read(reader.reader); }
}

// A handler of a type no caller saves: it writes nothing and reads null.
public class ES2Unkept : ES2Type
{
	public ES2Unkept(Type type) : base(type) {}
	/// <summary>
	/// This writes nothing and reads back null, so a Transform, Mesh, Texture2D, AudioClip, Sprite,
	/// Material, collider or Gradient saved through one of these handlers loads as null. Easy Save
	/// 2's own handlers for these types store the object's data.
	/// </summary>
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_bool : ES2Value<bool>
{
	public ES2_bool() : base((w, v) => w.Write(v), r => r.ReadBoolean()) {}
}

public class ES2_byte : ES2Value<byte>
{
	public ES2_byte() : base((w, v) => w.Write(v), r => r.ReadByte()) {}
}

public class ES2_char : ES2Value<char>
{
	public ES2_char() : base((w, v) => w.Write(v), r => r.ReadChar()) {}
}

public class ES2_decimal : ES2Value<decimal>
{
	public ES2_decimal() : base((w, v) => w.Write(v), r => r.ReadDecimal()) {}
}

public class ES2_double : ES2Value<double>
{
	public ES2_double() : base((w, v) => w.Write(v), r => r.ReadDouble()) {}
}

public class ES2_float : ES2Value<float>
{
	public ES2_float() : base((w, v) => w.Write(v), r => r.ReadSingle()) {}
}

public class ES2_int : ES2Value<int>
{
	public ES2_int() : base((w, v) => w.Write(v), r => r.ReadInt32()) {}
}

public class ES2_long : ES2Value<long>
{
	public ES2_long() : base((w, v) => w.Write(v), r => r.ReadInt64()) {}
}

public class ES2_sbyte : ES2Value<sbyte>
{
	public ES2_sbyte() : base((w, v) => w.Write(v), r => r.ReadSByte()) {}
}

public class ES2_short : ES2Value<short>
{
	public ES2_short() : base((w, v) => w.Write(v), r => r.ReadInt16()) {}
}

public class ES2_string : ES2Value<string>
{
	public ES2_string() : base((w, v) => w.Write(v), r => r.ReadString()) {}
}

public class ES2_uint : ES2Value<uint>
{
	public ES2_uint() : base((w, v) => w.Write(v), r => r.ReadUInt32()) {}
}

public class ES2_ulong : ES2Value<ulong>
{
	public ES2_ulong() : base((w, v) => w.Write(v), r => r.ReadUInt64()) {}
}

public class ES2_ushort : ES2Value<ushort>
{
	public ES2_ushort() : base((w, v) => w.Write(v), r => r.ReadUInt16()) {}
}

public class ES2_Enum : ES2Value<Enum>
{
	public ES2_Enum() : base((w, v) => w.Write(Convert.ToInt64(v)), r => r.ReadInt64()) {}
}

public class ES2_Vector2 : ES2Value<Vector2>
{
	public ES2_Vector2() : base((w, v) => { w.Write(v.x); w.Write(v.y); }, r => new Vector2(r.ReadSingle(), r.ReadSingle())) {}
}

public class ES2_Vector3 : ES2Value<Vector3>
{
	public ES2_Vector3() : base((w, v) => { w.Write(v.x); w.Write(v.y); w.Write(v.z); }, r => new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle())) {}
}

public class ES2_Vector4 : ES2Value<Vector4>
{
	public ES2_Vector4() : base((w, v) => { w.Write(v.x); w.Write(v.y); w.Write(v.z); w.Write(v.w); }, r => new Vector4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle())) {}
}

public class ES2_Quaternion : ES2Value<Quaternion>
{
	public ES2_Quaternion() : base((w, v) => { w.Write(v.x); w.Write(v.y); w.Write(v.z); w.Write(v.w); }, r => new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle())) {}
}

public class ES2_Color : ES2Value<Color>
{
	public ES2_Color() : base((w, v) => { w.Write(v.r); w.Write(v.g); w.Write(v.b); w.Write(v.a); }, r => new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle())) {}
}

public class ES2_Color32 : ES2Value<Color32>
{
	public ES2_Color32() : base((w, v) => { w.Write(v.r); w.Write(v.g); w.Write(v.b); w.Write(v.a); }, r => new Color32(r.ReadByte(), r.ReadByte(), r.ReadByte(), r.ReadByte())) {}
}

public class ES2_Rect : ES2Value<Rect>
{
	public ES2_Rect() : base((w, v) => { w.Write(v.x); w.Write(v.y); w.Write(v.width); w.Write(v.height); }, r => new Rect(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle())) {}
}

public class ES2_Bounds : ES2Type
{
	public ES2_Bounds() : base(typeof(Bounds)) {}
	public override void Write(object data, ES2Writer writer) { Bounds v = (Bounds)data; writer.Write(v.center); writer.Write(v.size); }
	public override object Read(ES2Reader reader) { return new Bounds(reader.Read<Vector3>(), reader.Read<Vector3>()); }
}

public class ES2_Matrix4x4 : ES2Type
{
	public ES2_Matrix4x4() : base(typeof(Matrix4x4)) {}
	public override void Write(object data, ES2Writer writer) { Matrix4x4 v = (Matrix4x4)data; for (int i = 0; i < 16; i++) writer.writer.Write(v[i]); }
	public override object Read(ES2Reader reader) { Matrix4x4 v = new Matrix4x4(); for (int i = 0; i < 16; i++) v[i] = reader.reader.ReadSingle(); return v; }
}

public class ES2_BoneWeight : ES2Type
{
	public ES2_BoneWeight() : base(typeof(BoneWeight)) {}
	public override void Write(object data, ES2Writer writer)
	{
		BoneWeight v = (BoneWeight)data;
		foreach (int i in new[] { v.boneIndex0, v.boneIndex1, v.boneIndex2, v.boneIndex3 }) writer.writer.Write(i);
		foreach (float f in new[] { v.weight0, v.weight1, v.weight2, v.weight3 }) writer.writer.Write(f);
	}
	public override object Read(ES2Reader reader)
	{
		System.IO.BinaryReader r = reader.reader;
		return new BoneWeight { boneIndex0 = r.ReadInt32(), boneIndex1 = r.ReadInt32(), boneIndex2 = r.ReadInt32(), boneIndex3 = r.ReadInt32(), weight0 = r.ReadSingle(), weight1 = r.ReadSingle(), weight2 = r.ReadSingle(), weight3 = r.ReadSingle() };
	}
}

public class ES2_GradientAlphaKey : ES2Value<GradientAlphaKey>
{
	public ES2_GradientAlphaKey() : base((w, v) => { w.Write(v.alpha); w.Write(v.time); }, r => new GradientAlphaKey(r.ReadSingle(), r.ReadSingle())) {}
}

public class ES2_GradientColorKey : ES2Type
{
	public ES2_GradientColorKey() : base(typeof(GradientColorKey)) {}
	public override void Write(object data, ES2Writer writer) { GradientColorKey v = (GradientColorKey)data; writer.Write(v.color); writer.writer.Write(v.time); }
	public override object Read(ES2Reader reader) { return new GradientColorKey(reader.Read<Color>(), reader.reader.ReadSingle()); }
}

public class ES2_Gradient : ES2Unkept
{
	public ES2_Gradient() : base(typeof(Gradient)) {}
}

public class ES2_AudioClip : ES2Unkept
{
	public ES2_AudioClip() : base(typeof(AudioClip)) {}
}

public class ES2_Material : ES2Unkept
{
	public ES2_Material() : base(typeof(Material)) {}
}

public class ES2_Mesh : ES2Unkept
{
	public ES2_Mesh() : base(typeof(Mesh)) {}
}

public class ES2_Texture2D : ES2Unkept
{
	public ES2_Texture2D() : base(typeof(Texture2D)) {}
}

public class ES2_Sprite : ES2Unkept
{
	public ES2_Sprite() : base(typeof(Sprite)) {}
}

public class ES2_Transform : ES2Unkept
{
	public ES2_Transform() : base(typeof(Transform)) {}
}

public class ES2_BoxCollider : ES2Unkept
{
	public ES2_BoxCollider() : base(typeof(BoxCollider)) {}
}

public class ES2_CapsuleCollider : ES2Unkept
{
	public ES2_CapsuleCollider() : base(typeof(CapsuleCollider)) {}
}

public class ES2_SphereCollider : ES2Unkept
{
	public ES2_SphereCollider() : base(typeof(SphereCollider)) {}
}

public class ES2_MeshCollider : ES2Unkept
{
	public ES2_MeshCollider() : base(typeof(MeshCollider)) {}
}
