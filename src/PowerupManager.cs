using System;
using System.Collections;

/// <summary>
/// The player's powerup upgrade levels, by powerup name; levels start at 1.
/// </summary>
public class PowerupManager
{
	public PowerupManager()
	{
		Levels = new Hashtable();
	}

	[JsonSerializable("levels")]
	public Hashtable Levels { get; set; }

	public int GetPowerupLevel(PowerupType powerup)
	{
		object level = Levels[powerup.ToString()];
		return level == null ? 1 : Convert.ToInt32(level);
	}
}
