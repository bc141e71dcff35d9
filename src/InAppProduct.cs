/// <summary>
/// A product the app store sells, with the game's information on it.
/// </summary>
public class InAppProduct
{
	public InAppProduct(string identifier, string formattedPrice, InAppProductTactileInfo tactileInfo)
	{
		Identifier = identifier;
		FormattedPrice = formattedPrice;
		TactileInfo = tactileInfo;
	}

	public string Identifier { get; private set; }

	/// <summary>
	/// The store's price.
	/// </summary>
	public string FormattedPrice { get; private set; }

	public InAppProductTactileInfo TactileInfo { get; private set; }

	/// <summary>
	/// What the product gives: on sale, the configured amount grows so that the price is the
	/// percentage lower for each unit.
	/// </summary>
	public int Amount
	{
		get
		{
			InAppProductSale sale = TactileInfo.OnSale;
			return sale == null ? TactileInfo.Amount : TactileInfo.Amount * 100 / (100 - sale.PercentageOff);
		}
	}
}
