// Stand-in for the app store's billing service, which is not rebuilt. Its catalog is what the host
// registers, with the products that are used up when paid. Every purchase answers unpaid and
// nothing is restored; only a test's own call to PayPurchasesForTests makes it pay.
using System;
using System.Collections;
using System.Collections.Generic;

public class Store
{
	private readonly Dictionary<string, string> prices = new Dictionary<string, string>();
	private readonly List<string> consumables = new List<string>();
	private readonly List<string> paid = new List<string>();
	private bool pays;

	public static Store Instance { get; set; }

	public void AddProduct(string productId, string formattedPrice, bool consumable)
	{
		prices[productId] = formattedPrice;
		if (consumable)
		{
			consumables.Add(productId);
		}
	}

	public IEnumerable<string> ProductIds
	{
		get { return prices.Keys; }
	}

	public string GetPrice(string productId)
	{
		return prices[productId];
	}

	/// <summary>
	/// For tests only: from now on purchases are paid.
	/// </summary>
	public void PayPurchasesForTests()
	{
		pays = true;
	}

	/// <summary>
	/// Answers on the next frame, as the store's dialog would later.
	/// </summary>
	public IEnumerator Purchase(string productId, Action<bool> onDone)
	{
		yield return null;
		bool done = pays && prices.ContainsKey(productId);
		if (done)
		{
			paid.Add(productId);
		}
		onDone(done);
	}

	/// <summary>
	/// The products paid for in this run that stay bought.
	/// </summary>
	public IEnumerator Restore(Action<List<string>> onDone)
	{
		yield return null;
		onDone(paid.FindAll(delegate(string id) { return !consumables.Contains(id); }));
	}
}
