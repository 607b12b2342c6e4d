/*
 * A battle-menu action button for move, instruction, wait, normal attack and skills.
 * CreateInstance instantiates the prefab and stores the behaviour type and, optionally, the skill,
 * then calls _Initialize. _Initialize asks GetButtonInfo for the label message key, icon id,
 * background sprite, label colours and effect id, applies them, and creates a hidden effect when
 * one is defined. SetCoolTurn and SetEnabled together grey the button out and gate taps. Select
 * and Deselect swap the background between its on and off sprite names and toggle the bright
 * overlay and the effect. SetVisibleSfx shows the effect only while the button is selected.
 */
using System;
using UIUtilities;
using UnityEngine;

/// <summary>
/// 各行動ボタン
/// </summary>
public class DungeonBehavourButton : BaseMonoBehaviour
{
	// プレハブのパス
	private const string PREFAB_PATH = "UI/Dungeon/SkillIconBtn";
	
	[SerializeField]
	private GameObject m_lblName;

	[SerializeField]
	private GameObject m_lblCoolTurn;

	[SerializeField]
	private UISprite m_sprtIcon;

	[SerializeField]
	private GameObject m_sprtBackground;

	[SerializeField]
	private GameObject m_sprtBright;

	// SfxのControl
	private SfxCtrl m_sfxCtrl;
	
	// ボタンの種別
	private BattleUIDefine.BEHAVIOUR_TYPE m_behaviourType;

	// クールタイム有効？
	private bool m_isCoolTurn = false;

	// セレクト中？
	private bool m_isSelected = false;


	#region Property
	/// <summary>
	/// When this is null, the attack and skill behaviour types get only default button info, and
	/// SetCoolTurn disables the button.
	/// </summary>
	public ActionSkillParam actionSkill { get; set; }
	public CharacterDefine.SKILL_TYPE skillType { get; set; }
	public BattleUIDefine.BEHAVIOUR_TYPE GetBehaviourType(){ return m_behaviourType; }
	#endregion


	#region Method

	public static DungeonBehavourButton CreateInstance( BattleUIDefine.BEHAVIOUR_TYPE behaviourType )
	{
		GameObject obj = ResourceUtility.InstantiatePrefab( PREFAB_PATH, true );
		DungeonBehavourButton ctrl = GameObjectUtility.SafeGetComponent<DungeonBehavourButton>( obj );
		ctrl.m_behaviourType = behaviourType;
		// This overload carries no skill, so actionSkill stays null and skillType is set to NONE.
		ctrl.skillType = CharacterDefine.SKILL_TYPE.SKILL_TYPE_NONE;
		ctrl._Initialize();
		return ctrl;
	}
	
	public static DungeonBehavourButton CreateInstance( BattleUIDefine.BEHAVIOUR_TYPE behaviourType, CharacterDefine.SKILL_TYPE skillType, ActionSkillParam actionSkill )
	{
		GameObject obj = ResourceUtility.InstantiatePrefab( PREFAB_PATH, true );
		DungeonBehavourButton ctrl = GameObjectUtility.SafeGetComponent<DungeonBehavourButton>( obj );
		// All fields are assigned before _Initialize, because GetButtonInfo reads both actionSkill
		// and m_behaviourType.
		ctrl.actionSkill = actionSkill;
		ctrl.skillType = skillType;
		ctrl.m_behaviourType = behaviourType;
		ctrl._Initialize();
		return ctrl;
	}

