/*
 * Joins the given strings, in order, into one string.
 */
using System.Text;

public static class StringHelper
{
	public static string ComposeStrings(params string[] strings)
	{
		StringBuilder builder = new StringBuilder();
		foreach (string str in strings)
		{
			// A null element adds nothing.
			builder.Append(str);
		}
		return builder.ToString();
	}
}
