/// <summary>
/// The game's own information on an in-app product, matched to store products by a part of their
/// identifier.
/// </summary>
public class InAppProductTactileInfo
{
	[JsonSerializable("partialId")]
	public string PartialIdentifier { get; set; }

	/// <summary>
	/// The price shown while the store has not given its own.
	/// </summary>
	[JsonSerializable("price")]
	public string FormattedPrice { get; set; }

	[JsonSerializable("amount")]
	public int Amount { get; set; }

	[JsonSerializable("sale")]
	public InAppProductSale OnSale { get; set; }
}
