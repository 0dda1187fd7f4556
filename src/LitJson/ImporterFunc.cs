#region Header
/**
 * ImporterFunc.cs
 *   Delegate for custom import functions.
 **/
#endregion


namespace LitJson {
	/// <summary>
	/// The untyped form maps object to object, so importers of any type share one signature.
	/// </summary>
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
