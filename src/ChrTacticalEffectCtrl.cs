/*
 * Spawns tactical effects above a character, tracks their SFX handles, and queues a tactical
 * cut-in event. A request from a non-enemy character adds tactical points to the battle data,
 * spawns the effect set for the tactical type, and can add a cut-in event. The handle list is
 * shared by GenerateTacticalEffect, which places each new effect lower by the list's count, and
 * Update, which removes handles whose effect no longer exists, so Update must keep running for
 * heights to move back up. Initialize must set the owner before any request.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChrTacticalEffectCtrl {

	private CharacterCtrl 	m_owner;			// 持ち主


	/// <summary>
	/// Handles of spawned effects that still existed at the last Update; the count sets the next
	/// effect's height.
	/// </summary>
	private List<int> m_tacticalSfxHandleList = new List<int>();

	/*------------------------------------------------------------------------*/
	/*!
		@brief Constructor
	*/
	public ChrTacticalEffectCtrl()
	{
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief Destructor
	*/
	~ChrTacticalEffectCtrl()
	{
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief 初期化
		@param chrCtrl 持ち主
	*/
	public void Initialize( CharacterCtrl chrCtrl )
	{
		m_owner = chrCtrl;
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief 更新
	*/
	public void Update()
	{

		SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
		for( int i = 0; i < m_tacticalSfxHandleList.Count; i++ )
		{
			SfxCtrl chkSfx = sfxManager.GetSfxCtrlByHandle( m_tacticalSfxHandleList[i] );
			if( chkSfx == null ){
				// 既に存在しないとき
				m_tacticalSfxHandleList.RemoveAt( i );
				// RemoveAt shifts the next handle into slot i, so i steps back to check that
				// handle too.
				i--;
			}
		}

	}

	/// <summary>
	/// 戦術エフェクトを要求する
	/// </summary>
	/// <param name="tacticalType">Tactical type.</param>
	/// <param name="result">Result.</param>
	public void RequestTacticalEffect( GameDefines.TACTICAL_TYPE tacticalType, DamageDefines.DAMAGE_RESULT result )
	{
		ChrTacticalEffectCtrl tacticalEffectCtrl = m_owner.GetTacticalEffectCtrl();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		TacticalParam param = paramManager.GetTacticalParamByType( (int)tacticalType );
		
		// リーダーかつ最終ダメージのとき
		// 次に強いキャラが前に出たとき
		bool dispCutIn = false;

		// True when the attacker was behind before the hit and ahead after it: 3 against 5 before
		// and 6 against 4 after qualifies.
		bool LEADERTAC_CHECK = result.beforeAttackerPoint < result.beforeTargetPoint && result.afterAttackerPoint > result.afterTargetPoint;
		// A cut-in is asked for only when the tactical type allows it, the hit finishes the
		// target, and the lead flipped.
		dispCutIn = param.is_tactical && result.isFinish && LEADERTAC_CHECK;
		
		tacticalEffectCtrl.RequestTacticalEffect( tacticalType, dispCutIn );

	}

	/// <summary>
	/// 戦術エフェクトを要求する、param式がめんどくさいときには、こっちを呼んでください
	/// </summary>
	/// <param name="type"> 戦術ID.</param>
	public void RequestTacticalEffect( GameDefines.TACTICAL_TYPE type, bool dispCutIn = false)
	{
		// 戦術成長
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();
		
		// プレイヤーが出すときだけ、戦術点をたす
		CharacterDefine.PLAYER_TYPE playerType = m_owner.GetPlayerType();
		// Enemy requests end here with no points, no effect and no cut-in.
		if( playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY )
		{
			return;
		}
		// 戦術成長
		battleData.AddTacticalPoint( type, playerType );
		
		// エフェクトを発生させる
		GenerateTacticalEffect( type );
		
		if( dispCutIn )
		{
			// カットインイベントの制御
			List<EventNode> events = battleStateManager.GetEventList();
			bool isAntherCutIn = false;
			
			// Scans the whole battle event list for any pending tactical cut-in.
			foreach( EventNode node in events )
			{
				EventNode_TacticalCutin tacticalNode = node as EventNode_TacticalCutin;
				if( tacticalNode != null ){
					isAntherCutIn = true;
				}
			}
			
			// No new cut-in is queued while another one is already in the list.
			if( !isAntherCutIn ){
				int chrHandle = m_owner.GetChrHandle();
				EventNode_TacticalCutin tacticalNode = new EventNode_TacticalCutin();
				tacticalNode.SetChrHandle( chrHandle );
				battleStateManager.AddEvent( tacticalNode );
			}
		} 

	}

	/// <summary>
	/// 戦術エフェクトを発生させる
	/// </summary>
	/// <param name="type"></param>
	public void GenerateTacticalEffect( GameDefines.TACTICAL_TYPE type )
	{
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();

		TacticalParam tacticalParam = _GetTacticalParam(type);
		// A missing parameter counts as SFX id 0, which spawns nothing.
		int tacticalSfxId = tacticalParam != null ? tacticalParam.sfx_id : 0;

		if( tacticalSfxId > 0 ){
			// 盤面位置
			int[] chrMapPosition = m_owner.GetMapPosition();

			// SFX発生
			SfxDefines.SFX_INIT_PARAM param;
			param = new SfxDefines.SFX_INIT_PARAM();
			// Uses the map cell's x and z, and each tracked effect lowers the height by 0.1, so
			// with two tracked the new one sits at 0.5.
			param.pos = new Vector3 (chrMapPosition[0], 0.7f + (-0.1f * m_tacticalSfxHandleList.Count), chrMapPosition[1]);
			param.sfxId = tacticalSfxId;
			SfxCtrl sfxCtrl = sfxManager.GenerateSfx (param, null, null);

			int newHandle = sfxCtrl.GetHandle ();
			
			// Kept so that Update can drop it once the effect is gone.
			m_tacticalSfxHandleList.Add( newHandle );
		}
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief カットインアニメが終わったときに、削除
	*/
	public bool CutInAnimEndCallback( GameObject ObjectControl )
	{
		// Destroys the whole hierarchy the object belongs to, not just the object itself.
		Object.Destroy(ObjectControl.transform.root.gameObject);
		return false;
	}


	// 指定の戦術情報を取得
	public TacticalParam _GetTacticalParam( GameDefines.TACTICAL_TYPE type)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		TacticalParam tacticalParam = paramManager.GetTacticalParamByType( (int)type );

		return tacticalParam;
	}

	public int _GetSfxId( GameDefines.TACTICAL_TYPE type)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		TacticalParam tacticalParam = paramManager.GetTacticalParamByType( (int)type );
		
		// 0 is returned when no parameter exists for the type, the same fallback
		// GenerateTacticalEffect uses.
		int sfxId = 0;
		if( tacticalParam != null )
		{
			sfxId = tacticalParam.sfx_id;
		}
		
		return sfxId;
	}
}
