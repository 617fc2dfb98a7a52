using System;

public static class StringExtension
{
	/// <summary>
	/// Splits on any line ending and drops empty lines, so a trailing newline adds no entry.
	/// </summary>
	public static string[] ToLineArray(this string text)
	{
		return text.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
	}
}
