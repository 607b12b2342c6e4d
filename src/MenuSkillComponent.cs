/*
 * Builds and refreshes the skill slot icons used in menus. Static factories instantiate the
 * MenuSkill prefab and call Initialize; the Reload methods repaint an existing slot through the
 * same Initialize. Both paths look up skill data by ID and turn it into sprite names. After a slot
 * is built, ToggleAvailable, ToggleUsed, SetCallback and SetOnPress layer state and input on top.
 * Initialize always turns the collider off, so input has to be enabled again after every build or
 * reload.
 */
using System.Collections.Generic;
using UnityEngine;
using MenuDefine;


/// <summary>
/// メニュー用のスキルコンポーネントクラス
/// </summary>
public class MenuSkillComponent : BaseMonoBehaviour
{
	/// <summary>
	/// Disabled by Initialize and enabled by SetCallback or SetOnPress, so a slot only takes
	/// touches after one of those has been called.
	/// </summary>
	[SerializeField]
	private BoxCollider m_collider;			// コライダー
	[SerializeField]
	private UISprite m_avaibable = null;	// 使用可能状態の背景画像
	[SerializeField]
	private UISprite m_background = null;	// 背景画像
	[SerializeField]
	private UISprite m_skillIcon = null;	// スキルアイコン画像
	[SerializeField]
	private UISprite m_skillFrame = null;	// スキル枠アイコン画像

	/// <summary>
	/// Set true by Initialize and overwritten by ToggleAvailable; IsAvailable reads it.
	/// </summary>
	private bool m_available;

	// スキルID
	public int skillId { get; set; }

	/// <summary>
	/// アクションスキルIDから生成
	/// </summary>
	/// <param name="actionSkillId">アクションスキルID</param>
	/// <returns>生成した武器スキルコンポーネント</returns>
	public static MenuSkillComponent GenerateByActionSkillId( int actionSkillId )
	{
		// ID 0 means no skill is equipped, so the slot is built blank and skillId keeps its
		// default.
		if( actionSkillId == 0 ){
			return GenerateEmpty();
		}

		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		ActionSkillParam actionSkillData = pm.GetActionSkillParam( actionSkillId );

		string spriteName = null;
		string frameName = null;
		
		if( actionSkillData != null )
		{
			// The icon ID is zero-padded to seven digits, e.g. 1234 becomes "0001234"; Initialize
			// later adds the "sk" prefix, giving "sk0001234".
			spriteName = actionSkillData.icon_id.ToString("D7");
			// Frame sprite depends on rarity, e.g. rarity 3 gives "frame_skill3".
			frameName = "frame_skill"+actionSkillData.rarity;
		}

		// If the lookup returned null, both names stay null, so the icon name becomes just "sk"
		// and the plain background is shown.
		MenuSkillComponent skill = _Generate( spriteName, frameName );
		skill.skillId = actionSkillId;
		return skill;
	}

	/// <summary>
	/// ユーザー武器データから生成
	/// </summary>
	/// <param name="userWeaponParam">ユーザー武器データ<param>
	/// <returns>生成した武器スキルコンポーネント</returns>
	public static List<MenuSkillComponent> GenerateListByUserWeapon( UserWeaponParam userWeaponParam )
	{
		// A null weapon gives an empty list; otherwise the list always holds exactly four slots in
		// order.
		List<MenuSkillComponent> skills = new List<MenuSkillComponent>();
		if( userWeaponParam == null ){
			return skills;
		}

		MenuSkillComponent	arrange = null;
		// Each slot index below skill_frame_num is filled from its skill ID and tinted by its use
		// flag. Slots at or beyond it are blank and made unavailable. For example, with
		// skill_frame_num 2, slots 1 and 2 come from action_skill_id_1 and action_skill_id_2, and
		// slots 3 and 4 are hidden.
		if( userWeaponParam.skill_frame_num > 0)
		{
			arrange = GenerateByActionSkillId( userWeaponParam.action_skill_id_1 );
			arrange.ToggleUsed(userWeaponParam.action_skill_id_1_use);
		}
		else
		{
			arrange = GenerateEmpty();
			arrange.ToggleAvailable(false);
		}
		skills.Add( arrange );
		
		if( userWeaponParam.skill_frame_num > 1)
		{
			arrange = GenerateByActionSkillId( userWeaponParam.action_skill_id_2 );
			arrange.ToggleUsed(userWeaponParam.action_skill_id_2_use);
		}
		else
		{
			arrange = GenerateEmpty();
			arrange.ToggleAvailable(false);
		}
		skills.Add( arrange );

		if( userWeaponParam.skill_frame_num > 2)
		{
			arrange = GenerateByActionSkillId( userWeaponParam.action_skill_id_3 );
			arrange.ToggleUsed(userWeaponParam.action_skill_id_3_use);
		}
		else
		{
			arrange = GenerateEmpty();
			arrange.ToggleAvailable(false);
		}
		skills.Add( arrange );

		if( userWeaponParam.skill_frame_num > 3)
		{
			arrange = GenerateByActionSkillId( userWeaponParam.action_skill_id_4 );
			arrange.ToggleUsed(userWeaponParam.action_skill_id_4_use);
		}
		else
		{
			arrange = GenerateEmpty();
			arrange.ToggleAvailable(false);
		}
		skills.Add( arrange );

		return skills;
	}

