/*
 * Throwable pickup that always faces the camera and bobs up and down. Stepping on it queues an
 * EventNode_ObjectUse. Objects with ID 100, 200 or 300 can also be hit by bullets, and such a hit
 * plays ObjectEffect for the attacker once.
 */
using UnityEngine;
using DamageDefines;

public class ThrrowObjectCtrl : DungeonMapObjectCtrl {

	private int frameCnt;
	private bool m_isEffect = false;

	public override void Initialize(DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam){
		base.Initialize(initParam);
	}

	// 更新
	public override void Update() {

		//常にカメラに向かせる
		CameraManager	cameraManager = GameManager.GetInstance().GetCameraManager();
		Quaternion	quat	= cameraManager.GetActiveCamera().GetQuaternion();
		Vector3 euler = quat.eulerAngles;
		// Only the camera's yaw is used, turned by 180 degrees, so the object stays upright and
		// faces the camera.
		Quaternion qt2 = Quaternion.Euler(0.0f,euler.y+180.0f, 0.0f);
		SetQuaternion(qt2);
		
		//フレーム数をカウントアップし、　10000でループする。
		frameCnt++;
		// 10000 is a multiple of 200, so the bob cycle carries on smoothly across the wrap.
		if(10000 <= frameCnt){
			frameCnt = 0;
		}
		
		/**フレーム数を用いて、上下運動*/
		if(frameCnt%2==0){ 
			// On even frames a sine of frameCnt % 200, scaled by 0.005, is added to the model
			// position, which gives one up-and-down cycle every 200 frames.
			float iFrame = Mathf.Sin(Mathf.PI * 2 * (frameCnt % 200) / (float)(200 - 1));
			
			//上下運動
			if(base.GetModelCtrl().GetGameObject() != null) {
				FSiTween.MoveAdd(base.GetModelCtrl().GetGameObject(), new Vector3(0f, (float)(0.005f * iFrame), 0f), 0.0f);
			}
		}
		
		// 親の機能を呼び出し
		base.Update();
	}
	
	//投げた側に攻撃力追加
	public override void OnDamage(DAMAGE_INFO info) {

		// Other IDs ignore hits entirely, and base.OnDamage is not called for any ID.
		switch (GetObjectId())
		{
		case 100:
		case 200:
		case 300:
			if (!m_isEffect)	// 万が一、衝突後のダメージ検出がうごいてくれていたら、エフェクトだけはもう一度おこると、エラーがでるため、１度だけに制限することとした。
			{
				CharacterManager charactorManager = GameManager.GetInstance().GetCharacterManager();
				CharacterCtrl activeChr = charactorManager.GetCharacter(info.chrHandle);
				//ボーナス加算はイベントで使用できないため、現在は奥義ポイントの減少の演出のみを再生
				m_isEffect = true;
				ObjectEffect(activeChr,info.mapPosition, true);
			}
			break;
		}
	}
	
	// 乗った時の効果
	public override void OnEffect(CharacterCtrl triggerChr) 
	{
		//アイテム使用イベント
		BattleStateManager		battleStateManager	= GameManager.GetInstance().GetBattleStateManager();		
		EventNode_ObjectUse	eventNode	= new EventNode_ObjectUse();
		// The event carries the stepping character and this object's handle, at priority 100.
		eventNode.SetChrHandle(triggerChr.GetChrHandle());
		eventNode.SetObjectHandle(GetHandle());
		eventNode.SetPriority(100);
		battleStateManager.AddEvent(eventNode);
		
	}
	
	// 移動可能か
	public override bool IsAbleToMove() {
		return true;
	}

	// 弾から攻撃受けるか
	public override bool IsCollideBullet() {
		switch (GetObjectId ())
		{
		case 100:
		case 200:
		case 300:
			return true;
		default:
			return false;
		}
	}
}
