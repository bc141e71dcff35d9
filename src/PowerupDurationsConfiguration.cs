using System;
using System.Collections;

/// <summary>
/// Configured powerup values per level, which override the character database's table, and the
/// extra value a boost ability adds; both by powerup name.
/// </summary>
public class PowerupDurationsConfiguration
{
	[JsonSerializable("levels")]
	public Hashtable Levels { get; set; }

	[JsonSerializable("additional")]
	public Hashtable Additional { get; set; }

	public float GetAdditionalPowerupValue(PowerupType powerup)
	{
		object value = Additional == null ? null : Additional[powerup.ToString()];
		return value == null ? 0f : Convert.ToSingle(value);
	}

	/// <summary>
	/// Levels above the configured list use its last value; false when the powerup is not
	/// configured.
	/// </summary>
	public bool GetPowerupValue(PowerupType powerup, int level, out float value)
	{
		ArrayList values = Levels == null ? null : (ArrayList)Levels[powerup.ToString()];
		value = values == null ? 0f : Convert.ToSingle(values[Math.Min(level, values.Count - 1)]);
		return values != null;
	}
}
