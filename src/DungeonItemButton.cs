/*
 * An item-slot button for the dungeon battle UI. CreateInstance instantiates the prefab, stores
 * the item and, when there is an item, resolves its action parameters. _Initialize then greys out
 * and hides the icon for an empty slot, sets the icon texture and a background chosen by item
 * category, and always creates a hidden effect. Select and Deselect only toggle that effect.
 * SetEnabled tints the sprites and switches the first child collider on or off.
 */
using System;
using UIUtilities;
using UnityEngine;

/// <summary>
/// 各行動ボタン
/// </summary>
public class DungeonItemButton : BaseMonoBehaviour
{
	// プレハブのパス
	private const string PREFAB_PATH = "UI/Dungeon/ItemIconBtn";

	[SerializeField]
	private UISprite m_sprtIcon;
	
	[SerializeField]
	private UISprite m_sprtBackground;

	// SfxのControl
	private SfxCtrl m_sfxCtrl;

	// ボタンの種別
	private BattleUIDefine.BEHAVIOUR_TYPE m_behaviourType = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_1;

	#region Property

	public BattleUIDefine.BEHAVIOUR_TYPE GetBehaviourType(){ return m_behaviourType; }
	public ItemParam item { get; set; }
	public ItemActionParam itemAction { get; set; }

	#endregion


	#region Method
	/// <summary>
	/// This overload leaves item and itemAction null, so the slot is set up as empty.
	/// </summary>
	public static DungeonItemButton CreateInstance( BattleUIDefine.BEHAVIOUR_TYPE behaviourType )
	{
		GameObject obj = ResourceUtility.InstantiatePrefab( PREFAB_PATH, true );
		DungeonItemButton ctrl = GameObjectUtility.SafeGetComponent<DungeonItemButton>( obj );
		ctrl.m_behaviourType = behaviourType;
		ctrl._Initialize();
		return ctrl;
	}
	
	public static DungeonItemButton CreateInstance( BattleUIDefine.BEHAVIOUR_TYPE behaviourType, ItemParam itemParam )
	{
		GameObject obj = ResourceUtility.InstantiatePrefab( PREFAB_PATH, true );
		DungeonItemButton ctrl = GameObjectUtility.SafeGetComponent<DungeonItemButton>( obj );
		ctrl.m_behaviourType = behaviourType;
		ctrl.item = itemParam;
		// The action is looked up only for a non-null item; a null result also makes _Initialize
		// treat the slot as empty.
		if( itemParam != null )
		{
			var paramMgr = GameManager.GetInstance().GetParamManager();
			ctrl.itemAction = paramMgr.GetItemActionParam( itemParam.item_action_id );
		}
		ctrl._Initialize();
		return ctrl;
	}

	public override void Awake()
	{
		base.Awake();		// カスタムMonoBehaviour機能を呼び出す場合にはこの記述が必要です
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if( m_sfxCtrl != null) m_sfxCtrl.RequestDestroy();
	}

	private void _Initialize()
	{
		// A slot missing either its item or its action is hidden and disabled. Setup still
		// continues, giving it "item_empty" and an effect.
		if( item == null || itemAction == null )
		{
			m_sprtIcon.SetActive(false);
			SetEnabled(false);
		}

		ButtonInfo info = GetButtonInfo();

		// An empty slot passes icon id 0 here.
		MahotobiUtility.SetupItemTexture(this.m_sprtIcon, info.iconId);
		
		this.m_sprtBackground.spriteName = info.backgroundSpriteName;

        SfxManager sm = GameManager.GetInstance().GetSfxManager();
        SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();
        param.generateMode = SfxDefines.GENERATE_MODE.PREFAB;
        // Unlike the behaviour button, this effect is created for every slot, including empty
        // ones.
        param.sfxId = 39400;
        param.layerName = "UI";
        this.m_sfxCtrl = sm.GenerateSfx(param, null, null);
        m_sfxCtrl.SetParent(this.transform);
        m_sfxCtrl.SetVisible(false);	// Visibleを設定しなくても何かしらでTRUEになるので、falseにしておく
	}

	public void SetEnabled( bool enabled )
	{
		Color color = enabled ? Color.white : Color.gray;
		this.m_sprtBackground.gameObject.SetColorInChildren( color );
		this.m_sprtIcon.gameObject.SetColorInChildren( color );
		
		// Taps are gated by enabling the first child collider, not through ButtonHandler.
		Collider c = GetComponentInChildren<Collider>();
		c.enabled = enabled;
	}

	public void SetClickAction( Action action )
	{
		ButtonHandler handler = GetComponentInChildren<ButtonHandler>();
		handler.SetClickAction( action );
		// Assigning the click action also starts the handler's flash.
		handler.OnFlashStart();
	}


	public void SetLongTapAction(Action action)
	{
		ButtonHandler handler = GetComponentInChildren<ButtonHandler>();
		handler.SetLongTapAction( action );
	}
	
	public void SetReleaseLongTapAction(Action action)
	{
		ButtonHandler handler = GetComponentInChildren<ButtonHandler>();
		handler.SetReleaseLongTapAction( action );
	}

	public void Select()
	{
		// No selected state is kept, so the effect simply follows the most recent Select or
		// Deselect call.
		if( m_sfxCtrl != null ) this.m_sfxCtrl.SetVisible( true );
	}

	public void Deselect()
	{
		if( m_sfxCtrl != null ) this.m_sfxCtrl.SetVisible( false );
	}

	private ButtonInfo GetButtonInfo()
	{
		ButtonInfo ret     = new ButtonInfo();
		ret.iconId         = 0;
		ret.backgroundSpriteName = "item_empty";

		// An empty slot returns icon 0 and "item_empty".
		if(item == null) return ret;
		if(itemAction == null) return ret;

		ret.iconId = item.icon_id;
		// The item category chooses the background colour; unlisted categories keep "item_empty"
		// but still use the item's icon.
		switch( (BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)item.item_type )
		{
		case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_ATTACK:
			ret.backgroundSpriteName = "item_pur";
			break;
			
		case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_RECOVER:
			ret.backgroundSpriteName = "item_gre";
			break;
			
		case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_OTHER:
			ret.backgroundSpriteName = "item_bro";
			break;

		case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_SUB:
			ret.backgroundSpriteName = "item_blu";
			break;
			
		default:
			break;
		}
		return ret;
	}

	#endregion

	/// <summary>
	/// ボタンの情報アクセス用で使う構造体
	/// </summary>
	private struct ButtonInfo
	{
		public int    iconId;
		public string backgroundSpriteName;
	}
}
