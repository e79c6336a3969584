// Stand-in for the publisher's Google Play billing plugin (VelrovoGoogleIAB). No store is reached:
// setup answers OK, the price query answers the prices a test set, and a purchase is unpaid unless
// a test set nextPurchase. Purchases owned but not yet delivered (ownedPurchases, set by a test)
// are what recovery/restoration finds. Answers come at once, through the Action fields.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class VelrovoGoogleIAB : PluginSingleton<VelrovoGoogleIAB>
{
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	const int BILLING_RESPONSE_RESULT_ERROR = 6;
	public const int IABHELPER_USER_CANCELLED = -1005;

	public enum PurchaseAnswer { Unpaid, Paid, Cancelled }

	public Action<int> OnSetupFinished;
	public Action<string> OnPurchaseStart;
	public Action<int> OnError;
	public Action<string> OnPurchaseFinished;
	public Action<string> OnMessage;
	public Action<string> OnRecivedSKUPrice;
	public Action<string> OnRecoveryPurchaseStart;
	public Action<string> OnRecivedSKUAmountPrice;

	// Test hooks: the store's prices, the answer to the next purchase (then Unpaid again), and
	// paid purchases not yet delivered.
	readonly List<Dictionary<string, string>> prices = new List<Dictionary<string, string>>();
	public PurchaseAnswer nextPurchase = PurchaseAnswer.Unpaid;
	public List<string> ownedPurchases = new List<string>();

	public void SetPrice(string sku, string price, string currencyCode)
	{
		prices.Add(new Dictionary<string, string> { { "productId", sku }, { "price", price }, { "price_currency_code", currencyCode } });
	}

	public void Initialize(int gameId, bool b1, bool b2, string itemIDs, string nonConsumeItemIDs, bool b3, string verifyServerURL)
	{
		OnSetupFinished(BILLING_RESPONSE_RESULT_OK);
	}

	// Answers Google Play's SKU details as JSON: [{"productId","price","price_currency_code"}, ...].
	public void RequestItemPrice()
	{
		OnRecivedSKUPrice(JsonConvert.SerializeObject(prices));
	}

	public void PurchaseItem(string itemId)
	{
		PurchaseAnswer answer = nextPurchase;
		nextPurchase = PurchaseAnswer.Unpaid;
		if (answer == PurchaseAnswer.Paid)
		{
			OnPurchaseStart(itemId);
			OnPurchaseFinished(itemId);
		}
		else OnError(answer == PurchaseAnswer.Cancelled ? IABHELPER_USER_CANCELLED : BILLING_RESPONSE_RESULT_ERROR);
	}

	// Hands over (and consumes) the purchases paid but not yet delivered.
	public List<string> ConsumeOwnedPurchases()
	{
		List<string> owned = new List<string>(ownedPurchases);
		ownedPurchases.Clear();
		return owned;
	}

	public void CheckRecoveryPurchase()
	{
		List<string> owned = ConsumeOwnedPurchases();
		if (owned.Count == 0) OnRecoveryPurchaseStart(string.Empty);
		foreach (string sku in owned)
		{
			OnRecoveryPurchaseStart(sku);
			OnPurchaseFinished(sku);
		}
	}
}
