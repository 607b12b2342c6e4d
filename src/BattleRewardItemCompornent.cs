/*
 * Builds one row of the battle rating reward list from a BattleRatingRewardParam: a title carrying
 * the reward's start_range, an icon, a name and a count. CreateInstance returns null for a null
 * param or when the prefab fails to instantiate; otherwise it assigns data and then runs
 * _Initialize. _Initialize chooses the icon factory and the name source by treasure_item_type.
 */
using UnityEngine;

public class BattleRewardItemCompornent : BaseMonoBehaviour
{
	//--------------------------------------------------------------------------
	//	内部メンバ変数
	//--------------------------------------------------------------------------
	[SerializeField]
	private UILabel			m_lblAttachItemCount;			// 所持数

	[SerializeField]
	private UILabel			m_lblAttachItemName;			// アイテム名

	[SerializeField]
	private UILabel			m_lblTitle;						// 成果表示

	[SerializeField]
	private GameObject		m_icon;							// アイコン

	//--------------------------------------------------------------------------
	//	プロパティ
	//--------------------------------------------------------------------------
	public BattleRatingRewardParam data { get; set; }


	//=========================================================================
	/**
	 * インスタンスの生成
	 */
	//=========================================================================
	public static BattleRewardItemCompornent CreateInstance( BattleRatingRewardParam param)
	{
		// Callers such as the reward window skip rows for which this returns null.
		if( param == null )
		{
			return null;
		}

		// ゲームオブジェクトを生成
		GameObject obj = ResourceUtility.InstantiatePrefab("Scene/BattleRecord/BattleRewardListItem");
		if( obj == null )
		{
			return null;
		}

		// 報酬アイテムのコンポーネントを取得
		BattleRewardItemCompornent compornent = obj.SafeGetComponent<BattleRewardItemCompornent>();

		// データの受け渡し
		compornent.data = param;

		// 初期化処理
		compornent._Initialize();

		return compornent;
	}
	
	/**
	 * 初期化
	 */
	public void _Initialize()
	{
		// 表示の初期化
		m_lblTitle.text = null;
		// Labels are cleared first so that cases which set no name leave them empty rather than
		// showing prefab text.
		m_lblAttachItemName.text = null;
		m_lblAttachItemCount.text = null;

		ParameterManager param_mgr = GameManager.GetInstance().GetParamManager();
		
		// 個数をセット
		m_lblAttachItemCount.text = string.Format("×{0}", 1);
	
		// 内容をセット
		m_lblTitle.text = ( data != null) ? param_mgr.GetMessage("IDC_TEXT_0001574").Replace("{0}", data.start_range.ToString()) : string.Empty;

		// Each case creates an icon and parents it under m_icon; a type with no case leaves the
		// icon empty and the name blank.
		MenuItemComponent	compItem = null;
		
		switch ((APPENDED_ITEM_TYPE)data.treasure_item_type)
		{
		case APPENDED_ITEM_TYPE.WEAPON:
			// 武器アイテムのメニューアイテムを作成して貼る
			compItem = MenuItemComponent.GenerateByWeaponId(data.weapon_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			compItem.SetParent(m_icon);
			
			// 武器のパラメータを取得
			WeaponParam weapon_param = param_mgr.GetWeaponParam(data.weapon_id);

			// 名前の設定
			m_lblAttachItemName.text = weapon_param.name;
			break;
		case APPENDED_ITEM_TYPE.ARMOR:
			// 防具のプレハブを作成して貼る
			compItem = MenuItemComponent.GenerateByArmorId(data.armor_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			compItem.SetParent(m_icon);
			
			// 防具のパラメータを取得
			ArmorParam armor_param = param_mgr.GetArmorParam(data.armor_id);
			
			// 名前の設定
			m_lblAttachItemName.text = armor_param.name;			
			break;
		case APPENDED_ITEM_TYPE.ITEM:
			// アイテムのプレハブを作成して貼る
			compItem = MenuItemComponent.GenerateByItemId(data.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			compItem.SetParent(m_icon);
			
			// アイテムのパラメータを取得
			ItemParam item_param = param_mgr.GetItemParam(data.item_id);
			
			// 名前の設定
			m_lblAttachItemName.text = item_param.name;
			m_lblAttachItemCount.text = string.Format("×{0}", data.count);
			break;
		case APPENDED_ITEM_TYPE.MONEY:
			// ゲーム内通貨
			compItem = MenuItemComponent.GenerateGameMoney();
			compItem.SetParent(m_icon);
			// For money and magic stones the name itself is a message formatted with the count,
			// which also appears in the count label.
			m_lblAttachItemName.text = (string.Format(param_mgr.GetMessage("IDC_TEXT_0000078"), data.count));
			m_lblAttachItemCount.text = string.Format("×{0}", data.count);
			break;
		case APPENDED_ITEM_TYPE.MAGIC_STONE:
			// 魔石
			compItem = MenuItemComponent.GenerateMagicStone();
			compItem.SetParent(m_icon);
			m_lblAttachItemName.text = (string.Format(param_mgr.GetMessage("IDC_TEXT_0000439"), data.count));
			m_lblAttachItemCount.text = string.Format("×{0}", data.count);
			break;
		case APPENDED_ITEM_TYPE.RECIPE:
			// レシピ
			RecipeParam param = param_mgr.GetRecipeParam(data.item_id);
			// When no recipe matches item_id, the row keeps no icon, an empty name and the "×1"
			// count.
			if( param == null )
			{
				break;
			}
			
			compItem = MenuItemComponent.GenerateByRecipeParam(param);
			compItem.SetParent(m_icon);				
			m_lblAttachItemName.text = RecipeUtility.GetRecipeName(param);
			m_lblAttachItemCount.text = string.Format("×{0}", data.count);
			break;
		}
	}

	//-------------------------------------------------------------------------
	/**
	 * 表示初期化
	 */
	private void _InitDisplay()
	{
	}
}
