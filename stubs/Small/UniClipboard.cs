// Stand-in for the UniClipboard plug-in (not its code): the clipboard is kept in memory.
public static class UniClipboard
{
	static string text = "";

	public static void SetText(string value) { text = value ?? ""; }
	public static string GetText() { return text; }
}
