using System.Collections;
using UnityEngine;

/// <summary>
/// What the player has: currencies, characters, boards, tokens, powerup levels and flags. Saved
/// as JSON in PlayerPrefs.
/// </summary>
public class UserSettings
{
	private const string PrefsKey = "UserSettings";

	public UserSettings()
	{
		Characters = new CharacterManager();
		Boards = new BoardManager();
		Tokens = new TokenManager();
		Powerups = new PowerupManager();
	}

	[JsonSerializable("coins")]
	public int Coins { get; set; }

	[JsonSerializable("bucks")]
	public int Bucks { get; set; }

	[JsonSerializable("characters")]
	public CharacterManager Characters { get; private set; }

	[JsonSerializable("boards")]
	public BoardManager Boards { get; private set; }

	[JsonSerializable("tokens")]
	public TokenManager Tokens { get; private set; }

	[JsonSerializable("powerups")]
	public PowerupManager Powerups { get; private set; }

	[JsonSerializable("likedOnFacebook")]
	public bool LikedOnFacebook { get; set; }

	[JsonSerializable("followedOnTwitter")]
	public bool FollowedOnTwitter { get; set; }

	[JsonSerializable("payingUser")]
	public bool PayingUser { get; set; }

	public void Save()
	{
		PlayerPrefs.SetString(PrefsKey, JsonSerializer.Serialize(this));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The saved settings, or new ones when none were saved.
	/// </summary>
	public static UserSettings Load()
	{
		string json = PlayerPrefs.GetString(PrefsKey);
		return string.IsNullOrEmpty(json) ? new UserSettings() : JsonSerializer.HashtableToObject<UserSettings>((Hashtable)JsonSerializer.Deserialize(json));
	}
}
