/*
 * Holds the game's configuration, filled from JSON through the attribute on each property, and
 * offers lookups over its shop items and in-app products.
 */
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

	[JsonSerializable("shopItems", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> ShopItems { get; set; }

	[JsonSerializable("tokens", JsonOption.Container, typeof(TokenDefinition))]
	public List<TokenDefinition> Tokens { get; set; }

	public List<ShopItem> ShopCoins
	{
		// Builds a new list with FindAll on every read, empty when no coin items exist. ShopItems
		// must be set first.
		get { return ShopItems.FindAll(delegate(ShopItem item) { return item.Type == ShopItemType.Coins; }); }
	}

	public List<ShopItem> ShopBucks
	{
		get { return ShopItems.FindAll(delegate(ShopItem item) { return item.Type == ShopItemType.Bucks; }); }
	}

	public ShopItem FindShopItem(ShopItemType type)
	{
		// Returns the first item of that type, or null when none matches.
		return ShopItems.Find(delegate(ShopItem item) { return item.Type == type; });
	}

	[JsonSerializable("inAppProducts", JsonOption.Container, typeof(InAppProductTactileInfo))]
	public List<InAppProductTactileInfo> InAppProducts { get; set; }

	public InAppProductTactileInfo FindInAppProductInfoFromPartialId(string partialId)
	{
		// A linear search for the first equal partial identifier, returning null when none
		// matches. A null partialId matches entries whose identifier is null.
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
