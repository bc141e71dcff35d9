/*
 * A price button that shows one payment kind, checked in order: coins, bucks, an in-app product,
 * then a token; if none applies, the normal view is hidden. UpdateUI stores the game and price
 * that BuyButtonClicked later charges through, so it must run before any click. A click is ignored
 * while a purchase is pending. When Disabled, a click reports failure at once without charging.
 * The callback passed to OnPurchase receives the result in both cases.
 */
using UnityEngine;
using System;
using Fibers;

using Object = UnityEngine.Object;

public class BuyButton : MonoBehaviour
{
	public GameObject normalPivot;
	public GameObject tokenPivot;
	public GameObject coinsPivot;
	public GameObject diamondsPivot;
	public GameObject iapPivot;
	public UILabel coinsLabel;
	public UILabel diamondsLabel;
	public UILabel iapLabel;
	public GameObject salePivot;
	public UILabel salePriceLabel;
	public UILabel saleOldPriceLabel;
	public GameObject saleIconBucks;
	public GameObject saleIconCoins;

	public UILabel tokensAmount;
	public UISprite tokensIcon;

	private Game game;
	private bool isPurchasing;
	private Action<bool> onPurchase;
	private bool tokenInfoShown;
	private PriceDefinition currentPrice;
	private bool disabled;

	public void BuyButtonClicked()
	{
		if (isPurchasing)
		{
			return;
		}

		if (Disabled)
		{
			onPurchase(false);
		}
		else
		{
			isPurchasing = true;
			// isPurchasing is cleared only in the completion callback, so clicks before DoPurchase
			// reports back are ignored.
			currentPrice.DoPurchase(game, delegate(bool success) {
				isPurchasing = false;
				onPurchase(success);
			});
		}
	}

	public void OnPurchase(Action<bool> onPurchase)
	{
		this.onPurchase = onPurchase;
	}

	public void TokenButtonClicked()
	{
		// Prevents pushing a second info view until the first view's Show callback clears the
		// flag.
		if (tokenInfoShown)
		{
			return;
		}

		tokenInfoShown = true;
		TokenInfoView view = game.GameMenu.OverlayViews.PushView<TokenInfoView>();
		view.Show(delegate() {
			tokenInfoShown = false;
		});
	}

	public void UpdateUI(Game game, PriceDefinition price)
	{
		this.game = game;
		currentPrice = price;

		// Sale and token views are reset first, so a button reused for another price keeps no
		// leftover state.
		salePivot.SetActive(false);
		normalPivot.SetActive(true);

		if (tokenPivot != null)
		{
			tokenPivot.SetActive(false);
		}

		// The order matters: a price with both coins and bucks shows coins only.
		if (price.CoinPrice > 0)
		{
			coinsPivot.SetActive(true);
			diamondsPivot.SetActive(false);
			iapPivot.SetActive(false);
			coinsLabel.text = LanguageExtensions.FormatNumber(price.CoinPrice, true);
			
			if (price.IsOnSale)
			{
				salePivot.SetActive(true);
				// On sale, the current price is shown beside the normal price, with the matching
				// currency icon.
				salePriceLabel.text = coinsLabel.text;
				saleOldPriceLabel.text = LanguageExtensions.FormatNumber(price.NormalCoinPrice, true);
				saleIconBucks.SetActive(false);
				saleIconCoins.SetActive(true);
			}
		}
		else if (price.BucksPrice > 0)
		{
			coinsPivot.SetActive(false);
			diamondsPivot.SetActive(true);
			iapPivot.SetActive(false);
			diamondsLabel.text = Language.FormatNumber(price.BucksPrice);
			
			if (price.IsOnSale)
			{
				salePivot.SetActive(true);
				salePriceLabel.text = diamondsLabel.text;
				saleOldPriceLabel.text = Language.FormatNumber(price.NormalBucksPrice);
				saleIconBucks.SetActive(true);
				saleIconCoins.SetActive(false);
			}
		}
		else if (!string.IsNullOrEmpty(price.IAP))
		{
			coinsPivot.SetActive(false);
			diamondsPivot.SetActive(false);
			InAppProductTactileInfo info = game.Director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(price.IAP);
			// The in-app view stays hidden when no store info exists for the id.
			iapPivot.SetActive(info != null);
			
			if (info != null)
			{
				iapLabel.text = info.FormattedPrice;
			}
		}
		else if (!string.IsNullOrEmpty(price.TokenID) && tokenPivot != null)
		{
			TokenDefinition definition = game.Director.UserSettings.Tokens.GetTokenDefinition(price.TokenID);

			if (definition != null)
			{
				normalPivot.SetActive(false);
				tokenPivot.SetActive(true);

				tokensIcon.spriteName = definition.Icon;
				
				// One sprite gets a fixed 72 by 125 size; every other sprite takes its native
				// pixel size.
				if (tokensIcon.spriteName == "profiles_ernie")
				{
					tokensIcon.width = 72;
					tokensIcon.height = 125;
				}
				else
				{
					tokensIcon.MakePixelPerfect();
				}
				
				// Shows the token level over the definition's Amount. For example, level 2 and
				// Amount 5 show "2/5".
				tokensAmount.text = string.Format("{0}/{1}", game.Director.UserSettings.Tokens.GetTokenLevel(price.TokenID), definition.Amount);
			}
		}
		else
		{
			// No price kind matched, so the normal view is hidden and the token view stays off.
			normalPivot.SetActive(false);
		}
	}

	public bool Disabled
	{
		get
		{
			return disabled;
		}
		set
		{
			disabled = value;
		}
	}
}
