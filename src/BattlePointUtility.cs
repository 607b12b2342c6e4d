using UnityEngine;
using CharacterDefine;

/// <summary>
/// アリーナのポイント表示に使うユーティリティクラスです。
/// </summary>
public class BattlePointUtility {

	/// <summary>
	/// アリーナの戦力値の比較ロジックを行います。
	/// 戦力値が同じであれば、HP割合を取ることで差異を明確化しています。
	/// </summary>
	/// <param name="playerType1">基準のプレイヤ種別</param>
	/// <param name="point1">基準となる戦力値</param>
	/// <param name="playerType2">比較対象のプレイヤ種別</param>
	/// <param name="point2">比較対象の戦力値</param>
	/// <returns>基準が上回れば1、下回れば-1、それ以外は0</returns>
	public static int CompareTo(PLAYER_TYPE playerType1, int point1, PLAYER_TYPE playerType2, int point2) {
		// Higher strength wins outright; party HP rate only breaks ties.
		if (point1 > point2) return 1;
		else if (point1 == point2) {
			CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
			double rate1 = characterManager.GetPartyHpRate(playerType1);
			double rate2 = characterManager.GetPartyHpRate(playerType2);
			// On equal strength and equal HP rate the result is 0; a lower rate for the base side
			// yields -1.
			if (rate1 > rate2) return 1;
			else if (rate1 < rate2) return -1;
			else return 0;
		} else return -1;
	}
}
