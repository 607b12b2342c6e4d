/*
 * Shares the purchase flow of shop confirmation windows. GameShopData carries the selected item,
 * and OnClickPurchase plays sounds and branches on the market type. Subclasses supply the regular
 * shop request, while the black-market request is built here. Both requests end in _LoadByJSON,
 * which applies the returned user state, closes the window and opens the completion window with
 * the same GameShopData.
 */
using System;
using System.Collections.Generic;
using UIUtilities;

/// <summary>
/// 商品選択画面で表示する情報
/// </summary>
public class GameShopData {
	/// <summary>個数</summary>
	public int count { get; set; }
	/// <summary>在庫ID</summary>
	public int inventoryNumber { get; set; }
	/// <summary>パーラメーター</summary>
	public ShopParamBase shopData { get; set; }
}

public class ShopConfirmWindowBase : SubMenuWindow {

	/// <summary>商品の情報</summary>
	protected GameShopData m_gameShopData;

	/// <summary>呼び出し元</summary>
	protected ShopMenuComponent m_parent;

	/// <summary>
	/// 「購入する」ボタンの処理
	/// </summary>
	public void OnClickPurchase() {
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(221);
		soundManager.GenerateSE(217);
	        // Any market type other than the regular shop takes the black-market route, which
	        // first tells the parent menu to reload the black market.
	        if(m_gameShopData.shopData.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_SHOP)
	        {
	                _RequestPurchaseShopItem();
	        }
	        else
	        {
	                m_parent.SetIsReloadBlackMarket(true);
	                _RequestPurchaseBlackMarketItem();
	        }
        }

	/// <summary>
	/// 商品の購入
	/// </summary>
	protected virtual void _RequestPurchaseShopItem() {}

	/// <summary>
	/// 闇市場の購入
	/// </summary>
	protected void _RequestPurchaseBlackMarketItem()
	{
                GameNetwork network = GameManager.GetInstance().GetNetwork();
                GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

                UnityEngine.WWWForm query = new UnityEngine.WWWForm();
                query.AddField("session_id", systemData.GetSessionId());
                query.AddField("master_version", systemData.GetMasterVersion());
                // A black-market purchase is identified by the item's id, sent as
                // black_market_rate_id.
                query.AddField("black_market_rate_id", m_gameShopData.shopData.id.ToString());


                network.RequestConnection("api/shop/buy_black_market", query, _LoadByJSON);
	}

	protected void _LoadByJSON(string json)
	{
	        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

                // The response must be a JSON object; its user and user_magic_stone entries become
                // the parameters pushed to the main menu.
                var dictionary = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(json);

                var userDicionary = dictionary.Get("user") as System.Collections.IDictionary;
                UserParam userParam = parameterManager.LoadParamByJSON<UserParam>(userDicionary);

                var userMagicStoneDictionary = dictionary.Get("user_magic_stone") as System.Collections.IDictionary;
                UserMagicStoneParam userMagicStoneParam = parameterManager.LoadParamByJSON<UserMagicStoneParam>(userMagicStoneDictionary);

                // The stock count from the response is written into the shared GameShopData, so
                // the completion window receives the updated value.
                m_gameShopData.inventoryNumber = dictionary.Get("inventory_number").ToIntOrZero();

                SubMenuBase.GetMainMenu().UpdateUserParam(userParam, userMagicStoneParam, null);

                // The window closes first, then the completion window opens with the same parent
                // and data.
                CloseSelf();
                ShopPurchaseCompleteWindow.Show(m_parent, m_gameShopData);
	}
}