	/// <summary>
	/// パッシブスキルIDから生成
	/// </summary>
	/// <param name="actionSkillId">パッシブスキルID</param>
	/// <returns>生成した武器スキルコンポーネント</returns>
	public static MenuSkillComponent GenerateByPassiveSkillId( int actionSkillId )
	{
		// Unlike the action-skill path, ID 0 is not special-cased, and skillId is not assigned
		// here.
		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		PassiveSkillParam passiveSkillData = pm.GetPassiveSkillParam( actionSkillId );
		
		string spriteName = null;
		string frameName = null;
		
		if( passiveSkillData != null )
		{
			spriteName = passiveSkillData.icon_id.ToString("D7");
			frameName = "frame_skill"+passiveSkillData.rarity;
		}
		
		return _Generate( spriteName, frameName );
	}

	/// <summary>
	/// アクションスキル
	/// 未装着の為空にする
	/// </summary>
	public static MenuSkillComponent GenerateEmpty()
	{
		return _Generate( string.Empty, string.Empty );
	}

	/// <summary>
	/// 生成（内部用)
	/// </summary>
	/// <param name="spriteName"></param>
	/// <param name="frameName"></param>
	/// <returns>生成したスキルクラス</returns>
	public static MenuSkillComponent _Generate( string spriteName, string frameName )
	{
		// The prefab must carry a MenuSkillComponent on its root, because GetComponent is called
		// on the returned object.
		GameObject 				skillObject = ResourceUtility.InstantiatePrefab("Scene/Common/MenuSkill", true);
		MenuSkillComponent		skill = skillObject.GetComponent<MenuSkillComponent>();

		skill.Initialize( spriteName, frameName );
		return skill;
	}

	/// <summary>
	/// アクションスキルから表示更新
	/// </summary>
	/// <param name="actionSkillId">
	public void ReloadByActionSkillId( int actionSkillId )
	{
		// After ReloadToEmpty, execution continues into the lookup below.
		if( actionSkillId == 0 ){
			ReloadToEmpty();
		}

		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		ActionSkillParam actionSkillData = pm.GetActionSkillParam( actionSkillId );
		
		string spriteName = null;
		string frameName = null;
		
		if( actionSkillData != null )
		{
			spriteName = actionSkillData.icon_id.ToString("D7");
			frameName = "frame_skill"+actionSkillData.rarity;
		}
		
		_Reload(spriteName, frameName);
	}

	/// <summary>
	/// パッシブスキルから表示更新
	/// </summary>
	/// <param name="actionSkillId">
	public void ReloadByPassiveSkillId( int actionSkillId )
	{
		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		PassiveSkillParam passiveSkillData = pm.GetPassiveSkillParam( actionSkillId );
		
		string spriteName = null;
		string frameName = null;
		
		if( passiveSkillData != null )
		{
			spriteName = passiveSkillData.icon_id.ToString("D7");
			frameName = "frame_skill"+passiveSkillData.rarity;
		}
		_Reload(spriteName, frameName);
	}

	/// <summary>
	/// アクションスキル
	/// 未装着の為空にする
	/// </summary>
	public void ReloadToEmpty()
	{
		_Reload( string.Empty, string.Empty );
	}

