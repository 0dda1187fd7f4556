#region Header
/**
 * WrapperFactory.cs
 *   Delegate for object wrapper factories,
 *   used by JsonMapper.SetObjectWrapper()
 **/
#endregion


namespace LitJson {
	/// <summary>
	/// Each call returns a fresh wrapper for the mapper to fill.
	/// </summary>
	public delegate IJsonWrapper WrapperFactory ();
}
