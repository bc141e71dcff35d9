/*
 * Checks the buy button for each price kind; the currency shop's rows, board offers, rewards, tabs
 * and cleanup; and that store purchases change user settings only once paid. OpenShop pushes the
 * shop overlay and runs five frames. Price builds a price definition, Results subscribes to
 * purchase outcomes, and PurchaseHandlersOf counts the handlers of ShopItem's private static
 * purchase event that target a given shop.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests
{
	private readonly Scene scene = Scene.Build();
	private readonly UserSettings settings;
	private readonly BuyButton button;

	public ShopTests()
	{
		settings = scene.director.UserSettings;
		button = scene.buyButton;
	}

	private BuyCurrencyView OpenShop()
	{
		BuyCurrencyView shop = scene.game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
		Scene.RunFrames(5, 0.1f);
		return shop;
	}

	private static PriceDefinition Price(int coins, int bucks, string iap, string token, int sale)
	{
		PriceDefinition price = new PriceDefinition();
		price.NormalCoinPrice = coins;
		price.NormalBucksPrice = bucks;
		price.IAP = iap;
		price.TokenID = token;
		price.SalePercentageOff = sale;
		return price;
	}

	private List<bool> Results()
	{
		List<bool> results = new List<bool>();
		// The list fills as purchases finish, so callers keep it and read it after clicking.
		button.OnPurchase(delegate(bool success) { results.Add(success); });
		return results;
	}

	private static int PurchaseHandlersOf(BuyCurrencyView shop)
	{
		// A null field means no subscribers, which gives a count of 0.
		System.Delegate handlers = (System.Delegate)typeof(ShopItem).GetField("ShopItemTypePurchased", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		int count = 0;
		foreach (System.Delegate handler in handlers == null ? new System.Delegate[0] : handlers.GetInvocationList())
		{
			count += handler.Target == shop ? 1 : 0;
		}
		return count;
	}

	[Fact]
	public void PriceButtonShowsThePriceAndPaysThroughIt()
	{
		// With 2100 coins Rookie's price shows 2,000 with an old price of 2,500. The first buy
		// succeeds and leaves 100, which is too little for the second.
		settings.Coins = 2100;
		button.UpdateUI(scene.game, scene.director.characterDatabase.GetDefinitionFromName("Rookie").Price);
		Assert.Equal("2,000", button.coinsLabel.text);
		Assert.Equal("2,500", button.saleOldPriceLabel.text);
		List<bool> results = Results();
		button.BuyButtonClicked();
		button.BuyButtonClicked();
		Assert.Equal(new bool[] { true, false }, results);
		Assert.Equal(100, settings.Coins);

		// A token price shows the token sprite and a count of 0/5. After two taps and a close, a
		// third tap puts the same info view instance on top.
		button.UpdateUI(scene.game, Price(0, 0, null, "star_token", 0));
		Assert.Equal("token_star", button.tokensIcon.spriteName);
		Assert.Equal("0/5", button.tokensAmount.text);
		button.TokenButtonClicked();
		button.TokenButtonClicked();
		TokenInfoView info = (TokenInfoView)scene.game.GameMenu.OverlayViews.Top;
		info.CloseClicked();
		button.TokenButtonClicked();
		Assert.Same(info, scene.game.GameMenu.OverlayViews.Top);
	}

	[Theory]
	[InlineData(25000, 0, null, null, 20, "coinsPivot", "20K")]
	[InlineData(0, 40, null, null, 50, "diamondsPivot", "20")]
	[InlineData(0, 0, "removeads", null, 0, "iapPivot", "€3.29")]
	[InlineData(0, 0, null, null, 0, null, null)]
	public void PriceKindsShowInOrder(int coins, int bucks, string iap, string token, int sale, string pivot, string text)
	{
		// Cases: 25,000 coins at 20% off shows 20K, 40 bucks at 50% off shows 20, an IAP shows its
		// store price, and no price hides every pivot. Only the matching currency pivot is active,
		// and the sale pivot shows only when a sale is set.
		button.UpdateUI(scene.game, Price(coins, bucks, iap, token, sale));
		Assert.Equal(pivot == "tokenPivot", button.tokenPivot.activeSelf);
		Assert.Equal(pivot != null && pivot != "tokenPivot", button.normalPivot.activeSelf);
		Assert.Equal(sale > 0, button.salePivot.activeSelf);
		if (pivot != null && pivot != "tokenPivot")
		{
			foreach (string other in new string[] { "coinsPivot", "diamondsPivot", "iapPivot" })
			{
				Assert.Equal(other == pivot, button.transform.Find(other).gameObject.activeSelf);
			}
		}
		if (text != null)
		{
			Assert.Contains(text, new string[] { button.coinsLabel.text, button.diamondsLabel.text, button.iapLabel.text, button.tokensAmount.text });
		}
	}

	[Fact]
	public void DisabledButtonReportsFailureAndATapDuringAPurchaseIsIgnored()
	{
		List<bool> results = Results();
		button.UpdateUI(scene.game, Price(0, 0, "removeads", null, 0));
		// The disabled click reports false at once. The next click starts the unpaid IAP purchase,
		// which reports false, and the tap during it adds nothing, so there are two results.
		button.Disabled = true;
		button.BuyButtonClicked();
		button.Disabled = false;
		button.BuyButtonClicked();
		button.BuyButtonClicked();
		Scene.RunFrames(2, 0.1f);
		Assert.Equal(new bool[] { false, false }, results);
	}

	[Fact]
	public void CurrencyRowsShowTheStoreProductOrTheItemsOwnPriceWithSaleStyling()
	{
		BuyCurrencyView shop = OpenShop();
		// The second coin row shows its store product's price and a sale from 30,000 to 40,000 on
		// the sale background. The second bucks row shows its own price and no sale.
		BuyCurrencyItem large = shop.coinsRoot.transform.GetComponentsInChildren<BuyCurrencyItem>()[1];
		Assert.Equal("€5.49", large.priceLabel.text);
		Assert.Equal("30,000", large.saleOldAmount.text);
		Assert.Equal("40,000", large.saleNewAmount.text);
		Assert.Equal(ShopItem.SaleBackgroundColor, large.background.color);
		BuyCurrencyItem notInStore = shop.bucksRoot.transform.GetComponentsInChildren<BuyCurrencyItem>()[1];
		Assert.Equal("$4.99", notInStore.priceLabel.text);
		Assert.Equal("120", notInStore.amountLabel.text);
		Assert.False(notInStore.salePivot.activeSelf);
	}

	[Fact]
	public void BoardOfferShowsItsSaleAndTurnsOwnedWhenBought()
	{
		// The first board shows 25% off at a store price. PayPurchasesForTests lets store
		// purchases complete, after which UpdateItem shows the board as owned and the user has the
		// turntable board.
		BuyBoardItem board = OpenShop().boardItems[0];
		Assert.True(board.notBought.activeSelf);
		Assert.Equal("-25%", board.salePercentageOffLabel.text);
		Assert.Equal("€3.29", board.salePriceLabel.text);
		Store.Instance.PayPurchasesForTests();
		board.Clicked(board.uiItem.gameObject);
		Scene.RunFrames(3, 0.1f);
		board.UpdateItem();
		Assert.True(board.bought.activeSelf);
		Assert.Equal("turntable", settings.Boards.Entities[0].Definition.id);
	}

	[Fact]
	public void ShopScreenRewardsFollowOnceRestoresSwitchesTabsAndCloses()
	{
		BuyCurrencyView shop = OpenShop();
		Assert.Equal(2, shop.coinsRoot.transform.GetComponentsInChildren<BuyCurrencyItem>().Length);
		// The reward label reads +2,000, and two follow clicks end with 3000 coins and the
		// checkmark shown.
		Assert.Equal("+2,000", shop.facebookLikeRewardLabel.text);
		shop.FollowClicked();
		shop.FollowClicked();
		Assert.Equal(3000, settings.Coins);
		Assert.True(shop.followCheckmark.activeSelf);
		// Restore shows a message box. Switching to tab 1 shows its panel and hides tab 0's.
		shop.RestorePurchaseClicked();
		Scene.RunFrames(2, 0.1f);
		Assert.Equal("Your purchases have been restored.", ((MessageBoxView)scene.game.GameMenu.OverlayViews.Top).messageLabel.text);
		shop.tab.TabClicked(1);
		Assert.True(shop.tabs[1].activeSelf);
		Assert.False(shop.tabs[0].activeSelf);
		((MessageBoxView)scene.game.GameMenu.OverlayViews.Top).ButtonClicked();
		// After closing and reopening, exactly one handler targets this shop, and destroying its
		// object removes it.
		shop.CloseButtonClicked();
		Scene.RunFrames(8, 0.1f);
		Assert.False(shop.gameObject.activeSelf);
		scene.game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
		Assert.Equal(1, PurchaseHandlersOf(shop));
		Object.Destroy(shop.gameObject);
		Assert.Equal(0, PurchaseHandlersOf(shop));
	}

	[Fact]
	public void UnpaidPurchasesChangeNothingAndPaidOnesGrantWhatWasBought()
	{
		BuyCurrencyView shop = OpenShop();
		// Without payment, the coin pack and remove-ads clicks change neither the coins, the
		// paying flag nor the saved settings string.
		string before = PlayerPrefs.GetString("UserSettings");
		shop.Clicked(shop.coinsRoot.transform.GetComponentsInChildren<BuyCurrencyItem>()[1].gameObject);
		shop.RemoveAdsButtonClicked();
		Scene.RunFrames(3, 0.1f);
		Assert.Equal(0, settings.Coins);
		Assert.False(settings.PayingUser);
		Assert.Equal(before, PlayerPrefs.GetString("UserSettings"));

		// Once purchases are paid, the coin pack, remove-ads and Veteran's price all go through.
		// Coins end at 40,000, the pack's sale amount, the remove-ads pivot is hidden, Veteran
		// becomes current and payingUser is saved.
		Store.Instance.PayPurchasesForTests();
		shop.Clicked(shop.coinsRoot.transform.GetComponentsInChildren<BuyCurrencyItem>()[1].gameObject);
		shop.RemoveAdsButtonClicked();
		button.UpdateUI(scene.game, scene.director.characterDatabase.GetDefinitionFromName("Veteran").Price);
		Results();
		button.BuyButtonClicked();
		Scene.RunFrames(3, 0.1f);
		shop.RestorePurchaseClicked();
		Scene.RunFrames(2, 0.1f);
		Assert.Equal(40000, settings.Coins);
		Assert.True(settings.PayingUser);
		Assert.False(shop.removeAdsPivot.activeSelf);
		Assert.Equal("Veteran", settings.Characters.Current.Definition.Name);
		Assert.Contains("\"payingUser\":true", PlayerPrefs.GetString("UserSettings"));
	}
}
