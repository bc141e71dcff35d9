using System.Collections;

/// <summary>
/// The outfits that characters may wear on trial, by character name.
/// </summary>
public class TryOutOutfitsConfiguration
{
	[JsonSerializable("outfits")]
	public Hashtable Outfits { get; set; }

	/// <summary>
	/// The outfit id on trial for the character, or null.
	/// </summary>
	public string GetOutfit(string characterName)
	{
		return Outfits != null ? (string)Outfits[characterName] : null;
	}
}
