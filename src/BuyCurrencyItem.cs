/*
 * Shows one currency pack in the shop. UpdateUI asks the held ShopItem for its store product,
 * fills the price and amount labels from it, and then sets the sale sticker. When there is no
 * store product, it falls back to the ShopItem's own price and amount, and the sticker stays
 * hidden.
 */
using UnityEngine;

public class BuyCurrencyItem : MonoBehaviour
{
    public UILabel priceLabel;
    public UILabel amountLabel;
    public ShopItem shopItem;
    public GameObject salePivot;
    public UILabel saleOldAmount;
    public UILabel saleNewAmount;
    public UIWidget background;

    /// <summary>
    /// UpdateUI dereferences shopItem, so it must be set here or in the inspector before the first
    /// refresh.
    /// </summary>
    public void Initialize(ShopItem shopItem)
    {
        this.shopItem = shopItem;
    }

    private void UpdateStickerPivot(InAppProduct product)
    {
        if (salePivot != null)
        {
            // A product counts as on sale only when its TactileInfo carries an OnSale entry, so a
            // null product clears the sticker and restores the white background.
            bool isSale = product != null && product.TactileInfo != null && product.TactileInfo.OnSale != null;
            salePivot.SetActive(isSale);

            background.color = isSale ? ShopItem.SaleBackgroundColor : Color.white;
            if (amountLabel != null)
            {
                // While on sale, the single amount label is hidden and the old and new amounts
                // below are shown instead.
                amountLabel.gameObject.SetActive(!isSale);
            }

            if (isSale)
            {
                // The old figure comes from TactileInfo.Amount and the new one from
                // product.Amount; for example, 1000 would show beside 1200.
                saleOldAmount.text = Language.FormatNumber(product.TactileInfo.Amount);
                saleNewAmount.text = Language.FormatNumber(product.Amount);
            }
        }
    }

    public void UpdateUI(InAppPurchaseManager iapManager)
    {
        InAppProduct product = shopItem.GetInAppProduct(iapManager);
        if (product != null)
        {
            priceLabel.text = product.FormattedPrice;
            if (amountLabel != null)
            {
                amountLabel.text = string.Format("{0}", Language.FormatNumber(product.Amount));
            }
        }
        else
        {
            priceLabel.text = shopItem.GetFormattedPrice(iapManager, null);
            if (amountLabel != null)
            {
                amountLabel.text = string.Format("{0}", Language.FormatNumber(shopItem.Amount));
            }
        }

        UpdateStickerPivot(product);
    }
}
