using System;

/// <summary>
/// Day ids count local days since 1 January 1970.
/// </summary>
public static class DateHelper
{
	private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

	public static DateTime GetLocalTimeFromDayID(int dayId)
	{
		return Epoch.AddDays(dayId);
	}

	public static int GetDayID()
	{
		return (int)(DateTime.Now.Date - Epoch).TotalDays;
	}
}
