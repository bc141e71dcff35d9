using System;
using System.Collections;

/// <summary>
/// The tokens the player has collected, by token id.
/// </summary>
public class TokenManager
{
	public TokenManager()
	{
		Levels = new Hashtable();
	}

	[JsonSerializable("levels")]
	public Hashtable Levels { get; set; }

	public int GetTokenLevel(string tokenId)
	{
		return Levels.ContainsKey(tokenId) ? Convert.ToInt32(Levels[tokenId]) : 0;
	}
}
