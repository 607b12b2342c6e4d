/*
 * Jail cage holding a hero model, which opens when hit while the dungeon map manager holds a jail
 * key. OnDamage checks the key and calls OnEffect, which spends the key and queues an
 * EventNode_OpenJail for this cage. OpenGate plays the open animation, points the camera at the
 * cage and marks the hero as rescued in the dungeon data. The cage always blocks movement.
 */
using UnityEngine;
using DungeonMapDefine;
using DamageDefines;

public class JailCageObjectCtrl : DungeonMapObjectCtrl {
	/**********/
	// メンバ //

	// ヒーローモデル
	private HeroModel m_heroModel;
	// ヒーローID
	private int m_heroId;
	/**********/
	// メソッド //
	
	// 初期化
	public void Initialize(DUNGEON_MAP_OBJECT_INIT_PARAM initParam, int jailHeroId){
		// ヒーローID
		m_heroId = jailHeroId;
		
		// ヒーローモデルを生成
		m_heroModel = new HeroModel();
		HeroModelInfo heroModelInfo = new HeroModelInfo();
		heroModelInfo.heroId = jailHeroId;
		// The hero model is separate from the cage's own model. It is placed on the cage tile and
		// destroyed in Destroy before the base.
		m_heroModel.Initialize(heroModelInfo, false, null, "Character");
		m_heroModel.Start();
		m_heroModel.SetPosition(new Vector3((float)initParam.mapPosition[0], 0f,(float)initParam.mapPosition[1]));
		
		// 親クラスの初期化
		base.Initialize(initParam);
	}
	
	// 破棄
	public override void Destroy() {
		// ヒーローモデルを破棄
		m_heroModel.Destroy();
		// 親クラスの破棄
		base.Destroy();
	}
	
	// 更新
	public override void Update() {
		// 親の機能を呼び出し
		base.Update();
	}
	
	// たたいた時の効果	
	public override void OnDamage(DAMAGE_INFO info) {
		DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
		CharacterManager characterManager = 
			GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl triggerChr = 
			characterManager.GetCharacterByHandle(info.chrHandle);
		// キー所持していなかったら飛ばす
		if( !dungeonMapManager.IsRceiveJailKey() ) 
		{
			// Without the jail key a hit does nothing, not even the base damage effect.
			return;
		}
		
		// キーを所持していたら開錠 //
		OnEffect(triggerChr);
	}

	// 乗った時の効果
	public override void OnEffect(CharacterCtrl triggerChr) {
		// Spends the key without checking it; in this class the check happens in OnDamage.
		if(triggerChr == null) {
			return;
		}
		DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
		dungeonMapManager.UseJailKey();

		// 開く処理をイベントによるものに変更
		BattleStateManager battleState = GameManager.GetInstance().GetBattleStateManager();		
		EventNode_OpenJail eventNode = new EventNode_OpenJail ();
		eventNode.SetJailObject (this);
		battleState.AddEvent (eventNode);
				
	}

	// ヒーローモデルを取得
	public HeroModel GetHeroModel() {
		return m_heroModel;
	}

	// ゲート
	public void OpenGate(){
		GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData();
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
		
		ObjectModelCtrl modelCtrl = GetModelCtrl();
		ObjectAnimatorCtrl animatorCtrl = modelCtrl.GetAnimatorCtrl();
		animatorCtrl.PlayAnime("Open");
		cameraManager.SetTarget(GetTargetCtrl());
		// Records the rescue under m_heroId in the dungeon data.
		dungeonData.RescueHero(m_heroId);
	}

	public int GetHeroId(){
		return m_heroId;
	}

	// 移動可能か
	public override bool IsAbleToMove() {
		return false;
	}
}
