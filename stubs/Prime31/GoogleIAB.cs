// Stand-in for Prime31's Google Play in-app billing plug-in (Prime31.GoogleIAB, GoogleIABManager's events, GooglePurchase, GoogleSkuInfo): billing answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Calls to the store. Nothing can be bought here: setting up succeeds, the inventory owns
	/// nothing and knows no product, and every purchase fails. The answers come through
	/// GoogleIABManager's events at once.
	/// </summary>
	public static class GoogleIAB
	{
		// The store's response code for "billing unavailable".
		private const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;

		private static bool s_isLogging;

		public static void init(string publicKey)
		{
			_Log("init");
			GoogleIABManager.RaiseBillingSupported();
		}

		/// <summary>Logs each store call while on.</summary>
		public static void enableLogging(bool shouldEnable)
		{
			s_isLogging = shouldEnable;
		}

		public static void queryInventory(string[] skus)
		{
			_Log("queryInventory: " + string.Join(",", skus ?? new string[0]));
			GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			_Log("purchaseProduct: " + sku);
			GoogleIABManager.RaisePurchaseFailed("no purchase can be paid here: " + sku, BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE);
		}

		private static void _Log(string message)
		{
			if (s_isLogging)
			{
				Debug.Log("GoogleIAB " + message);
			}
		}
	}

	/// <summary>The store's answers, as events a listener subscribes to.</summary>
	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		/// <summary>The purchase data and its signature, to be verified before the item is given.</summary>
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		/// <summary>The error message and the store's response code.</summary>
		public static event Action<string, int> purchaseFailedEvent;

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
			{
				billingSupportedEvent();
			}
		}

		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
			{
				queryInventorySucceededEvent(purchases, skus);
			}
		}

		internal static void RaisePurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
			{
				purchaseFailedEvent(error, response);
			}
		}
	}

	/// <summary>A purchase the store reports (none, here).</summary>
	public class GooglePurchase
	{
	}

	/// <summary>A product the store knows.</summary>
	public class GoogleSkuInfo
	{
		public string title;
		public string price;
		public string type;
		public string description;
		public string productId;
		public string priceCurrencyCode;
	}
}

namespace P31RestKit
{
	// Prime31's shared library namespace: the callers import it and use nothing from it.
	internal static class NamespaceHolder
	{
	}
}
