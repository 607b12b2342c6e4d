/*
 * Revives the owner's whole party at rate 1 when the effect begins. Living members are revived
 * where they are. Dead members are moved to a free tile near the party's player character,
 * searched first within one tile and then within two, and they stay dead if no tile is free.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpEffect_AllRecovery : SpEffectNode {
	// 初期化。
	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl owner = GetOwner();
		CharacterCtrl player = chrMgr.GetPlayerCtrl(owner.GetPlayerType());

		List<CharacterCtrl> charas = chrMgr.GetPartyCharactersDeadOrAlive(owner.GetPlayerType());
		foreach( CharacterCtrl chara in charas ) {
			if( chara.IsDead()) {
				// リスポーン専用の場所に座標変更。
				int[] playerPos = player.GetMapPosition();
				
				int[] pos = null;
				pos = _GetRequestPosition (playerPos[0], playerPos[1], 1);
				if(pos == null) {
					pos = _GetRequestPosition (playerPos[0], playerPos[1], 2);
				}
				if(pos != null) {
					chara.Reborn(1f);
					
					chara.SetPosition( new Vector3(pos[0], 0f, pos[1]) );
					chara.SetMapPosition(pos);
				}
			}
			else {
				chara.Reborn(1f);
			}
		}
		
		
		base.BeginSpEffect(triggerChr);
	}
	
	// 情報を渡された座標から入れ子が「range」で開いている座標をランダムに取得。
	private int[] _GetRequestPosition(int x, int y, int range)
	{
		CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();
		DungeonMapManager dungeonMapMgr = GameManager.GetInstance().GetDungeonMapManager();
		
		DungeonMapCtrl map = dungeonMapMgr.GetActiveMap();
		
		// 位置設定。
		List<int[]> reqPos = new List<int[]>();
		for(int i = -range; i <= range; ++i) {
			for(int j = -range; j <= range; ++j) {
				if (map.GetMapPanel(x + i, y + j) != null) {
					if ( chrMgr.GetCharacterByPosition(x + i, y + j) == null) {
						reqPos.Add (new int[] {x + i, y + j});
					}
				}
			}
		}
		
		if(reqPos.Count > 0) {
			return reqPos[FSRandom.Range(0, reqPos.Count)];
		}
		
		return null;
	}
	
	// 更新するとき
	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}
	
	// 終了するとき
	public override void EndSpEffect()
	{
		base.EndSpEffect ();
	}
}
