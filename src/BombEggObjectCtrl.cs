/*
 * Egg object that explodes after a random number of turns or hits, slides one tile away from
 * whoever hits it, and when destroyed deals the damage pattern from its ChickenParam around its
 * tile. Initialize sets the two budgets; OnTurnNext and OnDamage count them down and call
 * RequestDestroy when either reaches zero. Destroy then runs _Explode before the base destroy. A
 * hit that starts a knockback changes the map position at once, and Update and _UpdateMove slide
 * the model there while IsInAction reports true.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDefines;
using DungeonMapDefine;
using CharacterDefine;
using DamageDefines;
using BattlePointIdDefines;
using SfxDefines;

public class BombEggObjectCtrl : DungeonMapObjectCtrl {
	
	/**********/
	// メンバ //

	// 爆発までの残りターン数
	private int m_remineExplodeTurn;
	// 爆発までの残り攻撃回数
	private int m_remineExplodeAttackCount;
	// ボムの情報。爆発するチキン情報
	private ChickenParam m_chickenParam;
	// ダメージを食らった時の情報。
	private DAMAGE_INFO m_damageInfo;
	// ノックバック処理用
	private Vector3 m_knockBackLength;
	/// <summary>
	/// World position the slide ends at; the model snaps here when the slide finishes.
	/// </summary>
	private Vector3 m_knockBackPlanPosition;
	/// <summary>
	/// Distance travelled so far in the current slide, summed from each frame's step and compared
	/// with the length of m_knockBackLength.
	/// </summary>
	private Vector3 m_knockBackVelocity;
	/// <summary>
	/// Goes NONE, then WAIT on a knockback hit, then FINISH when the slide arrives, then back to
	/// NONE on the next Update.
	/// </summary>
	private OBJECT_KNOCK_BACK_STATE m_knockBackState;
	/**********/
	// メソッド //

	// 初期化
	public void Initialize(int[] mapPosition, int handle, ChickenParam chickenParam) {
		m_chickenParam = chickenParam;
		// Both budgets are drawn once from the param's min/max pair, with max+1 passed as the
		// upper argument, and are never reset afterwards.
		m_remineExplodeTurn = FSRandom.Range(m_chickenParam.explode_turn_min,
			m_chickenParam.explode_turn_max+1);
		m_remineExplodeAttackCount = FSRandom.Range(m_chickenParam.explode_attack_count_min,
			m_chickenParam.explode_attack_count_max+1);

		DUNGEON_MAP_OBJECT_INIT_PARAM initParam = new DUNGEON_MAP_OBJECT_INIT_PARAM();
		initParam.handle = handle;
		initParam.mapPosition = new int[]{mapPosition[0],mapPosition[1]};
		initParam.modelFileName = "obj3010800";
		initParam.textureFileName = "obj3010800";
		initParam.animatorFileName = "EggAnimationController";
		base.Initialize(initParam);
		// The model starts on the "Stop" clip; OnDamage switches it to "Move" and Update sets
		// "Stop" again when the slide ends.
		GetModelCtrl().GetAnimatorCtrl().PlayAnime("Stop");
	}

	// 更新
	public override void Update() {
		// The state is copied to a local so _UpdateMove can change it by ref, and it is written
		// back after the switch.
		OBJECT_KNOCK_BACK_STATE knockBackState = m_knockBackState;
		switch(knockBackState) {
		case OBJECT_KNOCK_BACK_STATE.OBJECT_KNOCK_BACK_STATE_NONE:
			{
				break;
			}
		case OBJECT_KNOCK_BACK_STATE.OBJECT_KNOCK_BACK_STATE_WAIT:
			{
				_UpdateMove(ref knockBackState);
				break;
			}
		case OBJECT_KNOCK_BACK_STATE.OBJECT_KNOCK_BACK_STATE_FINISH:
			{
				// FINISH lasts one frame. Going back to NONE lets IsInAction report false and
				// allows another knockback.
				knockBackState = OBJECT_KNOCK_BACK_STATE.OBJECT_KNOCK_BACK_STATE_NONE;
				GetModelCtrl().GetAnimatorCtrl().SetTrigger("Stop");
				break;
			}
		}
		m_knockBackState = knockBackState;

		base.Update();
	}
	
	// ターン進行
	public override void OnTurnNext() {
		// This and OnDamage can each end the egg; both go through RequestDestroy, and Destroy runs
		// the explosion.
		m_remineExplodeTurn--;
		if(m_remineExplodeTurn <= 0){
			RequestDestroy ();
		}
	}

	// ダメージを与える
	public override void OnDamage(DAMAGE_INFO info) {
		// 主導権をカウント + ボムの攻撃で倒せる数を減らす
		CharacterManager charactorManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl activeChr = charactorManager.GetCharacterByHandle(info.chrHandle);
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		if (activeChr != null) {
			battleData.AddBattlePoint (BATTLE_POINT_ID.ID_ATTACK_BOMB_EGG, activeChr.GetPlayerType (), activeChr.GetHeroType ());
		}
		// The hit that uses up the budget skips knockback and is not stored in m_damageInfo, so
		// _Explode reads the attacker from the last hit stored below.
		m_remineExplodeAttackCount--;
		if(m_remineExplodeAttackCount <= 0){
			RequestDestroy();
			base.OnDamage(info);
			return;
		}
		// Kept so _Explode can measure the attacker's distance from the egg.
		m_damageInfo = info;
		// ターンごとの挙動 + 爆発処理用の情報受け取り
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		// Knockback happens only for direct hits (trap type NONE), so blast damage from _Explode
		// never moves an egg. It also waits until the current slide is over.
		if (info.trapType == DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_NONE && m_knockBackState == DungeonMapDefine.OBJECT_KNOCK_BACK_STATE.OBJECT_KNOCK_BACK_STATE_NONE) {
			int[] fromPos = GetMapPosition ();
			// プレイヤーがたたいてかつ移動できるとき
			if(activeChr == null) return;
			// Reached only with a known attacker; a null attacker returned just above, before
			// base.OnDamage.
			int[] toPos = activeChr.GetMapPosition();
			Vector3 fromPoint = new Vector3((float)fromPos[0],0.0f,(float)fromPos[1]);
			// Each axis takes the sign of egg minus attacker, which pushes away from the attacker,
			// diagonally when both axes differ. Example: egg (5,5) and attacker (4,6) give xDir 1
			// and zDir -1, so the target is (6,4).
			int xDir = 0;
			int zDir = 0;
			if(fromPos[0] > toPos[0]) xDir = 1;
			else if (fromPos[0] < toPos[0]) xDir = -1;
			if(fromPos[1] > toPos[1]) zDir = 1;
			else if (fromPos[1] < toPos[1]) zDir = -1;
			// If the target tile is not walkable the egg stays put and only the damage effect
			// plays.
			if(dungeonMap.IsAbleToWalk(fromPos[0],fromPos[1],fromPos[0]+xDir,fromPos[1]+zDir,null,true)){
				fromPos[0] += xDir;
				fromPos[1] += zDir;
				// The logical tile changes at once; the model catches up over the next frames in
				// _UpdateMove.
				SetMapPosition(fromPos);
				m_knockBackPlanPosition = new Vector3((float)fromPos[0],0.0f,(float)fromPos[1]);
				// Step vector from the old tile to the new one, passed through SetY0W0, which
				// _UpdateMove slides along.
				m_knockBackLength = VectorUtility.VectorEx.SetY0W0(m_knockBackPlanPosition - fromPoint);
				m_knockBackVelocity = Vector3.zero;
				m_knockBackState = OBJECT_KNOCK_BACK_STATE.OBJECT_KNOCK_BACK_STATE_WAIT;
				GetModelCtrl().GetAnimatorCtrl().SetTrigger("Move");
			}
		}
		// ダメージ演出
		base.OnDamage(info);
	}

	// 破棄
	public override void Destroy() {
		// 爆発
		_Explode();
		// 親の機能を呼び出し
		base.Destroy();
	}

	// 爆発
	private void _Explode() {
		// マネージャー群取得
		SfxManager			sfxManager				= GameManager.GetInstance().GetSfxManager();
		CharacterManager	charactorManager	= GameManager.GetInstance().GetCharacterManager();
		DamageManager		damageManager			= GameManager.GetInstance().GetDamageManager();
		ParameterManager	parameterManager	= GameManager.GetInstance().GetParamManager();
		DungeonMapCtrl		dungeonMap			= GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		// ダメージ
		int damageId = m_chickenParam.damage_id;
		int[] bombPos = GetMapPosition();
		
		// Each DamageParam in the recursive list is one hit tile, given as an offset from the egg.
		List<DamageParam> damageParamList = parameterManager.GetDamageParamListRecursive(damageId);
		CharacterCtrl activeChr = charactorManager.GetCharacterByHandle(m_damageInfo.chrHandle);
		foreach(DamageParam damageParam in damageParamList){
			// ダメージ情報初期化
			DAMAGE_INFO damageInfo = new DAMAGE_INFO();
			if(activeChr != null){
				// RANGE_BOM when the last stored attacker is more than one tile away on either
				// axis, and BOM when it is within the surrounding 3x3. With no attacker the trap
				// type keeps its default.
				if(Mathf.Abs(activeChr.GetMapPosition()[0] - GetMapPosition()[0]) > 1 || Mathf.Abs(activeChr.GetMapPosition()[1] - GetMapPosition()[1]) >1) {
					damageInfo.trapType = DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_RANGE_BOM;
				} else {
					damageInfo.trapType = DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_BOM;
				}
			}
			// The blast belongs to no character: handle -1 and player type NONE.
			damageInfo.chrHandle = -1;
			damageInfo.damageHitType = DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY;
			damageInfo.damageType = DAMAGE_TYPE.DAMAGE_TYPE_NORMAL;
			damageInfo.groupType = GROUP_TYPE.GROUP_TYPE_NONE;
			damageInfo.hit = 100;
			damageInfo.playerType = PLAYER_TYPE.PLAYER_TYPE_NONE;
			damageInfo.sfxId = damageParam.sfx_id;
			damageInfo.damageSfxId = damageParam.damage_sfx_id;
			damageInfo.spEffectId = damageParam.speffect_id;
			damageInfo.damageCalcType = damageParam.calc_type;
			damageInfo.value = damageParam.value;
			int[] damagePos = new int[2];
			int offsetX = damageParam.offset_x;
			int offsetZ = damageParam.offset_z;
			// Example: an egg at (4,7) with offset (-1,2) hits tile (3,9).
			damagePos[0] = bombPos[0] + offsetX;
			damagePos[1] = bombPos[1] + offsetZ;
			damageInfo.mapPosition = damagePos;
			// 壁をぶち抜いて攻撃しないようにしたい。幅はみ出しをぬく //
			int mapWidth = dungeonMap.GetWidth();
			int mapHeight = dungeonMap.GetHeight();

			// A tile gets damage and an effect only when it lies inside the map and IsAbleToWalk
			// allows the path from the egg's tile to it.
			if(damagePos[0] >= 0 && damagePos[0] < mapWidth &&
				damagePos[1] >= 0 && damagePos[1] < mapHeight && 
				dungeonMap.IsAbleToWalk(bombPos[0],bombPos[1],damagePos[0],damagePos[1],true,false,true)){
				damageManager.GenerateDamage(damageInfo);

				// 演出 //
				// 爆発エフェクト
				if (m_chickenParam.explode_sfx_id > 0) {
					// An explode_sfx_id of zero or less means no effect, but damage is still
					// dealt.
					SFX_INIT_PARAM init = new SFX_INIT_PARAM ();
					init.pos = new Vector3 ((float)damagePos [0], 0f, (float)damagePos [1]);
					init.sfxId = m_chickenParam.explode_sfx_id;
					sfxManager.GenerateSfx (init, null, null);
				}
			}
		}	
	}

	// ノックバック処理
	private void _UpdateMove(ref OBJECT_KNOCK_BACK_STATE knockBackState) {
		Vector3 pos = GetPosition();
		// The step is m_knockBackLength / 0.2 per second, so a slide lasts about 0.2 seconds
		// whatever its length. Example: a one-tile slide at 60 fps moves about 0.083 per frame and
		// ends after 12 frames.
		Vector3 delta = m_knockBackLength/0.2f*Time.deltaTime;
		m_knockBackVelocity += delta;
		Vector3 nextPos = pos + delta;
		// Once the summed steps reach the full length, the model snaps to the planned position, so
		// the last step cannot overshoot.
		if(m_knockBackVelocity.magnitude >= m_knockBackLength.magnitude){
			nextPos = m_knockBackPlanPosition;
			knockBackState = OBJECT_KNOCK_BACK_STATE.OBJECT_KNOCK_BACK_STATE_FINISH;
		}
		SetPosition(nextPos);
	}

	public override bool IsInAction() {
		// True during WAIT and during the one-frame FINISH.
		if (m_knockBackState != OBJECT_KNOCK_BACK_STATE.OBJECT_KNOCK_BACK_STATE_NONE) {
			return true;
		}

		return false;
	}

}
