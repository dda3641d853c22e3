using System.Collections.Generic;

public static class ListHelpers
{
	/// <summary>
	/// "a,b,c"; with removeEmpty, empty entries (as a split of "" gives) are left out.
	/// </summary>
	public static string ConvertListToCommaSeparatedString(List<string> list, bool removeEmpty)
	{
		List<string> values = removeEmpty ? list.FindAll(s => !string.IsNullOrEmpty(s)) : list;
		return string.Join(",", values);
	}
}
