/*
 * Connects Prime31's GoogleIABManager billing events to the game. It subscribes in Awake and
 * unsubscribes in OnDestroy, stores the SKU details from inventory queries by product id, and
 * passes the purchase data and signature of a purchase awaiting verification to a handler that
 * serves one purchase. The calls go in order: Initialize with the product id, then
 * SetPurchaseCompleteAwaitingVerificationEvent, before the store raises its event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// Google Play 課金イベントの受け口(iOS は MhtbStoreKitEventListener)
/// 商品情報を覚えておき、検証待ちになった購入を登録された処理へ渡す
/// </summary>
public class MhtbGoogleIABEventListener : MonoBehaviour
{
	// 情報：購入中の商品ID
	private string m_productId = string.Empty;
	// 情報：検証待ちになった時の処理(購入データ, 署名)
	private Action<string, string> m_onPurchaseCompleteAwaitingVerification = null;
	// 情報：取得した商品情報(商品ID → 情報)
	private Dictionary<string, GoogleSkuInfo> m_skuInfoMap = new Dictionary<string, GoogleSkuInfo>();

	#region unity methods
	private void Awake()
	{
		GoogleIABManager.queryInventorySucceededEvent += _OnQueryInventorySucceeded;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += _OnPurchaseCompleteAwaitingVerification;
		GoogleIABManager.purchaseFailedEvent += _OnPurchaseFailed;
	}

	private void OnDestroy()
	{
		// The manager's events are static, so without this they would keep calling into a
		// destroyed listener.
		GoogleIABManager.queryInventorySucceededEvent -= _OnQueryInventorySucceeded;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= _OnPurchaseCompleteAwaitingVerification;
		GoogleIABManager.purchaseFailedEvent -= _OnPurchaseFailed;
	}
	#endregion // unity methods

	#region public methods
	/// <summary>
	/// 購入前の準備(前の購入の処理は外す)
	/// </summary>
	public void Initialize(string productId)
	{
		m_productId = productId;
		// A handler left by a purchase that never completed is dropped here, so it cannot receive
		// this purchase.
		m_onPurchaseCompleteAwaitingVerification = null;
	}

	/// <summary>
	/// 検証待ちになった時の処理を登録
	/// </summary>
	public void SetPurchaseCompleteAwaitingVerificationEvent(Action<string, string> action)
	{
		m_onPurchaseCompleteAwaitingVerification = action;
	}

	/// <summary>
	/// 商品情報のJSON(ストアの SKU details の形)
	/// 在庫照会で得ていない商品は空文字
	/// </summary>
	public string GetSkuInfoJson(string productId)
	{
		GoogleSkuInfo info;
		if (!m_skuInfoMap.TryGetValue(productId, out info))
		{
			// A product stays unknown until an inventory query has returned it.
			return string.Empty;
		}

		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic["productId"] = info.productId;
		dic["type"] = info.type;
		dic["price"] = info.price;
		dic["price_currency_code"] = info.priceCurrencyCode;
		dic["title"] = info.title;
		dic["description"] = info.description;
		return MiniJSON.Json.Serialize(dic);
	}
	#endregion // public methods

	#region billing events
	private void _OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		foreach (GoogleSkuInfo sku in skus)
		{
			// A later query overwrites an entry with the same product id, so the newest details
			// are kept.
			m_skuInfoMap[sku.productId] = sku;
		}
	}

	private void _OnPurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		// The handler serves one purchase; the next purchase registers its own after Initialize.
		Action<string, string> action = m_onPurchaseCompleteAwaitingVerification;
		m_onPurchaseCompleteAwaitingVerification = null;
		if (action != null)
		{
			// The field is cleared before the call, so a handler that registers the next
			// purchase's handler is not wiped out.
			action(purchaseData, signature);
		}
	}

	private void _OnPurchaseFailed(string error, int response)
	{
		// Nothing was bought, so nothing is waiting for verification any more.
		DebugLog.LogError(string.Format("purchase failed [{0}] ({1}): {2}", m_productId, response, error));
		// m_productId is kept and only shows in this log line.
		m_onPurchaseCompleteAwaitingVerification = null;
	}
	#endregion // billing events
}
