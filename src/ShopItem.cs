using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An offer of the shop: a currency pack, a board or remove-ads sold in-app, or a reward for
/// liking or following the game.
/// </summary>
public class ShopItem
{
	public static readonly Color SaleBackgroundColor = new Color(1, 0.85f, 0.3f, 1);

	public static event Action<ShopItemType> ShopItemTypePurchased;

	[JsonSerializable("type")]
	public ShopItemType Type { get; set; }

	[JsonSerializable("iap")]
	public string PartialIAPIdentifier { get; set; }

	[JsonSerializable("amount")]
	public int Amount { get; set; }

	/// <summary>
	/// The coins a like or follow rewards.
	/// </summary>
	[JsonSerializable("coins")]
	public int CoinPrice { get; set; }

	[JsonSerializable("url")]
	public string Url { get; set; }

	public InAppProduct GetInAppProduct(InAppPurchaseManager iapManager)
	{
		return string.IsNullOrEmpty(PartialIAPIdentifier) ? null : iapManager.FindProduct(PartialIAPIdentifier);
	}

	/// <summary>
	/// The store's price, else the configured one; empty for items not sold in-app.
	/// </summary>
	public string GetFormattedPrice(InAppPurchaseManager iapManager, Game game)
	{
		InAppProduct product = GetInAppProduct(iapManager);
		if (product != null)
		{
			return product.FormattedPrice;
		}
		InAppProductTactileInfo info = string.IsNullOrEmpty(PartialIAPIdentifier) ? null : iapManager.Configuration.FindInAppProductInfoFromPartialId(PartialIAPIdentifier);
		return info != null ? info.FormattedPrice : "";
	}

	/// <summary>
	/// In-app items are bought through the purchase manager; a like or follow opens its page and
	/// rewards its coins the first time.
	/// </summary>
	public IEnumerator Purchase(Game game, Action<bool> onComplete = null)
	{
		bool success = false;
		UserSettings settings = game.Director.UserSettings;
		if (Type == ShopItemType.FacebookLike || Type == ShopItemType.TwitterFollow)
		{
			Application.OpenURL(Url);
			bool done = Type == ShopItemType.FacebookLike ? settings.LikedOnFacebook : settings.FollowedOnTwitter;
			if (!done)
			{
				settings.LikedOnFacebook |= Type == ShopItemType.FacebookLike;
				settings.FollowedOnTwitter |= Type == ShopItemType.TwitterFollow;
				settings.Coins += CoinPrice;
				settings.Save();
				success = true;
			}
		}
		else
		{
			yield return game.Director.InAppPurchaseManager.Purchase(PartialIAPIdentifier, delegate(bool paid) { success = paid; });
		}

		if (success && ShopItemTypePurchased != null)
		{
			ShopItemTypePurchased(Type);
		}
		if (onComplete != null)
		{
			onComplete(success);
		}
	}
}
