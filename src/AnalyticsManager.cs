using UnityEngine;

/// <summary>
/// Reports to the analytics service, which is not rebuilt: events are written to the log.
/// </summary>
public class AnalyticsManager
{
	public void LogCharacterPurchased(string characterName)
	{
		Debug.Log(string.Format("Analytics: character purchased: {0}", characterName));
	}
}
