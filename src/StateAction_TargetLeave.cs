/*
 * Moves the owner one step away from the whole party of the AI's target. It lists the owner's
 * reachable cells, going two moves deep when the multiple-act count is 0. Each end cell is scored
 * by its summed map distance to every member of the enemy's party and by how many cells are
 * reachable from it. The owner then steps toward the first move of the best-scoring route, and
 * m_isEnd becomes true once such a step is chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ChrUtilities;
using MapUtilities;

/*!
 * @brief ターゲットから離れる
 */
public class StateAction_TargetLeave : StateAction {
	public StateAction_TargetLeave()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		// 使用するAIをセット
		ChrAI ai = GetAI();
		// 値をリセット
		m_isEnd = false;
		TargetCtrl target = ai.GetTarget();
		// A null target logs an error and idles; m_isEnd stays false from the reset above.
		if( target != null ) {
			InputDefines.INPUT_TYPE inputType = _LeaveTarget( target );
			ai.SetInputType( inputType );	// 入力タイプ設定（ここが大事）
		}else{
			DebugLog.LogError( "ターゲットいないのに呼ばれたよ" );
			ai.SetInputType( InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE );
		}
	}

	// ターゲット方向から離れる
	private InputDefines.INPUT_TYPE	_LeaveTarget( TargetCtrl target )
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		ChrAI ai = GetAI();
		CharacterCtrl owner = ai.GetOwner();
		int[] ownerPosition = owner.GetMapPosition();
		if( target != null ) {
			// Only character targets qualify; any other TargetCtrl, or one without a character,
			// falls through to idle.
			CharacterTargetCtrl targetCharacter = target as CharacterTargetCtrl;
			if( targetCharacter != null && targetCharacter.GetChrCtrl() != null ) {
				CharacterCtrl enemy = targetCharacter.GetChrCtrl();
				// 距離の大きい方 候補数の多い方 を選択する
				List<SCORE_INFO> infoList = new List<SCORE_INFO>();
				// These are the candidate first moves; the same true flag is passed to every later
				// CreateInstance call.
				ManipulationNode_Move nowMove = ManipulationNode_Move.CreateInstance( owner, null, true );	// 移動先を取得

				foreach( ManipulationInfo moveInfo in nowMove.GetPositionList() ) {
					// 移動してからの移動先に制限がある場合
					if( owner.GetActionCtrl().GetStateCtrl().GetMultipleActCount() == 0 ) {
						// A second move from each first-move cell; every cell reached becomes its
						// own candidate, still tagged with the first move as its destination.
						ManipulationNode_Move nextMove = ManipulationNode_Move.CreateInstance( owner, moveInfo.position, true );
						foreach( ManipulationInfo posInfo in nextMove.GetPositionList() ) {
							SCORE_INFO info = new SCORE_INFO();
							foreach( CharacterCtrl enemyOther in chrManager.GetPartyCharacters( enemy.GetPlayerType() ) ) {
								// The sum covers the whole party, so cells far from all members
								// score higher: distances of 3 and 5 give 8.
								info.distScore += MapUtility.GetMapDistance( posInfo.position, enemyOther.GetMapPosition() );
							}

							// The count of cells reachable from the candidate cell, used only to
							// break distScore ties.
							ManipulationNode_Move added = ManipulationNode_Move.CreateInstance( owner, posInfo.position, true );

							info.selScore = added.GetPositionList().Count;
							info.fromX = ownerPosition[ 0 ];
							info.fromY = ownerPosition[ 1 ];
							// toX and toY always hold the first-move cell, so the chosen input is
							// a single step even when the route is scored two moves out.
							info.toX = moveInfo.position[ 0 ];
							info.toY = moveInfo.position[ 1 ];
							infoList.Add( info );
						}
					}else{
						SCORE_INFO info = new SCORE_INFO();
						foreach( CharacterCtrl enemyOther in chrManager.GetPartyCharacters( enemy.GetPlayerType() ) ) {
							info.distScore += MapUtility.GetMapDistance( moveInfo.position, enemyOther.GetMapPosition() );
						}

						ManipulationNode_Move added = ManipulationNode_Move.CreateInstance( owner, moveInfo.position, true );

						info.selScore = added.GetPositionList().Count;
						info.fromX = ownerPosition[ 0 ];
						info.fromY = ownerPosition[ 1 ];
						info.toX = moveInfo.position[ 0 ];
						info.toY = moveInfo.position[ 1 ];
						infoList.Add( info );
					}
				}

				if( infoList.Count > 0 ) {
					// The highest distScore wins, then the highest selScore; any remaining ties
					// keep list order because OrderBy is stable.
					List<SCORE_INFO> posList = infoList.OrderByDescending( s => s.distScore ).ThenByDescending( s => s.selScore ).ToList();
					SCORE_INFO info = posList.First();
					m_isEnd = true;
					// The direction runs from the owner's position to the first-move cell.
					CharacterDefine.CHR_ACTION_TYPE actionType = ChrUtilities.ChrUtility.ConvertToInputTypeFromPos( info.toX, info.toY, info.fromX, info.fromY );
					return ChrUtilities.ChrUtility.ConvertToInputType( actionType );
				}
			}
		}
		// With no candidates the action stays unfinished and returns an idle input.
		m_isEnd = false;

		return InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        // True only after _LeaveTarget chose a step in the latest ActionBegin.
        return m_isEnd;
	}

	private bool m_isEnd = false;
	private struct SCORE_INFO {
		/// <summary>
		/// The owner's position at scoring time, identical for every entry.
		/// </summary>
		public int fromX;
		public int fromY;
		public int toX;
		public int toY;
		/// <summary>
		/// Summed distance to each member of the enemy's party.
		/// </summary>
		public int distScore;
		/// <summary>
		/// Number of cells reachable from the scored cell.
		/// </summary>
		public int selScore;
	}
}
