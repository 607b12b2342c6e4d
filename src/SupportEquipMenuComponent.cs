/*
 * Support-equipment sub-menu. Initialize asks the server for the list, and _OnListInfo caches
 * owned weapons and armour and calls _Reload. _Reload refills the five slot items and rebuilds the
 * owned grid from items the parent menu reports as not equipped by a hero. Tapping a grid item
 * calls _RequestChange, which posts all five slot IDs with one replaced. _OnChange passes the
 * response to the parent menu and reloads. m_slotIds holds the last server state between calls, so
 * a change needs an earlier list or change response to have filled it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using SupportEquipMenuDefine;

/// <summary>
/// 支援装備メニュー
/// 装備中の枠(SupportEquipListItem)と所持装備の一覧を持つ
/// </summary>
public class SupportEquipMenuComponent : SubMenuWindow
{
	// 装備中の支援装備を表示するパネル
	[SerializeField]
	private UIPanel m_equippedPanel;

	// 所持装備を並べるグリッドとそのパネル
	[SerializeField]
	private UIGrid m_hasEquipGrid;
	[SerializeField]
	private UIPanel m_hasEquipPanel;

	// 呼び出し元のキャラメニュー
	private CharaMenuComponent m_parent;

	// 支援装備の枠のキー(武器、頭、体、アクセサリー、アタッチメント: 防具はarmor_typeの順)
	private static readonly string[] SLOT_KEYS = { Constants.API_KEY_SUPPORT_WEAPON, Constants.API_KEY_SUPPORT_HEAD_ARMOR,
		Constants.API_KEY_SUPPORT_BODY_ARMOR, Constants.API_KEY_SUPPORT_ACCESSORY, Constants.API_KEY_SUPPORT_ATTACHMENT };

	// 各枠(1枠目)に入っているユーザー装備ID、0なら空
	private int[] m_slotIds = new int[SLOT_KEYS.Length];
	// 各枠の項目
	private List<SupportEquipListItem> m_slotItems = new List<SupportEquipListItem>();
	// 所持している武器と防具
	private List<UserWeaponParam> m_weaponList;
	private List<UserArmorParam> m_armorList;

	/// <summary>
	/// Initialize must still be called with the parent menu, because _OnChange and _Reload use
	/// m_parent.
	/// </summary>
	public static SupportEquipMenuComponent Show()
	{
		GameObject window = SubMenuBase.ShowWindow(SupportEquipMenuDefine.Constants.PATH_PREFAB_SCENE);
		return window.SafeGetComponent<SupportEquipMenuComponent>();
	}

	public void Initialize(CharaMenuComponent parent)
	{
		m_parent = parent;
		OnInitialize();

		// 支援装備の情報を取得します
		_Request( Constants.API_URL_LIST_INFO, new WWWForm(), _OnListInfo );
	}

	private void _Request( string url, WWWForm form, Action<string> callback )
	{
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		// Every request carries the session ID and master version. Change forms get these two
		// fields added here after the slot fields.
		form.AddField( "session_id", systemData.GetSessionId() );
		form.AddField( "master_version", systemData.GetMasterVersion() );
		GameManager.GetInstance().GetNetwork().RequestConnection( url, form, callback );
	}

	/// <summary>
	/// 枠と所持装備を受け取って表示します
	/// </summary>
	private void _OnListInfo( string json )
	{
		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		// The response must hold user_weapon_list, user_armor_list and one entry per slot key. The
		// dictionary indexer throws if any of them is missing.
		Dictionary<string, object> hash = (Dictionary<string, object>) Json.Deserialize( json );
		m_weaponList = pm.LoadParamListByJSON<UserWeaponParam>( hash["user_weapon_list"] as IList );
		m_armorList = pm.LoadParamListByJSON<UserArmorParam>( hash["user_armor_list"] as IList );
		// The lists are set before _Reload because _CreateWrapper looks up slot contents in them.
		_Reload( hash );
	}

	/// <summary>
	/// 変更の結果はキャラメニューにも渡します
	/// </summary>
	private void _OnChange( string json )
	{
		// The parent is updated first, since _Reload filters the grid with the parent's
		// IsHeroEquipWeapon and IsHeroEquipArmor.
		m_parent.ReloadEquipByJson( json );
		_Reload( (Dictionary<string, object>) Json.Deserialize( json ) );
	}

	/// <summary>
	/// 枠の中身を入れ直し、ヒーローにも枠にも付いていない所持装備を並べます
	/// </summary>
	private void _Reload( Dictionary<string, object> hash )
	{
		for( int slot = 0; slot < SLOT_KEYS.Length; slot++ )
		{
			// Each slot key maps to a nested object, and only its "<key>_id_1" entry is read.
			// Convert.ToInt32 turns a null entry into 0, which means an empty slot.
			m_slotIds[slot] = Convert.ToInt32( ( hash[SLOT_KEYS[slot]] as Dictionary<string, object> ).Get( SLOT_KEYS[slot] + "_id_1" ) );
			MenuItemWrapper wrap = _CreateWrapper( slot, m_slotIds[slot] );
			// Slot items are created on the first reload and reused after that, so list index
			// equals slot index.
			if( m_slotItems.Count > slot )
			{
				m_slotItems[slot].SetWrapper( wrap );
				continue;
			}
			SupportEquipListItem item = SupportEquipListItem.CreateInstance( this, wrap );
			item.transform.SetParent( m_equippedPanel.transform );
			m_slotItems.Add( item );
		}

		// The grid is cleared and rebuilt on every reload, so stale items never remain after a
		// change.
		m_hasEquipGrid.GetChildList().ForEach( x => NGUITools.Destroy( x.gameObject ) );
		foreach( UserWeaponParam weapon in m_weaponList )
		{
			if( !m_parent.IsHeroEquipWeapon( weapon.id ) )
			{
				// Weapons always target slot 0. Armour uses armor_type as its slot index, matching
				// the armour order of SLOT_KEYS after the weapon.
				_AddHasEquip( 0, weapon.id );
			}
		}
		foreach( UserArmorParam armor in m_armorList )
		{
			if( !m_parent.IsHeroEquipArmor( armor.id ) )
			{
				_AddHasEquip( armor.armor_type, armor.id );
			}
		}
		// Layout runs once, after every item has been parented to the grid.
		m_hasEquipGrid.Reposition();
	}

	/// <summary>
	/// 選ぶとその種類の枠に入れます
	/// </summary>
	private void _AddHasEquip( int slot, int id )
	{
		MenuItemWrapper wrap = _CreateWrapper( slot, id );
		// The lambda captures this call's slot and id, so each grid item requests its own change.
		wrap.SetCallback( () => _RequestChange( slot, id ) );
		wrap.SetActivePlusValues( false );
		wrap.SetParent( m_hasEquipGrid.transform );
		wrap.gameObject.ResetTransform();
		wrap.SetPanel( m_hasEquipPanel );
	}

	/// <summary>
	/// 装備のアイコンを持つラッパーを作成します(idが0なら空の枠)
	/// </summary>
	private MenuItemWrapper _CreateWrapper( int slot, int id )
	{
		// An empty slot passes -1 instead of 0 to GenerateWrapper.
		MenuItemWrapper wrap = MenuItemWrapper.GenerateWrapper( ( id == 0 ) ? -1 : id, null );
		// アイコンはここで作るので生成済みにしておきます
		wrap.isGen = true;
		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		if( id == 0 )
		{
			wrap.itemObj = MenuItemComponent.GenerateEmpty();
		}
		else if( slot == 0 )
		{
			// 武器は攻撃力、防具は防御力の上昇値(SUPPORT_EQUIP_VALUE倍)を表示します
			WeaponParam weapon = pm.GetWeaponParam( m_weaponList.Find( x => x.id == id ).weapon_id );
			wrap.itemObj = MenuItemComponent.GenerateByWeaponId( weapon.id );
			wrap.SetPlusValues( new string[] { _PlusValue( Constants.PHYSICAL_POWER, weapon.physical_power ), _PlusValue( Constants.MAGICAL_POWER, weapon.magical_power ) } );
		}
		else
		{
			ArmorParam armor = pm.GetArmorParam( m_armorList.Find( x => x.id == id ).armor_id );
			wrap.itemObj = MenuItemComponent.GenerateByArmorId( armor.id );
			wrap.SetPlusValues( new string[] { _PlusValue( Constants.PHYSICAL_DEFENCE, armor.physical_defence ), _PlusValue( Constants.MAGICAL_DEFENCE, armor.magical_defence ) } );
		}
		wrap.itemObj.SetParent( wrap.gameObject );
		return wrap;
	}

	private string _PlusValue( string name, int value )
	{
		// The value is scaled and truncated toward zero. With a multiplier of 0.5, 45 gives 22.5,
		// shown as "<name>+22".
		return name + "+" + (int)( value * Constants.SUPPORT_EQUIP_VALUE );
	}

	/// <summary>
	/// 装備を枠に入れます: 各キーに枠の装備ID(0なら空)を送ります
	/// </summary>
	private void _RequestChange( int slot, int id )
	{
		WWWForm form = new WWWForm();
		for( int index = 0; index < SLOT_KEYS.Length; index++ )
		{
			// Every slot is sent, not only the changed one. Putting id 57 into slot 2 with current
			// ids {10,0,33,0,5} sends {10,0,57,0,5}, replacing what slot 2 held.
			form.AddField( SLOT_KEYS[index], ( index == slot ) ? id : m_slotIds[index] );
		}
		_Request( Constants.API_URL_CHANGE, form, _OnChange );
	}

	public UIPanel GetEquippedPanel()
	{
		return m_equippedPanel;
	}

	public UIGrid GetHasEquipGrid()
	{
		return m_hasEquipGrid;
	}

	public UIPanel GetHasEquipPanel()
	{
		return m_hasEquipPanel;
	}
}
