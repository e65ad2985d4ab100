// Stand-in for the app store's billing service (not rebuilt). It answers unpaid: a purchase goes
// through, and a receipt exists, only for a product a test's own call marked bought; a product has
// a price only where a test gave it one. It keeps the products it was asked to sell.
using System.Collections.Generic;

public static class BillingStore
{
	static readonly HashSet<string> bought = new HashSet<string>();
	static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
	public static readonly List<string> requested = new List<string>();
	public static string currency = "USD";

	public static void markBought(string productId)
	{
		bought.Add(productId);
	}

	public static void setPrice(string productId, decimal amount)
	{
		prices[productId] = amount;
	}

	public static bool purchase(string productId)
	{
		requested.Add(productId);
		return bought.Contains(productId);
	}

	public static IEnumerable<string> receipts()
	{
		return bought;
	}

	public static IEnumerable<string> products()
	{
		return prices.Keys;
	}

	public static decimal price(string productId)
	{
		return prices.TryGetValue(productId, out decimal amount) ? amount : 0;
	}

	public static string localizedPrice(string productId)
	{
		return prices.ContainsKey(productId) ? currency + " " + prices[productId].ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
	}

	public static void reset()
	{
		bought.Clear();
		prices.Clear();
		requested.Clear();
	}
}
