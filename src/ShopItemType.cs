/// <summary>
/// FacebookLike and TwitterFollow items reward coins; the other kinds go through in-app purchase.
/// </summary>
public enum ShopItemType
{
	Coins,
	Bucks,
	Board,
	FacebookLike,
	TwitterFollow,
	RemoveAds
}
