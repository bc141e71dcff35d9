using System.Collections.Generic;

/// <summary>
/// The game's configuration, read from Resources/Configuration.
/// </summary>
public class Configuration
{
	[JsonSerializable("characterPrices", JsonOption.Container, typeof(PriceDefinition))]
	public List<PriceDefinition> CharacterPrices { get; set; }

	[JsonSerializable("outfitPrices", JsonOption.Container, typeof(PriceDefinition))]
	public List<PriceDefinition> OutfitPrices { get; set; }

	[JsonSerializable("tryOutOutfits")]
	public TryOutOutfitsConfiguration TryOutOutfits { get; set; }

	[JsonSerializable("powerupDurations")]
	public PowerupDurationsConfiguration PowerupDurations { get; set; }

	[JsonSerializable("theoExpireDay")]
	public int TheoExpireDay { get; set; }

	[JsonSerializable("inAppProducts", JsonOption.Container, typeof(InAppProductTactileInfo))]
	public List<InAppProductTactileInfo> InAppProducts { get; set; }

	public InAppProductTactileInfo FindInAppProductInfoFromPartialId(string partialId)
	{
		foreach (InAppProductTactileInfo info in InAppProducts)
		{
			if (info.PartialIdentifier == partialId)
			{
				return info;
			}
		}
		return null;
	}
}
