using System.Collections.Generic;

/// <summary>
/// Receives the game's events and keeps a total per event type.
/// </summary>
public class GameEventManager
{
	private readonly Dictionary<GameEventType, int> totals = new Dictionary<GameEventType, int>();

	public int GetTotal(GameEventType type)
	{
		int total;
		totals.TryGetValue(type, out total);
		return total;
	}

	/// <summary>
	/// Adds the amount to the type's total when accumulating, else sets the total to it.
	/// </summary>
	public void FireEvent(GameEventType type, int amount, bool accumulate, string parameter)
	{
		totals[type] = accumulate ? GetTotal(type) + amount : amount;
	}
}
