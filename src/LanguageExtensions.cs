public static class LanguageExtensions
{
	/// <summary>
	/// Abbreviated, numbers from 10,000 up are shown in whole thousands (25,000 as 25K), so that
	/// large prices fit their buttons.
	/// </summary>
	public static string FormatNumber(int number, bool abbreviate)
	{
		return abbreviate && number >= 10000 ? Language.FormatNumber(number / 1000) + "K" : Language.FormatNumber(number);
	}
}
