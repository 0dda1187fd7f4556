namespace PlistCS
{

	/// <summary>
	/// Selecting which type of plist
	/// </summary>
	public enum plistType
	{
		/// <summary>
		/// Auto detects the plist format instead of forcing Binary or Xml.
		/// </summary>
		Auto,
		Binary,
		Xml
	}
}
