// Stand-in for the publisher's multi-market in-app billing plugin (a component): it lists the products it is given,
// refuses every licence query, and answers every purchase unpaid (BUY_FAILED) unless a test has set PaysForTest;
// answers come on the component's next Update, as the store's do.
using System.Collections.Generic;
using UnityEngine;

public class InAppUnityPlugin : MonoBehaviour
{
	/// <summary>Set only by a test's own call: purchases then answer paid (BUY_SUCCESS). Nothing in the game,
	/// the host or a setting sets it.</summary>
	public static bool PaysForTest = false;

	const string MARKET_NAME = "BillingStandIn";

	IInAppCallback callback;
	int market;
	string[] products = new string[0];
	readonly List<System.Action> answers = new List<System.Action>();

	public void setCallback(IInAppCallback inAppCallback)
	{
		callback = inAppCallback;
	}

	public void createPlugin()
	{
	}

	public void setLogged(bool logged)
	{
	}

	/// <summary>Keeps the market and the product ids; 1 is success.</summary>
	public int iapInitialize(int marketType, string[] productIds, string storeAppId, bool useLog)
	{
		market = marketType;
		products = productIds;
		return 1;
	}

	public void iapUseTestServer()
	{
	}

	public void iapSelectTarget(ISelectTargetCallback targetCallback)
	{
		answers.Add(() => targetCallback.TARGETING_SUCCESS(market));
	}

	public void iapAuthorizeLicense(ILicenseCallback licenseCallback)
	{
		answers.Add(() => licenseCallback.AUTHORIZE_LICENSE_FAILED("no licence: billing stand-in"));
	}

	/// <summary>Lists the products given to iapInitialize; the stand-in knows no store prices or titles.</summary>
	public void iapStoreStart()
	{
		ItemList[] items = new ItemList[products.Length];
		for (int i = 0; i < products.Length; i++)
		{
			items[i] = new ItemList();
			items[i].productID = products[i];
			items[i].formattedString = string.Empty;
			items[i].localizedTitle = string.Empty;
			items[i].localizedDescription = string.Empty;
		}
		answers.Add(() => callback.GET_ITEM_LIST(null, 0, null, null, items));
	}

	public void iapBuyItem(string productId, int quantity, string hubUid, string devPayload)
	{
		if (PaysForTest)
		{
			string[] stateInfo = new string[29];
			stateInfo[0] = market.ToString();
			stateInfo[1] = MARKET_NAME;
			answers.Add(() => callback.BUY_SUCCESS(productId, quantity, hubUid, null, stateInfo));
		}
		else
		{
			ErrorStateValue error = new ErrorStateValue();
			error.errorCode = 1;
			error.errorValue = "UNPAID";
			error.errorMsg = "billing stand-in: nothing was paid";
			answers.Add(() => callback.BUY_FAILED(productId, quantity, hubUid, null, error));
		}
	}

	public void iapBuyFinish()
	{
	}

	public void onActivityPaused()
	{
	}

	public void onActivityResumed()
	{
	}

	void Update()
	{
		// Answers queued while these run wait for the next frame.
		List<System.Action> due = new List<System.Action>(answers);
		answers.Clear();
		foreach (System.Action answer in due)
		{
			answer();
		}
	}
}
