/*
 * Drives the shop screen: it requests the shop list from the server, merges regular shop items and
 * black-market entries into one list, and redraws the item table for the selected price type and
 * category tab. Awake and the Reload methods call _RequestShopListInfo, whose response goes
 * through _LoadByJSON into _Initialize, which builds m_shopList and picks the starting tabs. Tab
 * and toggle handlers then filter m_shopList through _ShowTabItems, which rebuilds the table rows.
 * m_isInit is false while a request is pending, so category tab clicks are ignored until data has
 * loaded, and m_isReloadBlackMarket carries a black-market refresh across the update request and
 * the list reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

/// <summary>
/// ショップメニュー画面.
/// </summary>
public class ShopMenuComponent : SubMenuWindow
{
	/// <summary>
	/// 商品テーブル.
	/// </summary>
	[SerializeField] UITable m_tblShopList;

	/// <summary>
	/// 交換所カテゴリータブのテーブル.
	/// </summary>
	[SerializeField] UIGrid m_gridRecipeTypeTabs;
	
	/// <summary>
	/// 商品タブ一覧.
	/// </summary>
	[SerializeField] GameObject m_shopListItemPref;

	/// <summary>
	/// カテゴリータブ GOLDボタン.
	/// </summary>
	[SerializeField] GameObject m_btnGold;

	/// <summary>
	/// カテゴリータブ GOLDボタン Toggle.
	/// </summary>
	[SerializeField] MhtbToggle m_btnGoldToggle;

	/// <summary>
	/// カテゴリータブ GEMボタン.
	/// </summary>
	[SerializeField] GameObject m_btnGem;

	/// <summary>
	/// カテゴリータブ GEMボタン Toggle.
	/// </summary>
	[SerializeField] MhtbToggle m_btnGemToggle;
	
	/// <summary>
	/// 商品タブ EVENT.
	/// </summary>
	[SerializeField] GameObject m_tabEvent;

	/// <summary>
	/// 商品タブ MATERIAL.
	/// </summary>
	[SerializeField] GameObject m_tabMaterial;

	/// <summary>
	/// 商品タブ CONSUMPTIONAITEM.
	/// </summary>
	[SerializeField] GameObject m_tabConsumptionItem;

	/// <summary>
	/// 商品タブ RECIPE.
	/// </summary>
	[SerializeField] GameObject m_tabRecipe;

	/// <summary>
	/// 商品タブ WEAPON.
	/// </summary>
	[SerializeField] GameObject m_tabWeapon;
	
	/// <summary>
	/// ショップカテゴリ切り替え.
	/// </summary>
	[SerializeField] MhtbToggleGroup m_priceToggleGroup;

	/// <summary>
	/// 商品のカテゴリータブ切り替え.
	/// </summary>
	[SerializeField] MhtbToggleGroup m_tabToggleGroup;

	/// <summary>
	/// ショップタブのグループ化オブジェクト.
	/// </summary>
	[SerializeField] GameObject m_shopModeGroup;

	/// <summary>
	/// ブラックマーケットメニューへ移動.
	/// </summary>
	[SerializeField] MhtbButton m_blackMarket;

	/// <summary>
	/// ブラックマーケットタブ.
	/// </summary>
	[SerializeField] MhtbToggle m_blackMarketToggle;

	/// <summary>
	/// ブラックマーケットタブのグループ化オブジェクト.
	/// </summary>
	[SerializeField] GameObject m_blackMarketModeGroup;

	/// <summary>
	/// ブラックマーケットアイテム更新時間帯.
	/// </summary>
	[SerializeField] UILabel[] m_blackSchedule;
	
	/// <summary>
	/// 更新アイテムを選びなおすボタン.
	/// </summary>
	[SerializeField] MhtbButton m_blackUpdate;

	/// <summary>
	/// ショップ基準となる価格タイプ
	/// </summary>
	[HideInInspector]
	public SHOP_PRICE_TYPE m_defaultPriceType;

	/// <summary>
	/// ショップカテゴリー.
	/// </summary>
	private SHOP_PRICE_TYPE m_currentPriceType;

	/// <summary>
	/// 商品のカテゴリーType.
	/// </summary>
	private SHOP_CATEGORY m_currentShopCategory;

	/// <summary>
	/// ショップ商品リスト.
	/// </summary>
	private List<ShopParam> m_shopParamList = null;

	/// <summary>
	/// ブラックマーケット商品リスト.
	/// </summary>
	private List<BlackMarketParam> m_blackMarketParamList = null;

	/// <summary>
	/// ブラックマーケットアイテムの排出率リスト.
	/// </summary>
	private List<BlackMarketRateParam> m_blackMarketRateParamList = null;

	/// <summary>
	/// ショップタブの商品リスト.
	/// </summary>
	private List<ShopParamBase> m_shopList = null;

	/// <summary>
	/// ブラックマーケットアイテムの状態リスト.
	/// </summary>
	private List<UserBlackMarketParam> m_userBlackMarketParamList = null;

	/// <summary>
	/// ブラックマーケット再ロードフラグ.
	/// </summary>
	private bool m_isReloadBlackMarket = false;

	/// <summary>
	/// ブラックマーケットの更新に必要な魔法石の数.
	/// </summary>
	private int m_needBlackMarketUpdateMagicStoneCount = 0;
	
	/// <summary>
	/// 商品のカテゴリーType.
	/// エラー時のタブオープン用
	/// </summary>
	private SHOP_CATEGORY m_shopCategory;

	/// <summary>
	/// 初期化済み.
	/// </summary>
	private bool m_isInit = false;

	/// <summary>
	/// 一度だけ初期化済み
	/// </summary>
	private bool m_isOneInit = false;

	/// <summary>
	/// 表示するカテゴリータブの並び.
	/// </summary>
	private SHOP_CATEGORY[] Tabs = new SHOP_CATEGORY[] { SHOP_CATEGORY.WEAPON, SHOP_CATEGORY.CONSUMPTION_ITEM, SHOP_CATEGORY.RECIPE, SHOP_CATEGORY.MATERIAL, SHOP_CATEGORY.EVENT };

	/// <summary>
	/// 開く
	/// </summary>
	public override void Awake() {
		base.Awake();

		// 交換所カテゴリータブの処理
		GameObjectUtility.SetActive(m_gridRecipeTypeTabs.gameObject, false);

		// ブラックマーケットの処理
		GameObjectUtility.SetActive(m_blackMarketModeGroup, false);

		// ブラックマーケットの更新処理
		m_isReloadBlackMarket = false;
		
		// The response runs _LoadByJSON and then _Initialize; until then m_shopList is null and
		// m_isInit is false.
		_RequestShopListInfo();
	}

	public override void Start() {
		isTweenAlpha = true;
		base.Start();

		// ヘルプ読み込みチェック
		GameManager.GetInstance().GetHelpManager().CheckRead(HelpDefine.SCENE_TYPE.SCENE_TYPE_SHOP, 0, 0, null, 1.0f);

		// Cleared so the next _Initialize runs its first-time steps: attaching the tab handlers,
		// taking m_defaultPriceType as the current price type and picking the starting tabs.
		m_isOneInit = false;
	}

	public void ReloadBlackMarket() {
		// Requests again only when m_isReloadBlackMarket is set, by _RequestUpdateMarket or
		// SetIsReloadBlackMarket; _Initialize clears the flag once the new data is in place.
		if (m_isReloadBlackMarket) {
			_RequestShopListInfo();
		}
	}

	/// <summary>
	/// ショップを再読み込みする
	/// </summary>
	public void ReloadShopMarket() {
		// Always requests, unlike ReloadBlackMarket; because m_isOneInit stays true, _Initialize
		// keeps the current price type and does not re-run _ShowTabs.
		_RequestShopListInfo();
	}

	/// <summary>
	/// 商品交換所を再読み込みする
	/// </summary>
	public void ReloadRecipe( GameShopData gameShopData ) {
		// 交換所で製作したアイテムをリストから外す
		if (m_shopCategory == SHOP_CATEGORY.RECIPE) {
			// Only acts when the recipe tab was the last one shown. It removes the first recipe
			// entry whose item_id matches the crafted item and redraws the tab; the loop stops
			// right after Remove, so the enumerator is never advanced over the changed list.
			foreach (var item in m_shopList) {
				if (item.category == (int)SHOP_CATEGORY.RECIPE && item.item_id == gameShopData.shopData.item_id) {
					m_shopList.Remove(item);
					_ShowTabItems(SHOP_CATEGORY.RECIPE);
					break;
				}
			}

			// Counts the recipe entries left, across both price types; when none remain the tabs
			// are rebuilt for m_defaultPriceType, which opens the first non-empty category or
			// falls back to the black market.
			var cnt = 0;
			foreach (var item in m_shopList) {
				if (item.category == (int)SHOP_CATEGORY.RECIPE) {
					cnt += 1;
				}
			}

			// 製作できなくなったので、カテゴリから見直す
			if (cnt <= 0) {
				_ShowTabs(m_defaultPriceType);
			}
		}
	}

	/// <summary>
	/// ショップ一覧情報をリクエストします.
	/// </summary>
	private void _RequestShopListInfo() {
		// Cleared first so category tab clicks are ignored while the request is pending.
		m_isInit = false;
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData system = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm form = new WWWForm();
		form.AddField("session_id", system.GetSessionId());
		form.AddField("master_version", system.GetMasterVersion());
		network.RequestConnection("api/shop/list_info", form, json => {
			_LoadByJSON(json);
		});
	}
	
	/// <summary>
	/// JSONからデータのロードを行います.
	/// </summary>
	private void _LoadByJSON(string json) {

		ParameterManager parameter = GameManager.GetInstance().GetParamManager();
		// The parsed root is cast to a dictionary, so the response must be a JSON object.
		Dictionary<string, object> resDict = (Dictionary<string, object>)Json.Deserialize(json);
		// shop_list and black_market_list are optional: when a key is absent, the list from an
		// earlier response is kept. The rate list, the user list and the stone count are read
		// every time.
		if (resDict.ContainsKey("shop_list")) {
			IList shopLustJSON = DictionaryExtensions.Get<string, object>( resDict, "shop_list") as IList;
			m_shopParamList = parameter.LoadParamListByJSON<ShopParam>(shopLustJSON);
			// Shop items are ordered by shop_order ascending, which is the order their rows appear
			// in every tab.
			m_shopParamList.Sort((x1, x2) => x1.shop_order.CompareTo(x2.shop_order));
			LocalizeUtility.LocalizationByParam<ShopParam>(ref m_shopParamList, "name");
		}
		if (resDict.ContainsKey("black_market_list")) {
			IList blackMarketListJSON = DictionaryExtensions.Get<string, object>( resDict, "black_market_list") as IList;
			m_blackMarketParamList = parameter.LoadParamListByJSON<BlackMarketParam>(blackMarketListJSON);
			// Update times are sorted ascending by threshold_hm so the schedule labels read in
			// time order.
			m_blackMarketParamList.Sort((x1, x2) => x1.threshold_hm - x2.threshold_hm);
		}
		IList blackMarketRateListJSON = DictionaryExtensions.Get<string, object>( resDict, "black_market_rate_list") as IList;
		m_blackMarketRateParamList = parameter.LoadParamListByJSON<BlackMarketRateParam>(blackMarketRateListJSON);

		// ローカライズ
		LocalizeUtility.LocalizationByParam<BlackMarketRateParam>(ref m_blackMarketRateParamList, "name");

		IList userBlackMarketListJSON = DictionaryExtensions.Get<string, object>( resDict, "user_black_market_list") as IList;
		m_userBlackMarketParamList = parameter.LoadParamListByJSON<UserBlackMarketParam>(userBlackMarketListJSON);

		// Converted through ToString and int.Parse, so the value may arrive as a JSON number or as
		// a numeric string.
		m_needBlackMarketUpdateMagicStoneCount = int.Parse(DictionaryExtensions.Get<string, object>( resDict, "need_black_market_update_magic_stone_count").ToString());
		_Initialize();
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	private void _Initialize() {
		// ボタンの色の変更
		foreach( var toggle in m_priceToggleGroup.list ) {
			// OFF
			toggle.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));

			// ON
			toggle.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));
			toggle.UpdateAnimation();
		}

		// リストに全て格納する
		m_shopList = new List<ShopParamBase>();
		// m_shopList is rebuilt from scratch on each load: shop items first, in shop_order order,
		// then one entry per black-market rate row.
		m_shopList.AddRange(m_shopParamList.Select(x => ShopParamBase.Generate(x)));
		foreach (var bmrParam in m_blackMarketRateParamList) {
			var shop = ShopParamBase.Generate(bmrParam);
			// ステータス追加
			var userBMParam = m_userBlackMarketParamList.Find(x => x.black_market_rate_id == bmrParam.id);
			shop.blackmarketStatus = (ShopMenuDefine.BLACKMARKET_STATUS)userBMParam.status;
			m_shopList.Add(shop);
		}

		// ブラックマーケットの更新時間のセット
		var textSchedules = m_blackMarketParamList.Select(x => x.threshold_hm.ToString().PadLeft(4, '0').Insert(2, ":")).ToArray();
		// threshold_hm holds hours and minutes as one number: 930 becomes "930", is padded to
		// "0930" and gets a colon at index 2, giving "09:30". Times beyond the number of labels
		// are dropped.
		var ix = 0;
		for (ix = 0; ix < textSchedules.Length; ix ++) {
			if (ix < m_blackSchedule.Length) {
				m_blackSchedule[ix].text = textSchedules[ix];
			} else {
				break;
			}
		}
        // 未発生の分
        for (; ix < m_blackSchedule.Length; ix++)
        {
            // Labels past the last update time are blanked, so fewer times than labels leaves no
            // text from an earlier load.
            m_blackSchedule[ix].text = string.Empty;
        }

		// Handlers are attached only on the first initialization after Start, so reloads do not
		// attach them again.
		if (!m_isOneInit) {
			// ショップカテゴリータブ
			UIUtilities.UIUtility.SetToggleActionInChildren(m_btnGold, OnClickGold);
			UIUtilities.UIUtility.SetToggleActionInChildren(m_btnGem, OnClickGem);
			
			// 各アイテムタブ
			UIUtilities.UIUtility.SetToggleActionInChildren(m_tabEvent, OnClickEvent);
			UIUtilities.UIUtility.SetToggleActionInChildren(m_tabMaterial, OnClickMaterial);
			UIUtilities.UIUtility.SetToggleActionInChildren(m_tabRecipe, OnClickRecipe);
			UIUtilities.UIUtility.SetToggleActionInChildren(m_tabWeapon, OnClickWeapon);

			// ブラックマーケットのタブ
			UIUtilities.UIUtility.SetToggleActionInChildren(m_blackMarket.gameObject, OnClickBlackMarket);

			// 消耗アイテムのタブ
			UIUtilities.UIUtility.SetToggleActionInChildren(m_tabConsumptionItem, OnClickConsumptionItem);
			
			// ブラックマーケット更新
			m_blackUpdate.SetAction(OnClickUpdate);
		}

		// ゴールド、ジェムとメニューを分ける
		if (!m_isOneInit) {
			// Later reloads keep the price type the player last chose.
			m_currentPriceType = m_defaultPriceType;
		}
		if (m_currentPriceType == SHOP_PRICE_TYPE.GOLD) {
			m_btnGoldToggle.value = true;
		}
		else if (m_currentPriceType == SHOP_PRICE_TYPE.GEM) {
			m_btnGemToggle.value = true;
		}
		else {
			// Any price type other than GOLD or GEM falls back to the gold toggle.
			m_btnGoldToggle.value = true;
		}

		// ショップのエラー時のタブセット
		if (!m_isOneInit) {
			// The starting category tab is chosen only on the first initialization; reloads leave
			// the current tab in place.
			_ShowTabs( m_defaultPriceType );
		}

		// ブラックマーケットのエラー時のタブセット
		if (!m_isOneInit || m_isReloadBlackMarket) {
			// Set after _ShowTabs, on first open and again after a market update.
			m_blackMarketToggle.value = true;
		}
		// The flag is consumed here, so ReloadBlackMarket does not request again until the next
		// update sets it.
		m_isReloadBlackMarket = false;
		// 開始時の表示設定
		SetTitle("IDC_TEXT_0000262", MenuDefine.HINT_TYPE.HINT_TYPE_SHOP);
		
		// Set last so the category handlers, which return while m_isInit is false, and the select
		// sound in OnClickBlackMarket only respond once data and tabs are ready.
		m_isInit = true;
		m_isOneInit = true;

		base.OnInitialize();
	}
	
	/// <summary>
	/// カテゴリータブGOLD版をクリック.
	/// </summary>
	public void OnClickGold(bool isChecked) {
		// Only the newly checked toggle acts; the uncheck event is ignored. Switching price type
		// rebuilds the tabs and opens the first non-empty category.
		if (!isChecked) { return; }
		_ShowTabs(SHOP_PRICE_TYPE.GOLD);
	}
	
	/// <summary>
	/// カテゴリータブGEM版をクリック.
	/// </summary>
	public void OnClickGem(bool isChecked) {
		if (!isChecked) { return; }
		_ShowTabs(SHOP_PRICE_TYPE.GEM);
	}	

	/// <summary>
	/// 商品タブEVENT版をクリック
	/// </summary>
	public void OnClickEvent(bool isChecked) {
		// Ignored until _Initialize has finished.
		if (!isChecked || !m_isInit) { return; }
		var sound = GameManager.GetInstance().GetSoundManager();
		sound.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0, false );
		_ShowTabItems(SHOP_CATEGORY.EVENT);
	}

	/// <summary>
	/// 商品タブMATERIAL版をクリック
	/// </summary>
	public void OnClickMaterial(bool isChecked) {
		if (!isChecked || !m_isInit) { return; }
		var sound = GameManager.GetInstance().GetSoundManager();
		sound.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0, false );
		// Switches back to shop mode in case the black-market group was showing.
		m_shopModeGroup.SetActive(true);
		m_blackMarketModeGroup.SetActive(false);
		_ShowTabItems (SHOP_CATEGORY.MATERIAL);		
	}

	/// <summary>
	/// 商品タブCONSUMPTIONITEM版をクリック
	/// </summary>
	public void OnClickConsumptionItem(bool isChecked) {
		if (!isChecked || !m_isInit) { return; }
		var sound = GameManager.GetInstance().GetSoundManager();
		sound.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0, false );
		m_shopModeGroup.SetActive(true);
		m_blackMarketModeGroup.SetActive(false);
		_ShowTabItems (SHOP_CATEGORY.CONSUMPTION_ITEM);		
	}

	/// <summary>
	/// 商品タブRECIPE版をクリック
	/// </summary>
	public void OnClickRecipe(bool isChecked) {
		if (!isChecked || !m_isInit) { return; }
		var sound = GameManager.GetInstance().GetSoundManager();
		sound.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0, false );
		m_shopModeGroup.SetActive(true);
		m_blackMarketModeGroup.SetActive(false);
		_ShowTabItems (SHOP_CATEGORY.RECIPE);		
	}

	/// <summary>
	/// 商品タブWEAPON版をクリック.
	/// </summary>
	public void OnClickWeapon(bool isChecked) {
		if (!isChecked || !m_isInit) { return; }
		var sound = GameManager.GetInstance().GetSoundManager();
		sound.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0, false );
		m_shopModeGroup.SetActive(true);
		m_blackMarketModeGroup.SetActive(false);
		_ShowTabItems(SHOP_CATEGORY.WEAPON);
	}
	
	/// <summary>
	/// 商品タブARMOR版をクリック.
	/// </summary>
	public void OnClickArmor(bool isChecked) {
		if (!isChecked || !m_isInit) { return; }
		var sound = GameManager.GetInstance().GetSoundManager();
		sound.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0, false );
		// ARMOR items are drawn together with WEAPON items by _ShowTabItems.
		m_shopModeGroup.SetActive(true);
		m_blackMarketModeGroup.SetActive(false);
		_ShowTabItems(SHOP_CATEGORY.ARMOR);
	}

	/// <summary>
	/// 商品タブを表示する.
	/// </summary>
	private  void _ShowTabItems(SHOP_CATEGORY category = SHOP_CATEGORY.NONE) {
		// Recorded so ReloadRecipe can tell whether the recipe tab is the one showing.
		m_shopCategory = category;
		
		if (category == SHOP_CATEGORY.WEAPON || category == SHOP_CATEGORY.ARMOR) {
			// Weapons and armour share one tab, so both categories pass; every filter also
			// requires shop items priced in m_currentPriceType.
			_ShowTabItems(x => x.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_SHOP && (x.category == (int)SHOP_CATEGORY.ARMOR || x.category == (int)SHOP_CATEGORY.WEAPON) && x.price_type == (int)m_currentPriceType);
		}
		else {
			_ShowTabItems(x => x.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_SHOP && x.category == (int)category && x.price_type == (int)m_currentPriceType);
		}
	}
	
	/// <summary>
	/// お得情報表示処理
	/// </summary>
	private void OnClickBlackMarket(bool isChecked) {
		// Checked shows every black-market entry, whatever its price type; unchecked switches back
		// to shop mode and shows every shop item of any category and price type.
		if (isChecked) {
			if (m_isInit) {
				var sound = GameManager.GetInstance().GetSoundManager ();
				sound.GenerateSE (SeDefine.Constants.SE_ID_SELECT, 0, false);
			}
			m_shopModeGroup.SetActive(false);
			m_blackMarketModeGroup.SetActive(true);
			_ShowTabItems (x => x.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_BLACKMARKET);
		} else {
			m_shopModeGroup.SetActive(true);
			m_blackMarketModeGroup.SetActive(false);
			_ShowTabItems (x => x.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_SHOP);
		}
	}

	/// <summary>
	/// ブラックマーケットの更新処理
	/// </summary>
	private void OnClickUpdate() {
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		var ex = new object[]{ m_needBlackMarketUpdateMagicStoneCount };
		// With enough stones, confirming calls _RequestUpdateMarket; otherwise the alert leads to
		// the gem purchase flow. The required count goes to both alerts in ex.
		if (userData.totalMagicStone >= m_needBlackMarketUpdateMagicStoneCount) {
			guiManager.GenerateAlertWindow("IDC_TEXT_0001944", "IDC_TEXT_0000004", _RequestUpdateMarket, ex);
		} else {
			guiManager.GenerateAlertWindow("IDC_TEXT_0001763", "IDC_TEXT_0000004", _PurchaseGem, ex);
		}
	}

	/// <summary>
	/// 魔法石の購入リンクを動作させる.
	/// </summary>
	private void _PurchaseGem() {
		var mainMenu = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		// Acts only when the current scene is the main menu; elsewhere nothing happens.
		if (mainMenu != null) {
			mainMenu.OnClickGemPurchaseBtn();
		}
	}

	/// <summary>
	/// ブラックマーケットの更新処理
	/// </summary>
	private void _RequestUpdateMarket() {
		// SEの再生
		var sound = GameManager.GetInstance().GetSoundManager ();
		sound.GenerateSE (SeDefine.Constants.SE_ID_DECIDE, 0, false);

		GameNetwork network = GameManager.GetInstance ().GetNetwork();
		GameSystemData system = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm form = new WWWForm();
		form.AddField("session_id", system.GetSessionId());
		form.AddField("master_version", system.GetMasterVersion());
		// The response goes to _LoadByJSONUpdateMarket; the flag set next makes its
		// ReloadBlackMarket call request the list again, and makes _Initialize reselect the
		// black-market tab.
		network.RequestConnection("api/shop/update_market", form, _LoadByJSONUpdateMarket);

		// ブラックマーケット再ロードフラグ
		m_isReloadBlackMarket = true;
	}

	/// <summary>
	/// サーバの更新処理の結果
	/// </summary>
	private void _LoadByJSONUpdateMarket(string jsonString) {
		ParameterManager parameter = GameManager.GetInstance ().GetParamManager();
		GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		Dictionary<string, object> resDict = (Dictionary<string, object>) MiniJSON.Json.Deserialize( jsonString );
		// The stone balance is replaced only when the response carries user_magic_stone; the main
		// menu header is then refreshed if that scene is active.
		if (resDict.ContainsKey ("user_magic_stone")) {
			IDictionary magicJSON = DictionaryExtensions.Get<string, object> (resDict,"user_magic_stone") as IDictionary;
			userData.magicStone = parameter.LoadParamByJSON<UserMagicStoneParam>( magicJSON );
			var mainMenu = GameManager.GetInstance ().GetSceneManager().GetScene () as MainMenuScene;
			if (mainMenu != null) {
				mainMenu.UpdateUserParam(userData.user, null, null);
			}
		}

		// Requests the list again only if m_isReloadBlackMarket is still set.
		ReloadBlackMarket();
	}

	/// <summary>
	/// 商品タブを表示する.
	/// </summary>
	private void _ShowTabItems(System.Predicate<ShopParamBase> match) {

		// Rows are rebuilt from nothing on every call: the table is cleared, then one prefab
		// instance is added per matching entry, in m_shopList order.
		m_tblShopList.Clear();

		var paramList = m_shopList.FindAll(match);
		
		// Tabを追加.
		foreach (var param in paramList) {
			GameObject child = NGUITools.AddChild(m_tblShopList.gameObject, m_shopListItemPref );
			var item  = GameObjectUtility.SafeGetComponent<ShopListItemCompornent>( child );
			item.Initialize(param);
			// Clicks on a row go to OnClickShopItem, which picks the confirm window by category.
			item.onClick = OnClickShopItem;
		}
		
		// Repositionを消したので、以下を代わりに追加
		m_tblShopList.Reposition();
		// After repositioning, the scroll view is reset to its start and the horizontal
		// scrollbar's onChange handlers are run so they reflect the new content.
		var scl = m_tblShopList.GetComponentInParent<UIScrollView> ();
		scl.ResetPosition ();
		if (scl.horizontalScrollBar != null && EventDelegate.IsValid(scl.horizontalScrollBar.onChange)) {
			EventDelegate.Execute (scl.horizontalScrollBar.onChange);
		}
	}
	
	/// <summary>
	/// カテゴリータブを表示する.
	/// </summary>
	private void _ShowTabs(SHOP_PRICE_TYPE priceType) {
		// Set first because _ShowTabItems filters by m_currentPriceType.
		m_currentPriceType = priceType;
		GameObjectUtility.SetActive(m_gridRecipeTypeTabs.gameObject, true);
		
		var isFirst = true;
		
		// Tabs are visited in the fixed Tabs order; each tab is shown only when it has at least
		// one shop item in this price type, and the WEAPON tab also counts ARMOR items.
		foreach( var tab in Tabs) {
			List<ShopParamBase> list = null;
			
			if (tab == SHOP_CATEGORY.WEAPON || tab == SHOP_CATEGORY.ARMOR) {
				list = m_shopList.FindAll(x => (x.category == (int)SHOP_CATEGORY.ARMOR || x.category == (int)SHOP_CATEGORY.WEAPON) && x.price_type == (int)priceType && x.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_SHOP);
			}
			else {
				list = m_shopList.FindAll(x => x.category == (int)tab && x.price_type == (int)priceType && x.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_SHOP);
			}
			
			var exists = list.Count > 0;
			GameObject targetTab = null;
			switch (tab) {
			case SHOP_CATEGORY.WEAPON:
				targetTab = m_tabWeapon;
				break;
				
			case SHOP_CATEGORY.CONSUMPTION_ITEM:
				targetTab = m_tabConsumptionItem;
				break;

			case SHOP_CATEGORY.MATERIAL:
				targetTab = m_tabMaterial;
				break;

			case SHOP_CATEGORY.EVENT:
				targetTab = m_tabEvent;
				break;

			case SHOP_CATEGORY.RECIPE:
				targetTab = m_tabRecipe;
				break;
			}
			
			if (targetTab == null) {
				DebugLog.LogError("GameObjectが見つからない:" + tab);
			}
			
			// Empty categories are hidden rather than shown empty.
			NGUITools.SetActive(targetTab, exists);
			
			var tabBtt = targetTab.GetComponent<MhtbToggle>();
			tabBtt.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));
			tabBtt.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));
			tabBtt.UpdateAnimation();
			
			// 選択タブを良い塩梅に選ぶ
			if (exists && isFirst) {
				// The first non-empty tab in Tabs order is opened and checked. Example: with GEM
				// selected, no weapons and two consumables, CONSUMPTION_ITEM opens even if recipes
				// also exist.
				isFirst = false;
				_ShowTabItems(tab);
				tabBtt.value = true;
			}
			
		}

		// Repositioned once all tab visibility changes are made.
		m_gridRecipeTypeTabs.Reposition();
		
		// shop内に存在しないタブ分類の場合はブラックマーケットのタブを開く
		if (isFirst) {
			// When no category has items for this price type, the black-market view opens instead.
			m_blackMarketToggle.value = true;
			m_shopModeGroup.SetActive(false);
			m_blackMarketModeGroup.SetActive(true);
			_ShowTabItems (x => x.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_BLACKMARKET);
		}
	}

	/// <summary>
	/// ショップ商品選択時の処理.
	/// </summary> 
	void OnClickShopItem( ShopListItemCompornent item ) {
		// Weapons and armour open the equipment confirm window, the four item categories open the
		// item confirm window, and any other category does nothing.
		SHOP_CATEGORY category = (SHOP_CATEGORY)item.shopData.shopData.category;
		switch (category) {
		case SHOP_CATEGORY.WEAPON:
		case SHOP_CATEGORY.ARMOR:
			ShopEquipConfirmWindow.Show( this, item.shopData );
			break;
		case SHOP_CATEGORY.MATERIAL:
		case SHOP_CATEGORY.CONSUMPTION_ITEM:
		case SHOP_CATEGORY.RECIPE:
		case SHOP_CATEGORY.EVENT:
			ShopItemConfirmWindow.Show( this, item.shopData );
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// ブラックマーケット再ロードフラグを設定する
	/// </summary>
	public void SetIsReloadBlackMarket(bool isReload) {
		// Lets other code mark that the next ReloadBlackMarket call should request the list.
		m_isReloadBlackMarket = isReload;
	}
}
