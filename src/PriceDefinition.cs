using System;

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

	/// <summary>
	/// Pays the price: coins or bucks are taken when the user has enough, an in-app price goes
	/// through the store, and a token price is met when the token's level has reached its amount.
	/// </summary>
	public void DoPurchase(Game game, Action<bool> onComplete)
	{
		UserSettings settings = game.Director.UserSettings;
		bool paid = true;
		if (CoinPrice > 0)
		{
			paid = settings.Coins >= CoinPrice;
			settings.Coins -= paid ? CoinPrice : 0;
		}
		else if (BucksPrice > 0)
		{
			paid = settings.Bucks >= BucksPrice;
			settings.Bucks -= paid ? BucksPrice : 0;
		}
		else if (!string.IsNullOrEmpty(IAP))
		{
			FiberCtrl.Pool.Run(game.Director.InAppPurchaseManager.Purchase(IAP, onComplete));
			return;
		}
		else if (!string.IsNullOrEmpty(TokenID))
		{
			TokenDefinition token = settings.Tokens.GetTokenDefinition(TokenID);
			paid = token != null && settings.Tokens.GetTokenLevel(TokenID) >= token.Amount;
		}
		if (paid)
		{
			settings.Save();
		}
		onComplete(paid);
	}
}
