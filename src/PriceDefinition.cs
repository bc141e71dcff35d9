/// <summary>
/// What something costs: coins, bucks, an in-app product or a token; a sale takes a percentage
/// off the coin and bucks prices.
/// </summary>
public class PriceDefinition
{
	[JsonSerializable("id")]
	public string ID { get; set; }

	[JsonSerializable("coins")]
	public int NormalCoinPrice { get; set; }

	[JsonSerializable("bucks")]
	public int NormalBucksPrice { get; set; }

	[JsonSerializable("salePercentageOff")]
	public int SalePercentageOff { get; set; }

	[JsonSerializable("iap")]
	public string IAP { get; set; }

	[JsonSerializable("token")]
	public string TokenID { get; set; }

	public bool IsOnSale
	{
		get { return SalePercentageOff > 0; }
	}

	public int CoinPrice
	{
		get { return NormalCoinPrice * (100 - SalePercentageOff) / 100; }
	}

	public int BucksPrice
	{
		get { return NormalBucksPrice * (100 - SalePercentageOff) / 100; }
	}
}
