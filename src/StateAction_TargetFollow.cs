/*
 * Moves the owner one step toward the AI's current target by choosing a directional input each
 * time ActionBegin runs. The step comes from the AI's cached path data for the target, or from the
 * target's CalcShortestStep when nothing is cached. When the data holds no further step, the owner
 * only sidesteps onto a row or column of the target, and only when it stands diagonal to it.
 * m_isEnd becomes true once a non-idle input is chosen, and IsEnd reports it.
 */
using UnityEngine;
using System.Collections.Generic;
using ChrUtilities;

/*!
 * @brief ターゲットを追跡する
 */
public class StateAction_TargetFollow : StateAction {
	public StateAction_TargetFollow()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		// 使用するAIをセット
		ChrAI ai = GetAI();

		TargetCtrl target = ai.GetTarget();
		
		// 値をリセット
		m_isEnd = false;

		// A null target logs an error and idles, leaving m_isEnd false.
		if( target != null ) {
			InputDefines.INPUT_TYPE inputType = _FollowTarget( target );	// ターゲット方向へ歩く
			ai.SetInputType( inputType );	// 入力タイプ設定（ここが大事）
		}else{
			DebugLog.LogError( "ターゲットいないのに追従が呼ばれたよ" );
			ai.SetInputType( InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE );
		}
	}

	// ターゲット方向へ歩く
	InputDefines.INPUT_TYPE	_FollowTarget( TargetCtrl target )
	{
		InputDefines.INPUT_TYPE inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;

		if( target != null ) {
			inputType = _DecideActionType( target );
			
			// Only an idle result keeps m_isEnd false; after any move or sidestep input, IsEnd
			// reports true.
			if( inputType != InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE ) {
				m_isEnd = true;
			}
		}

		return inputType;
	}

	// 次の行動を 攻撃 or 移動に決定して返す
	InputDefines.INPUT_TYPE _DecideActionType( TargetCtrl target )
	{
		ChrAI ai = GetAI();
		DungeonMapCtrl map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		CharacterCtrl owner = ai.GetOwner();
		int[] ownerPosition = owner.GetMapPosition();
		// Positions are [x, y] arrays for both owner and target.
		int[] targetPosition = target.GetPosition();
		int ox = ownerPosition[ 0 ];
		int oy = ownerPosition[ 1 ];
		int tx = targetPosition[ 0 ];
		int ty = targetPosition[ 1 ];

		SearchCalcData calcData = null;
		// The AI caches this data per target handle; null means nothing is cached for this target.
		calcData = ai.GetSearchCalcData( target.GetHandle() );

		if( calcData == null ) {
			// 自分で計算しなおす
			calcData = target.CalcShortestStep( owner.GetChrHandle(), true );
			// Still null after recalculating, so the owner's player and hero types are logged and
			// the result is idle.
			if( calcData == null ) {
				DebugLog.AILog( owner.GetPlayerType() );
				DebugLog.AILog( owner.GetHeroType() );
				int[] ownerPositionPartner = owner.GetMapPosition();
				return InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;
			}
		}

		CharacterDefine.CHR_ACTION_TYPE moveAction = CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
		
		// dirX, dirY が ( -1, -1 ) であったり、( ox, oy ) 座標のままのデータであった時、
		// その移動行動は ターゲット が 攻撃できる位置にいることを示す値
		if( ( calcData.dirX == -1 && calcData.dirY == -1 )
		||	( calcData.dirX == ox && calcData.dirY == oy ) ) {

			// 自分の位置が標的のギリギリの位置かどうかを判定

			// 自分
			//	標的  自分 標的
			//	＿     ＿ ＿ ＿
			//	｜ ●  ｜ ｜ ●  ｜
			//	￣ ￣  ￣ ￣ ￣ ￣

			// そうでない場合
			//	● ＿   ＿ ＿ 標的
			//	    ｜ ｜ ● ｜
			//  自分 ￣ ￣ ￣ ￣

			if( ox != tx && oy != ty ) {
				// 移動できる方角
				List<InputDefines.INPUT_TYPE> directionList = new List<InputDefines.INPUT_TYPE>();

				// 移動可能かチェック
				if( map.IsAbleToWalk( ox, oy, ox, ty, owner, true, true, true ) ) {
					// Example: with the owner at (2,2) and the target at (3,3), the candidates are
					// steps toward (2,3) and toward (3,2), each kept only if IsAbleToWalk allows
					// it.
					moveAction = ChrUtilities.ChrUtility.ConvertToInputTypeFromPos( ox, ty, ox, oy );
					directionList.Add( ChrUtilities.ChrUtility.ConvertToInputType( moveAction ) );
				}

				// 移動可能かチェック
				if( map.IsAbleToWalk( ox, oy, tx, oy, owner, true, true, true ) ) {
					moveAction = ChrUtilities.ChrUtility.ConvertToInputTypeFromPos( tx, oy, ox, oy );
					directionList.Add( ChrUtilities.ChrUtility.ConvertToInputType( moveAction ) );
				}

				// 移動できる方角がある場合
				if( directionList.Count > 0 ) {
					// Picks one walkable candidate at random, with an index from 0 to Count - 1.
					return directionList[ FSRandom.Range( 0, directionList.Count ) ];
				}
			}

			// Reached when the owner is already on the target's row or column, or when neither
			// side is walkable; the result is idle, so m_isEnd stays false.
			return InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;
		}
		
		// Otherwise dirX and dirY give the next cell on the path, which is converted to a
		// direction relative to the owner.
		moveAction = ChrUtilities.ChrUtility.ConvertToInputTypeFromPos( calcData.dirX, calcData.dirY, ox, oy );
		return ChrUtilities.ChrUtility.ConvertToInputType( moveAction );
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
		return m_isEnd;
	}

	/// <summary>
	/// Reset at the start of each ActionBegin and set by _FollowTarget.
	/// </summary>
	private bool m_isEnd = false;

	private int[,] m_minStepArray;
}
