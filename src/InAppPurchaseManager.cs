using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sells the configured in-app products through the app store, and hands on what was paid for.
/// </summary>
public class InAppPurchaseManager
{
	private readonly GameDirector director;
	private readonly Store store;
	private readonly List<InAppProduct> products = new List<InAppProduct>();

	/// <summary>
	/// Makes a product of each configured in-app product that the store sells, at the store's price.
	/// </summary>
	public InAppPurchaseManager(GameDirector director, Store store)
	{
		this.director = director;
		this.store = store;
		foreach (InAppProductTactileInfo info in Configuration.InAppProducts)
		{
			foreach (string id in store.ProductIds)
			{
				if (id.EndsWith(info.PartialIdentifier))
				{
					string price = store.GetPrice(id);
					info.FormattedPrice = price;
					products.Add(new InAppProduct(id, price, info));
				}
			}
		}
	}

	public Configuration Configuration
	{
		get { return director.ConfigurationManager.Config; }
	}

	public InAppProduct FindProduct(string partialIdentifier)
	{
		return products.Find(delegate(InAppProduct p) { return p.TactileInfo.PartialIdentifier == partialIdentifier; });
	}

	public IEnumerator Purchase(string partialIdentifier, Action<bool> onComplete)
	{
		InAppProduct product = FindProduct(partialIdentifier);
		bool paid = false;
		if (product != null)
		{
			yield return store.Purchase(product.Identifier, delegate(bool result) { paid = result; });
		}
		if (paid)
		{
			HandOn(product);
		}
		onComplete(paid);
	}

	/// <summary>
	/// Hands on the products the store restores; reports whether the store finished restoring.
	/// </summary>
	public IEnumerator RestoreAppPurchases(Action<bool> onComplete)
	{
		List<string> restored = null;
		yield return store.Restore(delegate(List<string> ids) { restored = ids; });
		foreach (string id in restored)
		{
			InAppProduct product = products.Find(delegate(InAppProduct p) { return p.Identifier == id; });
			if (product != null)
			{
				HandOn(product);
			}
		}
		onComplete(restored != null);
	}

	/// <summary>
	/// Characters go to the owned characters, boards to the owned boards, packs to the balance and
	/// remove-ads to the paying flag; then the settings are saved.
	/// </summary>
	private void HandOn(InAppProduct product)
	{
		UserSettings settings = director.UserSettings;
		if (!settings.Characters.TryHandleIAPPurchase(director, product))
		{
			string partialIdentifier = product.TactileInfo.PartialIdentifier;
			foreach (ShopItem item in Configuration.ShopItems)
			{
				if (item.PartialIAPIdentifier != partialIdentifier)
				{
					continue;
				}
				if (item.Type == ShopItemType.Coins)
				{
					settings.Coins += product.Amount;
				}
				else if (item.Type == ShopItemType.Bucks)
				{
					settings.Bucks += product.Amount;
				}
				else if (item.Type == ShopItemType.RemoveAds)
				{
					settings.PayingUser = true;
				}
				else if (item.Type == ShopItemType.Board)
				{
					BoardDefinition board = director.boardDatabase.FindBoardDefinitionWithPartialInAppId(partialIdentifier);
					if (settings.Boards.GetEntityFromDefinition(board) == null)
					{
						settings.Boards.Create(board);
					}
				}
			}
		}
		settings.Save();
	}
}
