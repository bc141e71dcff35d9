using System;
using System.Collections;
using System.Collections.Generic;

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

	/// <summary>
	/// The configured token definitions, set when the game starts.
	/// </summary>
	public List<TokenDefinition> Definitions { get; set; }

	public TokenDefinition GetTokenDefinition(string tokenId)
	{
		return Definitions.Find(delegate(TokenDefinition definition) { return definition.ID == tokenId; });
	}

	public int GetTokenLevel(string tokenId)
	{
		return Levels.ContainsKey(tokenId) ? Convert.ToInt32(Levels[tokenId]) : 0;
	}
}
