using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's texts, read from Resources/Languages/English.
/// </summary>
public static class Language
{
	private static Hashtable strings;

	/// <summary>
	/// The text for the key, or the key itself when there is none.
	/// </summary>
	public static string Get(string key)
	{
		if (strings == null)
		{
			strings = (Hashtable)JsonSerializer.Deserialize(Resources.Load<TextAsset>("Languages/English").text);
		}
		return strings.ContainsKey(key) ? (string)strings[key] : key;
	}

	/// <summary>
	/// With thousands separators, as in 12,500.
	/// </summary>
	public static string FormatNumber(int number)
	{
		return number.ToString("N0", CultureInfo.GetCultureInfo("en-US"));
	}
}
