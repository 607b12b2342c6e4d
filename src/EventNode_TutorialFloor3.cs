/*
 * Spawns a buddy hero on this tutorial floor, fills the player's HP to its maximum, then shows one
 * tutorial message and ends the event when that message calls back. Begin runs _GenerateGuri and
 * then _NextState. _NextState steps m_tutorialState from START to SPEECH_1, and _RequestEvent then
 * starts the _GenerateMessage coroutine. That coroutine opens a message window with _NextState as
 * its callback. The second _NextState call moves to FINISH, clears the battle state manager's
 * event list and sets m_state to EVENT_STATE_END. EventNode_TutorialFloor3_Clear fetches the hero
 * with the same player type and buddy hero type and requests its destruction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チュートリアル3Fのイベントノードクラスです。
/// </summary>
public class EventNode_TutorialFloor3 : EventNode
{
	#region 列挙型
	/// <summary>
	/// チュートリアルの状態
	/// </summary>
	private enum TUTORIAL_STATE
	{
		/// <summary>
		/// Zero is the default value of a fresh field, so m_tutorialState starts here without being
		/// assigned, and the first _NextState call moves it to SPEECH_1.
		/// </summary>
		TUTORIAL_STATE_START = 0,			// スタート

		TUTORIAL_STATE_SPEECH_1,			// 発言1

		TUTORIAL_STATE_FINISH,				// 終了
	}

	/// <summary>
	/// 宝箱の確率情報のペア
	/// </summary>
	private struct TREASURE_RATE_INFO
	{
		public TreasureRateParam param;
		public int min;
		public int max;

		public TREASURE_RATE_INFO( TreasureRateParam param, int min, int max )
		{
			this.param = param;
			this.min   = min;
			this.max   = max;
		}
	}
	#endregion

	#region メンバ変数

	/// <summary>
	/// チュートリアル状態
	/// </summary>
	private TUTORIAL_STATE m_tutorialState;

	private IEnumerator m_coroutine;

	private TutorialDungeonComponent m_tutorialDungeonComponent;
	#endregion

	#region メンバ関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void Begin()
	{
		// The buddy is spawned before the state advances, so it already exists when the first
		// message window is requested.
		_GenerateGuri();

		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl player = characterManager.GetPlayer();

		// Sets current HP to the maximum read from the same status object; for example, a player
		// at 12 of 40 HP goes to 40.
		player.GetStatus().SetHpValue(player.GetStatus().GetMaxHpValue());
		_NextState();
		
		base.Begin();
    }

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();
    }

	/// <summary>
	/// イベント要求
	/// </summary>
	private void _RequestEvent()
	{
		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();

		// Only SPEECH_1 starts a message. Once _NextState has moved to FINISH, this switch matches
		// nothing, so no further window opens and the callback chain stops.
		switch( m_tutorialState ) {
			case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_1:
			{
				coroutineManager.StartCoroutine( _GenerateMessage("TUTORIAL_MSG_25") );
				break;
			}
		}
	}
	
	/// <summary>
	/// 次の状態へ
	/// </summary>
	private void _NextState()
	{
		BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();

		// Each call advances one step: START to SPEECH_1 from Begin, then SPEECH_1 to FINISH from
		// the window's callback. Any other value also takes the ending path, so an extra call
		// while in FINISH repeats the end steps.
		switch( m_tutorialState ) {
			case TUTORIAL_STATE.TUTORIAL_STATE_START:		// 開始

				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_1;
				break;

			case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_1:	// 発言1
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_FINISH;
				_Finish();
				// Alongside setting m_state, the battle state manager's event list is cleared
				// here, which the _Clear node does not do.
				battleStateManager.ClearEventList();
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
				break;

			default:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_FINISH;
				_Finish();
				battleStateManager.ClearEventList();
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
				break;
		}

		_RequestEvent();
	}

	/// <summary>
	/// 終了
	/// </summary>
	private void _Finish()
	{}

	/// <summary>
	/// メッセージ生成
	/// </summary>
	/// <param name="key">キー</param>
	private IEnumerator _GenerateMessage( string key )
	{
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		
		// Suspends once before creating the window, so the window is only built when the coroutine
		// manager resumes this enumerator, not inside the _NextState call that started it.
		yield return 0;
		
		GameDefines.TUTORIAL_MESSAGE_TYPE messageType = GameDefines.TUTORIAL_MESSAGE_TYPE.TUTORIAL_MESSAGE_TYPE_DUNGEON;

		// _NextState is the callback handed to the window; calling it is what moves the state
		// machine on from SPEECH_1.
		guiManager.GenerateTutorialMessageWindow( key, messageType, _NextState, true );
	}

	/// <summary>
	/// グリを生成する
	/// </summary>
	private void _GenerateGuri()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		ParameterManager paramManager     = GameManager.GetInstance().GetParamManager();
		DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();

		// The same id serves as the user hero param id, the character id and the key for the
		// master hero lookup below.
		int guriId = 1000500;

		// キャラクター生成情報
		UserHeroParam heroParam = new UserHeroParam();
		heroParam.hero_id = guriId;

		UserWeaponParam weaponParam = new UserWeaponParam();
		weaponParam.weapon_id = 1200;

		UserArmorParam armorParam = new UserArmorParam();
		armorParam.armor_id = 200;
		armorParam.armor_type = 2;

		UserArmorParam headArmorParam = new UserArmorParam();
		headArmorParam.armor_id   = 210;
		headArmorParam.armor_type = 1;

		UserArmorParam attachParam = new UserArmorParam();
		// No armor_id is set for the attachment, so it keeps the field's default, and that value
		// becomes attachId below.
		attachParam.armor_type = 4;

		// 装備
		int bodyArmorId = armorParam.armor_id;
		int headArmorId = headArmorParam.armor_id;
		int attachId = 0;
		if( attachParam != null ) {
			attachId = attachParam.armor_id;
		}
		
		int skill1 = weaponParam.action_skill_id_1;
		int skill2 = weaponParam.action_skill_id_2;
		int skill3 = weaponParam.action_skill_id_3;
		int skill4 = weaponParam.action_skill_id_4;
		
		CharacterDefine.HERO_TYPE heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1;
		
		CharacterDefine.CHR_INIT_PARAM param = new CharacterDefine.CHR_INIT_PARAM();

		param.chrId = guriId;

		param.heroType = heroType;

		param.statusCalculator = new HeroStatusCalculator();
		// Status is built from the user hero, weapon, body, head and attachment params; the
		// remaining slots are passed as null.
		param.statusCalculator.Build( heroParam, weaponParam, armorParam, headArmorParam, attachParam, null, null, null, null, null, null, null, null );

		HeroParam ParamHeroParam = paramManager.GetHeroParam( guriId );
		// Animation, face, hair, swim and name fields come from the master hero row and keep their
		// defaults when no row exists for this id.
		if( ParamHeroParam != null ) {
			param.animId			= ParamHeroParam.chr_anim_id;
			param.faceModelId	    = ParamHeroParam.face_model_id;
			param.faceTextureId		= ParamHeroParam.face_texture_id;
			param.hairModelId		= ParamHeroParam.hair_model_id;
			param.hairTextureId		= ParamHeroParam.hair_texture_id;
			param.swimModelId		= ParamHeroParam.swim_model_id;
			param.swimTexture		= ParamHeroParam.swim_texture;
			param.name				= ParamHeroParam.name;
		}

		WeaponData weaponData = new WeaponData();
		if( weaponData != null ) {
			// 武器
			EquipDefine.WEAPON_DATA_INFO weaponDataInfo = new EquipDefine.WEAPON_DATA_INFO();
			weaponDataInfo.weaponId = weaponParam.weapon_id;
			
			// Power, special effects, model, texture and type come from the master weapon row.
			// Skills 1 to 4 are copied from the user weapon param whether or not that row is
			// found.
			WeaponParam paramWeaponParam = paramManager.GetWeaponParam( weaponParam.weapon_id );
			if( paramWeaponParam != null ) {
				weaponDataInfo.weaponPhysicsPower		= paramWeaponParam.physical_power;
				weaponDataInfo.weaponMagicalPower		= paramWeaponParam.magical_power;
				weaponDataInfo.weaponSpEffectId_1		= paramWeaponParam.weapon_sp_effect_1;
				weaponDataInfo.weaponSpEffectId_2		= paramWeaponParam.weapon_sp_effect_2;
				weaponDataInfo.weaponModelId			= paramWeaponParam.model_id;
				weaponDataInfo.weaponTextureId			= paramWeaponParam.texture_id;
				weaponDataInfo.type						= paramWeaponParam.weapon_type;
				// The normal attack id is taken from the master hero row, not from the weapon row.
				weaponDataInfo.weaponNormalAttackId		= ParamHeroParam.action_skill_id;
			}

			weaponDataInfo.weaponSkillId1	= skill1;
			weaponDataInfo.weaponSkillId2	= skill2;
			weaponDataInfo.weaponSkillId3	= skill3;
			weaponDataInfo.weaponSkillId4	= skill4;
			
			weaponData.Initialize( weaponDataInfo );
		}
		
		param.weaponData = weaponData;
		
		ArmorData armorData = new ArmorData();
		if( armorData != null ) {
			// 防具
			EquipDefine.ARMOR_DATA_INFO armorDataInfo = new EquipDefine.ARMOR_DATA_INFO();
			armorDataInfo.armorId = bodyArmorId;
			
			// Body armor defence, model, texture and type come from the master armor row for
			// bodyArmorId.
			ArmorParam paramArmorParam = paramManager.GetArmorParam( bodyArmorId );
			if( paramArmorParam != null ) {
				armorDataInfo.armorPhysicalDeffence = paramArmorParam.physical_defence;
				armorDataInfo.armorMagicalDeffence  = paramArmorParam.magical_defence;
				armorDataInfo.armorModelId			= paramArmorParam.model_id;
				armorDataInfo.armorTexture			= paramArmorParam.texture_id;
				armorDataInfo.type					= paramArmorParam.armor_type;
			}
			
			armorData.Initialize( armorDataInfo );
		}
		
		param.bodyArmorData = armorData;

		// 頭装備
		ArmorData headArmorData = new ArmorData();
		if( headArmorData != null ) {
			// 防具
			EquipDefine.ARMOR_DATA_INFO armorDataInfo = new EquipDefine.ARMOR_DATA_INFO();
			armorDataInfo.armorId = headArmorId;
			
			ArmorParam paramArmorParam = paramManager.GetArmorParam( headArmorId );
			if( paramArmorParam != null ) {
				armorDataInfo.armorPhysicalDeffence = paramArmorParam.physical_defence;
				armorDataInfo.armorMagicalDeffence  = paramArmorParam.magical_defence;
				// When the hero's head-armor hidden flag is set, the head piece keeps its defence
				// values but gets empty model and texture ids. Otherwise it also takes the row's
				// hair hidden flag.
				if( heroParam.head_armor_hidden_flag == true ) {
					armorDataInfo.armorModelId			= "";
					armorDataInfo.armorTexture			= "";
				} else {
					armorDataInfo.armorModelId			= paramArmorParam.model_id;
					armorDataInfo.armorTexture			= paramArmorParam.texture_id;
					armorDataInfo.hairHiddenFlag		= paramArmorParam.hair_hidden_flag;
				}
				armorDataInfo.type					= paramArmorParam.armor_type;
			}
			
			headArmorData.Initialize( armorDataInfo );
		}
		
		param.headArmorData = headArmorData;

		// 追加装備
		ArmorData attachArmorData = new ArmorData();

		if( attachArmorData != null ) {
			EquipDefine.ARMOR_DATA_INFO attachArmorDataInfo = new EquipDefine.ARMOR_DATA_INFO();
			attachArmorDataInfo.armorId   = attachId;
			
			ArmorParam paramArmorParam = paramManager.GetArmorParam( attachArmorDataInfo.armorId );
			// Unlike body and head armor, the attachment is only initialised and assigned to
			// param.attachArmorData when its master row exists. Otherwise that field is left
			// untouched.
			if( paramArmorParam != null ) {
				attachArmorDataInfo.armorPhysicalDeffence	= paramArmorParam.physical_defence;
				attachArmorDataInfo.armorMagicalDeffence	= paramArmorParam.magical_defence;
				attachArmorDataInfo.armorModelId			= paramArmorParam.model_id;
				attachArmorDataInfo.armorTexture			= paramArmorParam.texture_id;
				attachArmorDataInfo.type					= paramArmorParam.armor_type;
				attachArmorDataInfo.jointName				= paramArmorParam.joint_name;
				attachArmorData.Initialize( attachArmorDataInfo );

				param.attachArmorData = attachArmorData;
			}
		}

		param.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
		param.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO;

		DungeonMapCtrl dungeonMapCtrl = dungeonMapManager.GetActiveMap();

		// Start position and facing are read from the active map for player 1 and the buddy hero
		// type, so the buddy appears at that map's start point for this pair.
		UnityEngine.Vector2 startPos = dungeonMapCtrl.GetHeroStartPos( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, heroType );
		CharacterDefine.CHR_DIRECTION_TYPE dirType = dungeonMapCtrl.GetHeroStartDirType( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, heroType );
		UnityEngine.Quaternion quaternion = ChrUtilities.ChrUtility.ConvertToQuaternion( dirType );

		// The map position is 2D: its y becomes world z and height is fixed at 0, so (3, 5)
		// becomes (3, 0, 5).
		param.position = new UnityEngine.Vector3( startPos.x, 0.0f, startPos.y );
		param.rotation = quaternion;
		param.manipurator = new ChrAiManipurator();

		characterManager.GenerateBuddyHero( param );
	}
	#endregion
}
