/*
 * Lists the roots an Xcode project path can be relative to, matching Xcode's sourceTree kinds.
 */
using UnityEngine;

namespace UnityEditor.XCodeEditor
{
	public enum TreeEnum
	{
		ABSOLUTE,
		GROUP,
		BUILT_PRODUCTS_DIR,
		DEVELOPER_DIR,
		SDKROOT,
		SOURCE_ROOT
	}
}
