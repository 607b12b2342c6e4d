/*
 * Tracks the special effects currently active on one character, with a running handle counter that
 * labels each new effect. GenerateSpEffect looks up the effect's parameters, plays its sound,
 * builds a node for the effect type, gives it the owner set by Initialize, and adds it to the
 * list. OnSpEffect advances every node at turn start and drops those that asked to be destroyed.
 * OnChangeCharacter passes state changes to every node, and EndSpEffect ends nodes by handle.
 * Initialize must run first, since nodes are given m_owner.
 */
using System.Collections.Generic;
using UnityEngine;

// キャラのスペシャルエフェクト管理クラス
public class ChrSpEffectCtrl
{
	// ---メンバ変数---
	// 所有主
	private CharacterCtrl m_owner = null;
	// スペシャルエフェクトを識別するハンドル
	private int m_handle = 0;
	// 実行中のスペシャルエフェクト
	private List<SpEffectNode> m_spEffectList = new List<SpEffectNode>();
	
	// コンストラクタ
	public ChrSpEffectCtrl(){}

	// 初期化
	public void Initialize( CharacterCtrl owner )
	{
		m_owner = owner;
	}

	// 更新
	public void Update()
	{
	}

	// ターン開始時に呼び出し
	public void OnSpEffect()
	{
		// スペシャルエフェクト更新
		foreach( SpEffectNode spEffect in m_spEffectList )
		{
			spEffect.OnSpEffect();
		}

		// 終了したスペシャルエフェクトは削除
		for( int index = 0; index < m_spEffectList.Count; index++ )
		{
			// Removal uses a forward loop: after RemoveAt shifts the later items down, index--
			// makes the next pass look at the same slot. For example, with [A,B,C] and A
			// destroyed, index drops to -1 and then returns to 0, so B is checked.
			if( false == m_spEffectList[ index ].IsRequestDestroy() ){ continue; }

			m_spEffectList[ index ] = null;
			m_spEffectList.RemoveAt( index );
			index--;
		}
	}

	// 状態変化時の更新
	public void OnChangeCharacter()
	{
		foreach( SpEffectNode spEffect in m_spEffectList )
		{
			spEffect.OnChangeState();
		}
	}

	// スペシャルエフェクト発生
	public int GenerateSpEffect( int spEffectId, CharacterCtrl triggerChr = null )
	{
		// Ids of zero or below, missing parameters and the NONE type all return -1 to mean that no
		// effect was made.
		if( 0 >= spEffectId ){ return -1; }
		
		SpeffectParam param = GameManager.GetInstance().GetParamManager().GetSpEffectParam( spEffectId );
		if( null == param ){ return -1; }

		SpEffectDefine.SP_EFFECT_TYPE type = (SpEffectDefine.SP_EFFECT_TYPE)param.type;
		if( SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_NONE == type ){ return -1; }
		
		// 生成時に必要な情報
		SpEffectDefine.SP_EFFECT_INIT_PARAM handleInfo
			= new SpEffectDefine.SP_EFFECT_INIT_PARAM();
		handleInfo.handle = m_handle;
		handleInfo.spEffectId = spEffectId;
		
		// 表示用SE
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		// The sound plays before the node is built, so it plays even when GetSpEffectNode returns
		// null.
		soundManager.GenerateSE( param.sound_id, 0f, false );

		// スペシャルエフェクトを生成
		SpEffectNode spEffectNode = SpEffectUtility.GetSpEffectNode( type );
		if( spEffectNode != null )
		{
			spEffectNode.Initialize( m_owner, handleInfo, triggerChr );
			m_handle++;

			// 更新リストに追加
			m_spEffectList.Add( spEffectNode );
		}

		// The event fires for any valid parameters, whether or not a node was added.
		ActionUtility.Calls( EventManager.GetInstance().onGenerateSpEffect, m_owner, param );

		// spEffectを識別するハンドルを返す
		return handleInfo.handle;
	}

	// スペシャルエフェクトを検索し返す
	public SpEffectNode GetSpEffect( System.Type spEffectClass )
	{
		// The type must match exactly, so subclasses of spEffectClass are not found; the first
		// match or null is returned.
		return m_spEffectList.Find( s => s.GetType() == spEffectClass );
	}

	// スペシャルエフェクト削除
	public void EndSpEffect( int handle )
	{
		for( int i = 0; i < m_spEffectList.Count; i++ )
		{
			SpEffectNode spEffect = m_spEffectList[ i ];
			if( spEffect.GetHandle() != handle ){ continue; }

			// The node's own EndSpEffect runs before it leaves the list.
			spEffect.EndSpEffect();
			m_spEffectList.RemoveAt( i );
		}
	}
}
