// Stand-in for UniClipboard (the device clipboard): keeps the text in memory.
public static class UniClipboard
{
	static string s_text = string.Empty;

	public static void SetText(string text) { s_text = text ?? string.Empty; }
	public static string GetText() { return s_text; }
}
