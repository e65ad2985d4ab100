using UnityEngine;

/// <summary>
/// The store client eps creates: buys episode and season products and opens what was bought
/// through the game's eps component. Episode N is kept at epsD index N % 5.
/// </summary>
public class MyIAPManager
{
	public void OnPurchaseClicked(string productId)
	{
		if(!BillingStore.purchase(productId))
		{
			Debug.Log("purchase failed: "+productId);
			return;
		}

		openProduct(productId);
		engine.Instance.GetComponent<facebookInit>().logPurchase(productId, BillingStore.price(productId), BillingStore.currency);
	}

	public void checkAllCompletedPurchases()
	{
		foreach(string productId in BillingStore.receipts())
		{
			openProduct(productId);
		}
	}

	public string getPrice(int epNum)
	{
		return getPriceOf(".episode"+epNum);
	}

	public string getPackPrice(int epNum)
	{
		if(epNum==5)
		{
			return getPriceOf(".season");
		}
		return getPriceOf(".season"+epNum);
	}

	string getPriceOf(string productEnd)
	{
		foreach(string productId in BillingStore.products())
		{
			if(productId.EndsWith(productEnd))
			{
				return BillingStore.localizedPrice(productId);
			}
		}
		return string.Empty;
	}

	void openProduct(string productId)
	{
		eps episodes=engine.Instance.GetComponent<eps>();
		int episodeAt=productId.LastIndexOf(".episode");

		if(episodeAt<0)
		{
			episodes.enableAllEpisodes();
			return;
		}
		episodes.enableEpisode(int.Parse(productId.Substring(episodeAt+8))%5);
	}
}
