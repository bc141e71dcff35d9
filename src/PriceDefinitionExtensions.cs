using System.Collections.Generic;

public static class PriceDefinitionExtensions
{
	/// <summary>
	/// The price with the id, or null.
	/// </summary>
	public static PriceDefinition GetPrice(this List<PriceDefinition> prices, string id)
	{
		foreach (PriceDefinition price in prices)
		{
			if (price.ID == id)
			{
				return price;
			}
		}
		return null;
	}
}
