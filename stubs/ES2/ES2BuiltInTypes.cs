// Stand-in for Easy Save 2's built-in ES2_* handlers that ES2Init registers (not Easy Save's code). Primitives,
// enums and Unity's number structs (vectors, Color, Rect, Bounds, Matrix4x4, BoneWeight, gradient keys) really
// write and read; no caller saves a Unity object (Transform, Mesh, Texture2D, colliders, ...) or a Gradient, so
// their handlers exist and keep nothing.
using System;
using UnityEngine;

public class ES2_bool : ES2Type
{
	public ES2_bool() : base(typeof(bool)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((bool)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadBoolean(); }
}

public class ES2_byte : ES2Type
{
	public ES2_byte() : base(typeof(byte)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((byte)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadByte(); }
}

public class ES2_char : ES2Type
{
	public ES2_char() : base(typeof(char)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((char)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadChar(); }
}

public class ES2_decimal : ES2Type
{
	public ES2_decimal() : base(typeof(decimal)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((decimal)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadDecimal(); }
}

public class ES2_double : ES2Type
{
	public ES2_double() : base(typeof(double)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((double)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadDouble(); }
}

public class ES2_float : ES2Type
{
	public ES2_float() : base(typeof(float)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((float)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadSingle(); }
}

public class ES2_int : ES2Type
{
	public ES2_int() : base(typeof(int)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((int)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadInt32(); }
}

public class ES2_long : ES2Type
{
	public ES2_long() : base(typeof(long)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((long)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadInt64(); }
}

public class ES2_sbyte : ES2Type
{
	public ES2_sbyte() : base(typeof(sbyte)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((sbyte)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadSByte(); }
}

public class ES2_short : ES2Type
{
	public ES2_short() : base(typeof(short)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((short)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadInt16(); }
}

public class ES2_string : ES2Type
{
	public ES2_string() : base(typeof(string)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((string)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadString(); }
}

public class ES2_uint : ES2Type
{
	public ES2_uint() : base(typeof(uint)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((uint)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadUInt32(); }
}

public class ES2_ulong : ES2Type
{
	public ES2_ulong() : base(typeof(ulong)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((ulong)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadUInt64(); }
}

public class ES2_ushort : ES2Type
{
	public ES2_ushort() : base(typeof(ushort)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((ushort)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadUInt16(); }
}

public class ES2_Enum : ES2Type
{
	public ES2_Enum() : base(typeof(Enum)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write(Convert.ToInt64(data)); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadInt64(); }
}

public class ES2_Vector2 : ES2Type
{
	public ES2_Vector2() : base(typeof(Vector2)) {}
	public override void Write(object data, ES2Writer writer) { Vector2 v = (Vector2)data; writer.writer.Write(v.x); writer.writer.Write(v.y); }
	public override object Read(ES2Reader reader) { System.IO.BinaryReader r = reader.reader; return new Vector2(r.ReadSingle(), r.ReadSingle()); }
}

public class ES2_Vector3 : ES2Type
{
	public ES2_Vector3() : base(typeof(Vector3)) {}
	public override void Write(object data, ES2Writer writer) { Vector3 v = (Vector3)data; writer.writer.Write(v.x); writer.writer.Write(v.y); writer.writer.Write(v.z); }
	public override object Read(ES2Reader reader) { System.IO.BinaryReader r = reader.reader; return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }
}

public class ES2_Vector4 : ES2Type
{
	public ES2_Vector4() : base(typeof(Vector4)) {}
	public override void Write(object data, ES2Writer writer) { Vector4 v = (Vector4)data; writer.writer.Write(v.x); writer.writer.Write(v.y); writer.writer.Write(v.z); writer.writer.Write(v.w); }
	public override object Read(ES2Reader reader) { System.IO.BinaryReader r = reader.reader; return new Vector4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }
}

public class ES2_Quaternion : ES2Type
{
	public ES2_Quaternion() : base(typeof(Quaternion)) {}
	public override void Write(object data, ES2Writer writer) { Quaternion v = (Quaternion)data; writer.writer.Write(v.x); writer.writer.Write(v.y); writer.writer.Write(v.z); writer.writer.Write(v.w); }
	public override object Read(ES2Reader reader) { System.IO.BinaryReader r = reader.reader; return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }
}

public class ES2_Color : ES2Type
{
	public ES2_Color() : base(typeof(Color)) {}
	public override void Write(object data, ES2Writer writer) { Color v = (Color)data; writer.writer.Write(v.r); writer.writer.Write(v.g); writer.writer.Write(v.b); writer.writer.Write(v.a); }
	public override object Read(ES2Reader reader) { System.IO.BinaryReader r = reader.reader; return new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }
}

public class ES2_Color32 : ES2Type
{
	public ES2_Color32() : base(typeof(Color32)) {}
	public override void Write(object data, ES2Writer writer) { Color32 v = (Color32)data; writer.writer.Write(v.r); writer.writer.Write(v.g); writer.writer.Write(v.b); writer.writer.Write(v.a); }
	public override object Read(ES2Reader reader) { System.IO.BinaryReader r = reader.reader; return new Color32(r.ReadByte(), r.ReadByte(), r.ReadByte(), r.ReadByte()); }
}

public class ES2_Rect : ES2Type
{
	public ES2_Rect() : base(typeof(Rect)) {}
	public override void Write(object data, ES2Writer writer) { Rect v = (Rect)data; writer.writer.Write(v.x); writer.writer.Write(v.y); writer.writer.Write(v.width); writer.writer.Write(v.height); }
	public override object Read(ES2Reader reader) { System.IO.BinaryReader r = reader.reader; return new Rect(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }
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

public class ES2_GradientAlphaKey : ES2Type
{
	public ES2_GradientAlphaKey() : base(typeof(GradientAlphaKey)) {}
	public override void Write(object data, ES2Writer writer) { GradientAlphaKey v = (GradientAlphaKey)data; writer.writer.Write(v.alpha); writer.writer.Write(v.time); }
	public override object Read(ES2Reader reader) { return new GradientAlphaKey(reader.reader.ReadSingle(), reader.reader.ReadSingle()); }
}

public class ES2_GradientColorKey : ES2Type
{
	public ES2_GradientColorKey() : base(typeof(GradientColorKey)) {}
	public override void Write(object data, ES2Writer writer) { GradientColorKey v = (GradientColorKey)data; writer.Write(v.color); writer.writer.Write(v.time); }
	public override object Read(ES2Reader reader) { return new GradientColorKey(reader.Read<Color>(), reader.reader.ReadSingle()); }
}

public class ES2_Gradient : ES2Type
{
	public ES2_Gradient() : base(typeof(Gradient)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_AudioClip : ES2Type
{
	public ES2_AudioClip() : base(typeof(AudioClip)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_Material : ES2Type
{
	public ES2_Material() : base(typeof(Material)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_Mesh : ES2Type
{
	public ES2_Mesh() : base(typeof(Mesh)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_Texture2D : ES2Type
{
	public ES2_Texture2D() : base(typeof(Texture2D)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_Sprite : ES2Type
{
	public ES2_Sprite() : base(typeof(Sprite)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_Transform : ES2Type
{
	public ES2_Transform() : base(typeof(Transform)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_BoxCollider : ES2Type
{
	public ES2_BoxCollider() : base(typeof(BoxCollider)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_CapsuleCollider : ES2Type
{
	public ES2_CapsuleCollider() : base(typeof(CapsuleCollider)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_SphereCollider : ES2Type
{
	public ES2_SphereCollider() : base(typeof(SphereCollider)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}

public class ES2_MeshCollider : ES2Type
{
	public ES2_MeshCollider() : base(typeof(MeshCollider)) {}
	public override void Write(object data, ES2Writer writer) {}
	public override object Read(ES2Reader reader) { return null; }
}
