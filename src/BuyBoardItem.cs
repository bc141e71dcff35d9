/*
 * Shows a board entry in a purchase menu. After Initialize supplies the menu, UpdateItem looks up
 * the board by its partial in-app id and shows the bought or not-bought view depending on
 * ownership. For boards not yet owned, it also fills the currency button and any sale badge. A
 * click runs the shop item's purchase as a pooled fiber, with isBuying set while it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyBoardItem : MonoBehaviour
{
	public GameObject bought;
	public GameObject notBought;
	public BuyCurrencyItem uiItem;
	public string partialIAPIdentifier;
	public GameObject salePivot;
	public UILabel salePriceLabel;
	public UILabel salePercentageOffLabel;
	public UIWidget background;

	private GameMenu gameMenu;
	private bool isBuying;

	public void Clicked(GameObject _obj)
	{
		// The clicked object must carry a BuyCurrencyItem whose shopItem is set.
		BuyCurrencyItem btn = _obj.GetComponent<BuyCurrencyItem>();
		FiberCtrl.Pool.Run(Purchase(btn), false);
	}

	private ShopItem FindShopItemWithPartialIAPIdentifier(string iap_id)
	{
		foreach (ShopItem item in gameMenu.Game.Director.ConfigurationManager.Config.ShopItems)
		{
			if (item.PartialIAPIdentifier == iap_id)
			{
				return item;
			}
		}

		return null;
	}

	public void Initialize(GameMenu gameMenu)
	{
		this.gameMenu = gameMenu;
		UpdateItem();
	}

	private IEnumerator Purchase(BuyCurrencyItem item)
	{
		isBuying = true;
		yield return item.shopItem.Purchase(gameMenu.Game);
		// isBuying is cleared only after the purchase coroutine finishes.
		isBuying = false;
	}

	public void UpdateItem()
	{
		BoardDefinition definition = gameMenu.Game.Director.boardDatabase.FindBoardDefinitionWithPartialInAppId(partialIAPIdentifier);
		
		// An unknown id hides both views.
		if (definition == null)
		{
			bought.SetActive(false);
			notBought.SetActive(false);
			return;
		}
		
		// A board counts as owned when the user's board list returns an entity for its definition.
		bool boughtIt = !(gameMenu.Game.Director.UserSettings.Boards.GetEntityFromDefinition(definition) == null);

		bought.SetActive(boughtIt);
		notBought.SetActive(!boughtIt);
		
		if (!boughtIt)
		{
			ShopItem item = FindShopItemWithPartialIAPIdentifier(partialIAPIdentifier);
			uiItem.Initialize(item);
			uiItem.UpdateUI(gameMenu.Game.Director.InAppPurchaseManager);
			InAppProductTactileInfo info = gameMenu.Game.Director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(partialIAPIdentifier);
			bool hasSale = info != null && info.OnSale != null;
			// Sale items get the shop's sale background, and others get white.
			background.color = hasSale ? ShopItem.SaleBackgroundColor : Color.white;
			salePivot.SetActive(hasSale);
			if (hasSale)
			{
				salePriceLabel.text = info.FormattedPrice;
				// For example, PercentageOff 30 shows "-30%".
				salePercentageOffLabel.text = string.Format("-{0}%", info.OnSale.PercentageOff);
			}
		}
	}
}