	public override void Awake()
	{
		base.Awake();		// カスタムMonoBehaviour機能を呼び出す場合にはこの記述が必要です
		
		this.m_lblCoolTurn.SetLabelInChildren(null);
		// The bright overlay starts transparent and inactive; Select is what activates it.
		this.m_sprtBright.SetAlphaInChildren(0f);
		this.m_sprtBright.SetActive(false);
		
		// Every button takes the shared skill icon atlas, and OnDestroy requests the release of
		// that same atlas type.
		m_sprtIcon.atlas = MahotobiUtility.GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable());
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		
		// アイコンのクリア
		MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable());

		if( m_sfxCtrl != null )
		{
			m_sfxCtrl.RequestDestroy();
			m_sfxCtrl = null;
		}

		// Drops the references after destruction, so none of them is used through this component
		// afterwards.
		m_lblName		= null;
		m_lblCoolTurn	= null;
		m_sprtIcon		= null;
		m_sprtBackground= null;
		m_sprtBright	= null;
		actionSkill		= null;
	}

	private void _Initialize()
	{
		ParameterManager paramMgr = ParameterManager.GetInstance();
		ButtonInfo info = GetButtonInfo();
		this.SetName( paramMgr.GetMessage(info.name) );
		// The sprite name is "sk" followed by the icon id formatted by PadZero with width 7. The
		// wait button's iconId of 0 still goes through this step.
		this.m_sprtIcon.spriteName = "sk" + NumberUtility.PadZero( info.iconId, 7 );
		
		this.m_sprtBackground.SetSpriteName( info.backgroundSpriteName );

		var label = this.m_lblName.GetComponentInChildren<UILabel>();
		// The label's bottom gradient and outline colours come from the per-type info, so each
		// button kind keeps its own colour theme.
		label.gradientBottom = info.gradiationColor;
		label.effectColor = info.outlineColor;

		// An effect is created only for a positive sfxId. The wait button and skills with an
		// unlisted effect type keep 0, so m_sfxCtrl stays null and every visibility call skips it.
		if( info.sfxId > 0 )
		{
			SfxManager sm = GameManager.GetInstance().GetSfxManager();
			SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();
			param.generateMode = SfxDefines.GENERATE_MODE.PREFAB;
			param.sfxId = info.sfxId;
			param.layerName = "UI";
			this.m_sfxCtrl = sm.GenerateSfx(param, null, null);
			m_sfxCtrl.SetParent(this.transform);
			m_sfxCtrl.SetVisible(false);	// Visibleを設定しなくても何かしらでTRUEになるので、falseにしておく
		}
	}

	public void SetEnabled( bool enabled )
	{
		// The button is grey if it is cooling down or disabled. For example, SetEnabled(true)
		// during a cool turn still leaves it grey and untappable.
		Color color = (m_isCoolTurn || !enabled ) ? Color.gray : Color.white;
		this.m_lblName.SetLabelColor( color );
		this.m_sprtBackground.SetColorInChildren( color );
		this.m_sprtIcon.gameObject.SetColorInChildren( color );
		
		// Disabling also hides the overlay and the effect; enabling does not bring them back,
		// since only Select shows them.
		if (!enabled) 
		{
			m_sprtBright.SetActive(false);
			if (m_sfxCtrl != null) 
			{
				m_sfxCtrl.SetVisible(false); 
			}
		}

		// The ButtonHandler is looked up each time, so one must exist among the children.
		ButtonHandler handler = GetComponentInChildren<ButtonHandler>();
		handler.SetTapEnabled( !m_isCoolTurn && enabled );
	}

	public void SetClickAction( Action action )
	{
		ButtonHandler handler = GetComponentInChildren<ButtonHandler>();
		handler.SetClickAction( action );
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

	public void SetName( string name )
	{
		this.m_lblName.SetLabelInChildren( name );
	}

	/// <summary>
	/// クールタイム設定
	/// </summary>
	public void SetCoolTurn( int coolTurn )
	{
		// A value of 0 or below clears the label; 3 shows "3" and disables the button. Ending a
		// cool turn does not re-enable the button, so the caller must call SetEnabled(true).
		this.m_isCoolTurn = coolTurn > 0;
		string cool = m_isCoolTurn ? coolTurn.ToString() : null;
		this.m_lblCoolTurn.SetLabelInChildren( cool );
		
		// クールタイム中はSetEnableFalse
		if( m_isCoolTurn || actionSkill == null ) this.SetEnabled( false );
	}

	public void Select()
	{
		m_isSelected = true;
		this.m_sprtBright.SetActive( true );
		
		var sprite = m_sprtBackground.GetComponent<UISprite>();
		// Switches the background to its "on" name; Deselect applies GetOffName. The names set in
		// GetButtonInfo start in the "_off" form.
		sprite.spriteName = sprite.spriteName.GetOnName();
		
		UIPanel panel = GetComponentInParent<UIPanel>();
		// The effect is shown only when a parent panel exists and is not fully transparent.
		if (panel != null && panel.alpha > 0f && m_sfxCtrl != null) 
		{
			m_sfxCtrl.SetVisible(true);
		}
	}

	public void Deselect()
	{
		m_isSelected = false;
		this.m_sprtBright.SetActive( false );
		
		var sprite = m_sprtBackground.GetComponent<UISprite>();
		sprite.spriteName = sprite.spriteName.GetOffName();
		
		if (m_sfxCtrl != null) 
		{
			m_sfxCtrl.SetVisible(false);
		}
	}

	private ButtonInfo GetButtonInfo()
	{
		ButtonInfo ret = new ButtonInfo();
		// These defaults remain for unlisted behaviour types and for skill types without
		// actionSkill. In that case name is null, iconId is 0, and both colours are
		// default(Color), which is transparent black.
		ret.backgroundSpriteName = "skill_empty";
		ret.sfxId = 0;
		switch( this.m_behaviourType )
		{
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_MOVE:
			ret.backgroundSpriteName = "skill_sky_off";
			ret.name                 = "IDC_TEXT_0001984";
			ret.iconId               = 100000;
			ret.outlineColor 		 = FSColorUtility.ToColor("#102e48");
			ret.gradiationColor		 = FSColorUtility.ToColor("#a3dbe9");
			ret.sfxId				 = 39240;
			break;
			
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUT_TYPE_BUDY_INSTRUCTION:
			ret.backgroundSpriteName = "skill_siji_off";
			ret.name                 = "IDC_TEXT_0001599";
			ret.iconId               = 100000;
			ret.outlineColor         = FSColorUtility.ToColor("#2d2a0b");
			ret.gradiationColor      = FSColorUtility.ToColor("#f7e9c4");
			ret.sfxId				 = 39300;
			break;
			
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_WAIT:
			ret.backgroundSpriteName = "turn_end_off";
			ret.name                 = "IDC_TEXT_0002011";	// ターン終了
			// With iconId 0 the icon sprite name is still built, using a zero icon id.
			ret.iconId               = 0;
			ret.outlineColor         = FSColorUtility.ToColor("#471404");
			ret.gradiationColor      = FSColorUtility.ToColor("#fdd5ce");
			break;
			
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK:
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_1:
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_2:
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_3:
			// Without a skill this branch adds nothing, so the defaults from the top are returned.
			if( actionSkill == null ) break;
			// SKILL_3 matches none of these checks, so its name key stays null while the icon and
			// colours still come from the skill.
			if( m_behaviourType == BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK )
			{
				ret.name = "IDC_TEXT_0000201"; //通常攻撃
			}
			else if( m_behaviourType == BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_1 )
			{
				ret.name = "IDC_TEXT_0000202";
			}
			else if( m_behaviourType == BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_2 )
			{
				ret.name = "IDC_TEXT_0000203";
			}
			
			ret.iconId = actionSkill.icon_id;
			
			// The skill's effect type chooses the background, colours and effect id. Unlisted
			// types keep "skill_empty" and sfxId 0 but still use the skill's icon.
			switch((CharacterDefine.SKILL_EFFECT_TYPE)actionSkill.type)
			{
			case CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_ATTACK:
				ret.backgroundSpriteName = "skill_red_off";
				ret.outlineColor         = FSColorUtility.ToColor("#450606");
				ret.gradiationColor      = FSColorUtility.ToColor("#fbd1d2");
				ret.sfxId				 = 39200;
				break;
				
			case CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_BUFF:
				ret.backgroundSpriteName = "skill_pur_off";
				ret.outlineColor         = FSColorUtility.ToColor("#100045");
				ret.gradiationColor      = FSColorUtility.ToColor("#d2ccfa");
				ret.sfxId				 = 39220;
				break;
				
			case CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_MOVE:
				ret.backgroundSpriteName = "skill_yel_off";
				ret.outlineColor         = FSColorUtility.ToColor("#2d2a0b");
				ret.gradiationColor      = FSColorUtility.ToColor("#f7e9c4");
				ret.sfxId				 = 39300;
				break;
				
			case CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_RECOVERY:
			case CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_CONDITION_RECOVERY:
			case CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_REBORN:
				ret.backgroundSpriteName = "skill_gree_off";
				ret.outlineColor         = FSColorUtility.ToColor("#0f320b");
				ret.gradiationColor      = FSColorUtility.ToColor("#deffcf");
				ret.sfxId				 = 39230;
				break;
				
			default:
				break;
			}
			break;
		default:
			break;
		}
		return ret;
	}


	/// <summary>
	/// エフェクト表示/非表示を設定する
	/// </summary>
	/// <param name="visible">表示フラグ（TRUE:表示）</param>
	/// <remarks>アニメーション制御などがあるので、直接は呼ばず処理内で切り替える</remarks>
	public void SetVisibleSfx( bool visible )
	{
		// Buttons created without an effect ignore this call entirely.
		if( m_sfxCtrl == null ) return;
			
		// The effect is shown only when it is requested and the button is currently selected; any
		// other combination hides it.
		if( this.m_isSelected && visible )
		{
			m_sfxCtrl.SetVisible( true );
		}
		else
		{
			m_sfxCtrl.SetVisible( false );
		}
	}

	#endregion


	/// <summary>
	/// ボタンの情報アクセス用で使う構造体
	/// </summary>
	private struct ButtonInfo
	{
		/// <summary>
		/// Per-button display settings that GetButtonInfo returns and _Initialize applies.
		/// </summary>
		public int iconId;
		public string backgroundSpriteName;
		public string name;
		public Color  outlineColor;
		public Color  gradiationColor;
		public int    sfxId;
	}
}
