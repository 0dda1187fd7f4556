#region Header
/**
 * PropertyMetadata.cs
 *   Stores information about a JSON-capable object's properties.
 **/
#endregion


using System;
using System.Reflection;


namespace LitJson {
	/// <summary>
	/// IsField tells whether Info is a FieldInfo or a PropertyInfo, so the right accessor is used.
	/// </summary>
	internal struct PropertyMetadata {
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}
}