	/// <summary>
	/// リロード（内部用)
	/// </summary>
	/// <param name="spriteName"></param>
	/// <param name="frameName"></param>
	public void _Reload( string spriteName, string frameName )
	{
		// Same as Initialize, so a reload also re-enables alpha, resets m_available and switches
		// the collider off.
		Initialize( spriteName, frameName );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="spriteName"></param>
	/// <param name="frameName"></param>
	public void Initialize( string spriteName, string frameName )
	{
		// A null or empty name still yields "sk"; the background is shown exactly when there is no
		// icon name.
		m_skillIcon.spriteName = "sk"+spriteName;
		m_background.gameObject.SetActive(string.IsNullOrEmpty(spriteName));
		m_skillFrame.spriteName = frameName;

		m_background.alpha = 1.0f;
		m_skillIcon.alpha = 1.0f;
		m_skillFrame.alpha = 1.0f;
		m_available = true;
		m_collider.enabled = false;
	}

	/// <summary>
	/// コール時の処理を設定
	/// </summary>
	/// <param name="callback"></param>
	public void SetCallback( System.Action callback )
	{
		MhtbButton	mhtbButton = GetComponent<MhtbButton>();
		// Clearing onClick also drops the PlaySE delegate that MhtbButton.Awake added, so only the
		// given callback runs on click afterwards. A MhtbButton must be on the same GameObject.
		mhtbButton.ClearAction();
		mhtbButton.SetAction(delegate(){
			callback();
		});
		m_collider.enabled = true;
	}

	/// <summary>
	/// 親を設定
	/// </summary>
	/// <param name="parent"></param>
	public void SetParent( GameObject parent )
	{
		transform.SetParent( parent.transform );
		// Re-parenting is followed by a transform reset so the slot sits at the parent's origin.
		GameObjectUtility.ResetTransform( gameObject );
	}

	// 使用可能状態の切り替え
	public void ToggleAvailable( bool available )
	{
		// Hiding uses alpha 0 rather than deactivation, so the objects stay active. Initialize
		// later restores the alphas but keeps the "_neg" backing sprite name.
		m_available = available;
		
		if( m_available )
		{
			m_avaibable.spriteName = "cmn_bg_skill";
			m_background.alpha = 1.0f;		// スキル背景の表示
			m_skillIcon.alpha = 1.0f;		// スキルアイコンの表示
			m_skillFrame.alpha = 1.0f;		// スキル枠アイコンの表示
		}
		else
		{
			m_avaibable.spriteName = "cmn_bg_skill_neg";
			m_background.alpha = 0.0f;		// スキル背景の非表示
			m_skillIcon.alpha = 0.0f;		// スキルアイコンの非表示
			m_skillFrame.alpha = 0.0f;		// スキル枠アイコンの非表示
		}
	}

	// 使用可能状態の取得
	public bool IsAvailable()
	{
		return m_available;
	}

	/// <summary>
	/// 装備中スキルの使用可・不可を設定
	/// </summary>
	/// <param name="isUse"></param>
	public void ToggleUsed(bool isUse)
	{
		// Only tints the four sprites with one of two colours; it does not change m_available or
		// input.
		if( isUse )
		{
			m_avaibable.color = FSColorUtility.ToColor("#FFFFFFFF");
			m_background.color = FSColorUtility.ToColor("#FFFFFFFF");
			m_skillIcon.color = FSColorUtility.ToColor("#FFFFFFFF");
			m_skillFrame.color = FSColorUtility.ToColor("#FFFFFFFF");
		}
		else
		{
			m_avaibable.color = FSColorUtility.ToColor("#888888FF");
			m_background.color = FSColorUtility.ToColor("#888888FF");
			m_skillIcon.color = FSColorUtility.ToColor("#888888FF");
			m_skillFrame.color = FSColorUtility.ToColor("#888888FF");
		}
	}

	/// <summary>
	/// アトラス取得
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		// アトラス関連
		if( m_skillIcon != null )
		{
			// The skill icon atlas is fetched here and released again in OnDestroy.
			m_skillIcon.atlas = MahotobiUtility.GetIconAtlas( ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable() );
		}
	}

	/// <summary>
	/// アトラス削除
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		// The release only happens when the icon got an atlas, which keeps it paired with the
		// fetch in Awake.
		if( m_skillIcon != null && m_skillIcon.atlas != null )
		{
			MahotobiUtility.RequestIconAtlasDestroy( ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable() );
			ResourceManager.GetInstance().UnLoad();
		}
	}

	/// <summary>
	/// 関数の設定
	/// </summary>
	/// <param name="callback"></param>
	public void SetOnPress(System.Action<MenuSkillComponent, bool> callback)
	{
		m_onPressAction = callback;

		// Enabling the collider lets press events reach OnPress below.
		m_collider.enabled = true;
	}

	public void OnPress( bool isDown )
	{
		// With no handler registered, presses are ignored; otherwise the handler gets this slot
		// and whether the press went down (true) or up (false).
		if (m_onPressAction != null)
		{
			m_onPressAction(this, isDown);
		}
	}

	System.Action<MenuSkillComponent, bool>	m_onPressAction = null;		// コール時の処理名
}
