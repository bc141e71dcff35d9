/*
 * Runs the currency shop screen. Initialize must run first: it stores gameMenu, builds one
 * BuyCurrencyItem per configured coin and bucks pack, sets up the board items and tab switching,
 * and prices the remove-ads offer. OnEnter runs on each entry and refreshes pack prices from the
 * in-app purchase manager. It also re-subscribes to ShopItem purchase events and fills the social
 * reward labels and board state. Button handlers run purchases as fibers on FiberCtrl.Pool.
 * Finished turns true once the close button sets exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fibers;

public class BuyCurrencyView : View, IGameView
{
    public GameObject itemCoinsPrefab;
    public GameObject itemBucksPrefab;
    public GameObject coinsRoot;
    public GameObject bucksRoot;
    public UITab tab;

    public UILabel twitterFollowRewardLabel;
    public UILabel facebookLikeRewardLabel;

    public GameObject ufoBoughtPivot;
    public GameObject ufoNotBoughtPivot;
    public GameObject likeButton;
    public GameObject likeCheckmark;
    public GameObject followButton;
    public GameObject followCheckmark;
    public Transform restorePurchasesButton;

    public BuyBoardItem[] boardItems;
    public UILabel bucksDescription;

    public UILabel[] descriptions;

    /* remove ads */
    public GameObject removeAdsPivot;
    public UILabel removeAdsPriceLabel;

    public GameObject[] tabs;

    private ShopItem ufoBoardShopItem;
    /// <summary>
    /// True while a remove-ads purchase is running, so further taps on the button are ignored.
    /// </summary>
    private bool isRemoveAdsClicked;

    private GameMenu gameMenu;
    /// <summary>
    /// Read through Finished; OnEnter resets it on every entry.
    /// </summary>
    private bool exit;
    /// <summary>
    /// Created by the first CreateItems call and shared by the coin and bucks packs, so OnEnter
    /// refreshes both kinds in one loop.
    /// </summary>
    private List<BuyCurrencyItem> currencyItems;
    private bool isBuying;

    void CheatBucksClicked(UIEvent e)
    {

    }

    void CheatCoinsClicked(UIEvent e)
    {

    }

    private void WatchAdClicked(UIEvent e)
    {

    }

    public void CloseButtonClicked()
    {
        exit = true;
    }

    /// <summary>
    /// obj must carry a BuyCurrencyItem. The purchase runs as a fiber, so the click handler returns
    /// at once.
    /// </summary>
    public void Clicked(GameObject obj)
    {
        BuyCurrencyItem item = obj.GetComponent<BuyCurrencyItem>();

        FiberCtrl.Pool.Run(Purchase(item));
    }

    private BuyCurrencyItem CreateItem(GameObject prefab, GameObject parent, ShopItem shopItem)
    {
        GameObject child = (GameObject)Instantiate(prefab);
        child.SetActive(true);
        // Setting transform.parent keeps the world transform, so local position and scale are
        // reset to the grid origin and unit scale before UIGrid lays the item out.
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        
        BuyCurrencyItem item = child.GetComponent<BuyCurrencyItem>();
        item.Initialize(shopItem);

        return item;
    }

    private void CreateItems(GameObject prefab, GameObject parent, List<ShopItem> items)
    {
        List<BuyCurrencyItem> createdItems = new List<BuyCurrencyItem>();

        foreach (ShopItem shopItem in items)
        {
            createdItems.Add(CreateItem(prefab, parent, shopItem));
        }

        // The grid is enabled and repositioned only after every child exists, so a single layout
        // pass places all items.
        parent.GetComponent<UIGrid>().enabled = true;
        parent.GetComponent<UIGrid>().Reposition();

        if (currencyItems == null)
        {
            currencyItems = new List<BuyCurrencyItem>();
        }

        currencyItems.AddRange(createdItems);

        // Also sets the like and follow buttons, which reads gameMenu, so gameMenu must already be
        // assigned.
        HandleShopItemPurchased();
    }

    private ShopItem FindUfoBoard(List<ShopItem> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            ShopItem shopItem = items[i];
            // Returns the first item with a non-empty PartialIAPIdentifier, or null when the list
            // is empty or no item has one.
            if (string.IsNullOrEmpty(shopItem.PartialIAPIdentifier) == false)
            {
                return shopItem;
            }
        }

        return null;
    }

    public void FollowClicked()
    {
        ShopItem item = gameMenu.Game.Director.ConfigurationManager.Config.FindShopItem(ShopItemType.TwitterFollow);
        if (item != null)
        {
            FiberCtrl.Pool.Run(item.Purchase(gameMenu.Game));
            // Refreshes the buttons right after starting the fiber. The ShopItemTypePurchased
            // subscription made in OnEnter also calls this handler whenever that event is raised.
            HandleShopItemPurchased();
        }
    }

    /// <summary>
    /// The type argument is not read: both flags are re-read from UserSettings, so each button is
    /// shown exactly when its checkmark is hidden.
    /// </summary>
    void HandleShopItemPurchased(ShopItemType type = ShopItemType.FacebookLike)
    {
        this.likeButton.SetActive(!gameMenu.Game.Director.UserSettings.LikedOnFacebook);
        this.likeCheckmark.SetActive(gameMenu.Game.Director.UserSettings.LikedOnFacebook);

        this.followButton.SetActive(!gameMenu.Game.Director.UserSettings.FollowedOnTwitter);
        this.followCheckmark.SetActive(gameMenu.Game.Director.UserSettings.FollowedOnTwitter);
    }

    void HandleTabIndexChanged(int index)
    {
        // Activates only the page at index; an index outside the array hides every page.
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == index);
        }
    }

    public void Initialize(GameMenu gameMenu)
    {
        this.gameMenu = gameMenu;
        CreateItems(itemCoinsPrefab, coinsRoot, ConfigManager.Config.ShopCoins);
        CreateItems(itemBucksPrefab, bucksRoot, ConfigManager.Config.ShopBucks);
        // The templates are hidden only after both grids have been cloned from them.
        itemCoinsPrefab.SetActive(false);
        itemBucksPrefab.SetActive(false);

        foreach (var item in boardItems)
        {
            item.Initialize(gameMenu);
        }

        // Runs after every board item has received gameMenu, because the update reads game state
        // through it.
        UpdateBoardItems();

        {
            /* remove ads */
            ShopItem item = gameMenu.Game.Director.ConfigurationManager.Config.FindShopItem(ShopItemType.RemoveAds);
            if (item != null)
            {
                removeAdsPriceLabel.text = item.GetFormattedPrice(gameMenu.Game.Director.InAppPurchaseManager, gameMenu.Game);
            }

            // Subscribes and then applies the current index at once, so the visible page matches
            // the tab before any change event arrives.
            tab.TabIndexChanged += HandleTabIndexChanged;
            HandleTabIndexChanged(tab.TabIndex);
        }
    }

    public void LikeClicked()
    {
        ShopItem item = gameMenu.Game.Director.ConfigurationManager.Config.FindShopItem(ShopItemType.FacebookLike);
        if (item != null)
        {
            FiberCtrl.Pool.Run(item.Purchase(gameMenu.Game));
            HandleShopItemPurchased();
        }
    }

    protected override void OnEnter()
    {
        exit = false;

        bucksDescription.text = Language.Get("SHOP_BUCK_EXPLAIN");
        // currencyItems is still null if Initialize has not built any packs; in that case the
        // refresh is skipped.
        if (currencyItems != null)
        {
            for (int i = 0; i < currencyItems.Count; i++)
            {
                currencyItems[i].UpdateUI(IAPManager);
            }
        }

        // Removed first so that repeated enters keep one handler; OnDestroy removes it for good.
        ShopItem.ShopItemTypePurchased -= HandleShopItemPurchased;
        ShopItem.ShopItemTypePurchased += HandleShopItemPurchased;

        Configuration config = gameMenu.Game.Director.ConfigurationManager.Config;
        ShopItem twitterItem = config.FindShopItem(ShopItemType.TwitterFollow);
        // Shows 5000 when the config has no TwitterFollow item, otherwise that item's CoinPrice,
        // formatted by Language.FormatNumber and prefixed with "+".
        twitterFollowRewardLabel.text = string.Format("+{0}", Language.FormatNumber(twitterItem == null ? 5000 : twitterItem.CoinPrice));

        ShopItem facebookItem = config.FindShopItem(ShopItemType.FacebookLike);
        facebookLikeRewardLabel.text = string.Format("+{0}", Language.FormatNumber(facebookItem == null ? 5000 : facebookItem.CoinPrice));

        UpdateBoardItems();

        // The restore button is hidden on every entry.
        restorePurchasesButton.gameObject.SetActive(false);
    }

    protected override void OnFadeDone(IViewFadeDirection direction)
    {
        if (direction == IViewFadeDirection.In)
        {
            // Controller input is told about this view only when a fade-in completes, not on a
            // fade-out.
            ControllerInputManager.Instance.NewViewEvent(this);
        }
    }

    void OnDestroy()
    {
        // The event is static, so the destroyed view must unsubscribe or it stays referenced;
        // removing a handler that is not attached has no effect.
        ShopItem.ShopItemTypePurchased -= HandleShopItemPurchased;
    }

    private IEnumerator Purchase(BuyCurrencyItem item)
    {
        // isBuying is true only while the ShopItem purchase enumerator is being driven.
        isBuying = true;
        yield return item.shopItem.Purchase(gameMenu.Game);
        isBuying = false;
    }

    public void RemoveAdsButtonClicked()
    {
        ShopItem item = gameMenu.Game.Director.ConfigurationManager.Config.FindShopItem(ShopItemType.RemoveAds);

        if (item != null && !isRemoveAdsClicked)
        {
            isRemoveAdsClicked = true;
            // The guard flag is cleared in the callback whatever the outcome; only a success
            // re-evaluates the pivot, which hides once UserSettings marks a paying user.
            FiberCtrl.Pool.Run(item.Purchase(gameMenu.Game, (succes) => {
                isRemoveAdsClicked = false;
                if (succes)
                {
                    UpdateRemoveAdsButton();
                }
            }));
        }
    }

    public void RestorePurchaseClicked()
    {
        // Only a successful restore shows a message box; a failed restore gives no feedback here.
        FiberCtrl.Pool.Run(gameMenu.Game.Director.InAppPurchaseManager.RestoreAppPurchases((succeed) => {
            if (succeed)
            {
                var messageBox = gameMenu.OverlayViews.PushView<MessageBoxView>();
                messageBox.ShowMessage(Language.Get("RESTORE_SUCCESSFUL"), Language.Get("OK_BTN"), null);
            }
        }));
    }

    void UpdateBoardItems()
    {
        foreach (var item in boardItems)
        {
            item.UpdateItem();
        }

        UpdateRemoveAdsButton();
    }

    void UpdateRemoveAdsButton()
    {
        // The remove-ads offer is shown only while the user is not flagged as PayingUser.
        removeAdsPivot.SetActive(!gameMenu.Game.Director.UserSettings.PayingUser);
    }

    /// <summary>
    /// Goes through gameMenu, so it is valid only after Initialize.
    /// </summary>
    ConfigurationManager ConfigManager
    {
        get
        {
            return gameMenu.Game.Director.ConfigurationManager;
        }
    }

    public bool Finished
    {
        get
        {
            return exit;
        }
    }

    /// <summary>
    /// Like ConfigManager, it needs gameMenu to be set by Initialize.
    /// </summary>
    InAppPurchaseManager IAPManager
    {
        get
        {
            return gameMenu.Game.Director.InAppPurchaseManager;
        }
    }
}
