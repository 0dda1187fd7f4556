#region Header
/**
 * Condition.cs
 *   Simple enumeration of parser states.
 **/
#endregion


namespace LitJson {
	/// <summary>
	/// These are the parser states, whether it is inside an array or object and whether a property
	/// or value comes next.
	/// </summary>
	internal enum Condition {
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
