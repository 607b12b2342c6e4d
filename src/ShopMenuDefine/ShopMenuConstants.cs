namespace ShopMenuDefine
{
	/// Constants定数定義
	public class Constants
	{
		/// <summary>ショップ用API パス</summary>
		public const string API_PATH_TOP = "api/shop/list_info";
		/// <summary>クリスタル以外のアイテム購入用API パス</summary>
		public const string API_PATH_SHOP_PURCHASE = "api/shop/buy_item";
		/// <summary>ブラックマーケットアイテム購入用API パス</summary>
		public const string API_PATH_BUY_BLACK_MARKET = "api/shop/buy_black_market";
		/// <summary>ブラックマーケットのアイテムを更新する用API パス</summary>
		public const string API_PATH_UPDATE_MARKET = "api/shop/update_market";
		/// <summary>クリスタルが必要な個数</summary>
		public const string API_KEY_NEED_UPDATE_COUNT = "need_black_market_update_magic_stone_count";
		
		
		/// <summary>金額表示用のフォーマット</summary>
		public const string FORMAT_PRICE = "×{0}";
		/// <summary>装備類商品の購入個数</summary>
		public const int PURCHASE_COUNT_EQUIP = 1;

		// メッセージ用定数
		/// <summary>ブラックマーケット説明用テキストのメッセージキー</summary>
		public const string MSG_KEY_EXPLAIN_BLACK_MARKET = "IDC_TEXT_0001938";
		/// <summary>次回更新時間のメッセージキー</summary>
		public const string MSG_KEY_NEXT_UPDATE = "IDC_TEXT_0000033";
		/// <summary>買えないメッセージ</summary>
		public const string MSG_KEY_BUTTON_NO_PURCHASE = "IDC_TEXT_0001940";
		/// <summary>購入済みメッセージキー</summary>
		public const string MSG_KEY_BUTTON_PURCHASED = "IDC_TEXT_0001941";
		/// <summary>更新ボタンメッセージキー</summary>
		public const string MSG_KEY_UPDATE = "IDC_TEXT_0001944";
		/// <summary>更新ボタン非活性用メッセージキー</summary>
		public const string MSG_KEY_CANT_UPDATE = "IDC_TEXT_0001763";
		/// <summary>宝石の購入時の確認ウィンドウに表示するメッセージ</summary>
		public const string MSG_KEY_PURCHASE_GEM = "IDC_TEXT_0000004";

		// コンストラクタ
		private Constants()
		{
		}
	}
	

	// APIパラメータのキー定義
	public class ResponseKey
	{
		/// <summary>ショップID格納用パラメータ定義</summary>
		public const string SHOP_ID = "shop_id";
		/// <summary>購入アイテムの処理結果数格納用パラメータ定義</summary>
		public const string PURCHASE_NUMBER = "purchase_number";
		/// <summary>在庫数の格納用パラメータ定義</summary>
		public const string INVENTORY_NUMBER = "inventory_number";
		/// <summary>購入アイテムのブラックマーケットID格納用パラメータ定義</summary>
		public const string BLACK_MARKET_RATE_ID = "black_market_rate_id";
	}
}
