/*
 * Slot-style item roulette shown in a balloon above a dungeon object. Initialize builds the hidden
 * balloon and saves the opening character's rotation; Start draws the item and shows four
 * scrolling icons; Update runs the spin, the stop and the finish each frame. State goes NONE,
 * START, FINISH: Start does nothing outside NONE and Update does nothing outside START. The drawn
 * item sets m_stopIndex, the icon the spin must rest on. While it spins the opening character
 * faces the object, and its rotation is restored at the end.
 */
using UnityEngine;
using DungeonMapDefine;
using SfxDefines;
using System;
using System.Collections.Generic;

public class ItemRouletteCtrl {
	/**********/
	// メンバ //
	private DungeonMapObjectCtrl m_object;
	/// <summary>
	/// Drawn in _DecideItem; null when the droppable list is empty.
	/// </summary>
	private TreasureItemRateParam m_itemParam;
	private ITEM_ROULETTE_STATE m_rouletteState;
	private GameObject m_balloonObj;
	/// <summary>
	/// The four icons created in Start, indexed the same way as m_stopIndex.
	/// </summary>
	private List<GameObject> m_texList;
	/// <summary>
	/// Set once the spin lands on the stop icon; from then on m_lerp stays frozen and m_stopTimer
	/// runs.
	/// </summary>
	private bool m_requestStop;
	/// <summary>
	/// Scroll progress from the current icon to the next, from 0 to 1.
	/// </summary>
	private float m_lerp;
	// ルーレットの回転数
	private int m_rouletteCount;
	// 止まる場所
	private int m_stopIndex;
	// 経過時間
	private float m_timer;
	// エフェクト用タイマー
	private float m_effectTimer;
	// 停止後の経過時間
	private float m_stopTimer;
	// 開けたキャラクターの元の向き
	private Quaternion m_orgRotate;
	/**********/
	// メソッド //
	// 初期化
	public void Initialize(DungeonMapObjectCtrl obj) {
		// マネージャー群
		DungeonMapObjectManager	objectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		// 親を設定
		m_object = obj;
		// 吹き出しを生成
		UnityEngine.Object fukidashi = Resources.Load("Object/Roulette/ItemRoulette");
		// 吹き出しの情報取得
		if (fukidashi != null)
		{
			// The balloon is parented to the object's model and placed 0.9 units above it.
			m_balloonObj = UnityEngine.Object.Instantiate(fukidashi,Vector3.zero, Quaternion.identity) as GameObject;
			m_balloonObj.transform.parent = m_object.GetModelCtrl().GetGameObject().transform;
			m_balloonObj.transform.localPosition = new Vector3(0f,0.9f,0f);
		}

		// 開けたキャラクターの向きを取得
		CharacterCtrl targetChr = characterManager.GetCharacterByHandle(objectManager.GetRouletteTargetChrHandle());
		if(targetChr != null) {
			// Saved so Update can restore the character's facing after the roulette.
			m_orgRotate = targetChr.GetQuaternion();
		}

		// 最初は表示しない
		m_balloonObj.SetActive (false);
		// ステート
		m_rouletteState = ITEM_ROULETTE_STATE.ITEM_ROULETTE_STATE_NONE;
	}
	// 更新 
	public void Update() {
		if(m_rouletteState == ITEM_ROULETTE_STATE.ITEM_ROULETTE_STATE_START) {
			// マネージャー群
			DungeonMapObjectManager	objectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
			CharacterManager						charactorManager = GameManager.GetInstance().GetCharacterManager();
			SfxManager							sfxManager = GameManager.GetInstance().GetSfxManager();
			CameraCtrl							cameraCtrl = GameManager.GetInstance().GetCameraManager().GetActiveCamera();

			m_timer += Time.deltaTime;
			m_effectTimer += Time.deltaTime;
			// 回転速度
			float speed = 10f*Time.deltaTime;
			// At 10 per second m_lerp wraps about every 0.1 seconds, so one icon passes every 0.1
			// seconds.
			if(!m_requestStop){
				m_lerp += speed;
			} else {
				m_stopTimer += Time.deltaTime;
			}
			if(m_lerp >= 1f){
				// restNum is the icon just before m_stopIndex, wrapping to the last icon when
				// m_stopIndex is 0.
				int restNum = (m_stopIndex-1 < 0) ? m_texList.Count -1: m_stopIndex - 1;
				// After 3 seconds the spin stops the next time it passes restNum: the count moves
				// onto m_stopIndex, and m_lerp resets to 0 and stays there. Example: m_stopIndex 2
				// gives restNum 1, so the wheel rests on icon 2.
				if (m_timer >= 3.0f && m_rouletteCount == restNum) {
					m_rouletteCount++;
					if(m_rouletteCount >= m_texList.Count) m_rouletteCount = 0;
					m_lerp = 0;
					m_requestStop = true;
					objectManager.CallShowItemList();
				} else {
					m_rouletteCount++;
					if(m_rouletteCount >= m_texList.Count) m_rouletteCount = 0;
					// Subtracting 1 instead of zeroing keeps the overshoot, so the scroll speed
					// does not depend on frame rate.
					m_lerp -=1;
				}
				// From 2.55 seconds on, the manager's StopRoulette runs once, and the 4500 effect
				// plays at the balloon on each icon step.
				if(m_timer >= 2.55) {
					// ルーレット停止は一度だけ
					if(!objectManager.IsStoppedRoulette()){
						objectManager.StopRoulette();
					}
					// アイテムストップエフェクト
					SFX_INIT_PARAM param = new SFX_INIT_PARAM();
					param.pos = m_balloonObj.transform.Find("fukidashi").position;
					param.sfxId = 4500;
					sfxManager.GenerateSfx(param, null, null);
				}
			}
			// Icon i sits at 376*(i - m_rouletteCount) minus the scroll offset, so the current
			// icon moves down from 0 toward -376 while the next rises into 0. When the last icon
			// is current, icon 0 is placed 376 above instead, which wraps the wheel: with count 3
			// and m_lerp 0.5, icon 0 is at 188 and icon 3 at -188.
			int count = 0;
			foreach (GameObject obj in m_texList){
				if (count == 0 && m_rouletteCount >= m_texList.Count -1){
					float rotValue = Mathf.Lerp(0,376,m_lerp);
					obj.transform.localPosition = Vector3.up*376 + Vector3.down*rotValue;
				} else {
					float rotValue = Mathf.Lerp(0,376,m_lerp);
					obj.transform.localPosition = Vector3.up*(376*count) + Vector3.down*376*m_rouletteCount + Vector3.down*rotValue;
				}
				count++;
			}
			// カメラのある角度で固定 //
			if(cameraCtrl != null) {
				// The balloon copies the camera's rotation so it keeps facing the screen. If the
				// camera object has no Camera, the rest of the frame, including the finish check
				// below, is skipped.
				Camera camera = cameraCtrl.GetCamera();
				if(camera == null) {
					return;
				}
				if (m_balloonObj != null)
				{
					m_balloonObj.transform.rotation = camera.transform.rotation;
				}
			}

			CharacterCtrl targetChr = charactorManager.GetCharacterByHandle(objectManager.GetRouletteTargetChrHandle());
			// m_stopTimer grows only after the stop, so FINISH comes 1.5 seconds after the wheel
			// lands.
			if(m_stopTimer >= 1.5f) {
				m_rouletteState = ITEM_ROULETTE_STATE.ITEM_ROULETTE_STATE_FINISH;
				//1.5秒後に、向きを戻す。
				if(targetChr != null) {
					targetChr.SetQuaternion(m_orgRotate);
				}

			} else {
				// Until then the opening character is turned toward the object every frame.
				if(targetChr != null) {
				// 対象のキャラクターを宝箱に向ける
					Vector3 direction = m_object.GetPosition() - targetChr.GetPosition();
					targetChr.SetQuaternion(Quaternion.LookRotation(direction));
				}
			}
		}
	}
	// 破棄
	public void Destroy() {
		// アイテムルーレット
		if(m_balloonObj != null){
			UnityEngine.Object.Destroy(m_balloonObj);
			m_balloonObj = null;
		}
	}
	// ルーレットを開始
	public void Start() {
		// Only the first call does anything; later calls, including calls after FINISH, are
		// ignored.
		if(m_rouletteState == DungeonMapDefine.ITEM_ROULETTE_STATE.ITEM_ROULETTE_STATE_NONE) {
			// マネージャー群
			GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
			DungeonMapObjectManager	objectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
			CharacterManager	characterManager = GameManager.GetInstance().GetCharacterManager();

			BattleUIManager battleUIManager = GameManager.GetInstance().GetBattleUIManager();
			battleUIManager.SetCutInSkillActive(false);

			m_rouletteState = ITEM_ROULETTE_STATE.ITEM_ROULETTE_STATE_START;

			// アイテム抽選
			_DecideItem();

			// カメラの変更
			CameraCtrl cameraCtrl = GameManager.GetInstance().GetCameraManager().GetActiveCamera();
			if(cameraCtrl != null) {
				// The return camera is saved only when the view is not already roulette view, so
				// an earlier return point is kept.
				if (cameraCtrl.GetCameraType () != GameDefines.CAMERA_TYPE.CAMERA_TYPE_ITEM_ROULETTE) {
					// 戻り地点を作っておく
					objectManager.SetReturnCameraType (cameraCtrl.GetCameraType ());
				}

				CharacterCtrl targetCtrl = characterManager.GetCharacterByHandle(objectManager.GetRouletteTargetChrHandle());
				if (targetCtrl != null) {
					// The camera switches to roulette view only when the opener is this side's own
					// hero.
					if(battleData.GetPlayerType() == targetCtrl.GetPlayerType() &&
					   targetCtrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) {
						// 自プレイヤーのキャラだった時のみカメラ演出
						cameraCtrl.SetCameraType(GameDefines.CAMERA_TYPE.CAMERA_TYPE_ITEM_ROULETTE,false);
					}
				}
			}
			// 吹き出しを表示
			m_balloonObj.SetActive(true);

			// アイコンを並べる: one a slot of m_stopIndex, in its order (equipment, money and recipes,
			// items, stones), under the balloon, which takes them with it when it is destroyed.
			m_texList = new List<GameObject>();
			GameObject fukidashiObj = m_balloonObj.transform.Find("fukidashi").gameObject;
			GameObject itemPrefab = Resources.Load(GameDefines.Constants.ITEM_ROULLETE_ITEM_PATH) as GameObject;
			foreach (string iconPath in new string[] { GameDefines.Constants.ITEM_ROULLETE_ICON_EQUIP_PATH, GameDefines.Constants.ITEM_ROULLETE_ICON_SP_PATH, GameDefines.Constants.ITEM_ROULLETE_ICON_ITEM_PATH, GameDefines.Constants.ITEM_ROULLETE_ICON_ELEMENT_PATH }) {
				GameObject icon = NGUITools.AddChild(fukidashiObj, itemPrefab);
				icon.GetComponentInChildren<UITexture>().mainTexture = Resources.Load<Texture>(iconPath);
				m_texList.Add(icon);
			}
		}
	}
	// アイテムを決定
	private void _DecideItem() {
		// マネージャー群
		SceneManager			sceneManager				= GameManager.GetInstance().GetSceneManager();

		DungeonScene scene = (sceneManager.GetScene() as DungeonScene);

		// 総計確率を算出
		int totalRate = 0;
		// The group comes from the object; EggObjectCtrl takes it from its egg parameters.
		int treasureGroupId = m_object.GetTreasureItemGroupId();
		List<TreasureItemRateParam> itemRateParamList =
			scene.GetDroppableTreasureItemRateList(treasureGroupId);


		foreach(TreasureItemRateParam param in itemRateParamList){
			totalRate += param.rate;
		}

		// 確率でソート //
		itemRateParamList.Sort(delegate(TreasureItemRateParam paramA,TreasureItemRateParam paramB){
			return paramA.rate - paramB.rate;
		});
		// Sorted ascending by rate and then reversed, so the highest rates come first in the draw.
		itemRateParamList.Reverse();

		// 抽選
		int random = FSRandom.Range(0,totalRate);
		// Weighted draw: the first entry whose running sum exceeds random wins. Example: rates 50,
		// 30 and 20 (total 100) with random 65 give sums 50 and then 80, so the 30-rate entry is
		// picked. If no sum exceeds it, the last entry stays selected; with an empty list the
		// result is null.
		int rateSum = 0;
		TreasureItemRateParam resultParam = null;
		foreach(TreasureItemRateParam param in itemRateParamList){
			rateSum += param.rate;
			resultParam = param;
			if(random < rateSum){
				break;
			}
		}
		m_itemParam = resultParam;
		if(m_itemParam != null){
			// Any other type, or a null result, leaves m_stopIndex at its current value.
			switch((TREASURE_ITEM_TYPE)m_itemParam.treasure_item_type){
			case TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ITEM:
			{
				m_stopIndex = 2;
				break;
			}
			case TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_WEAPON:
			{
				m_stopIndex = 0;
				break;
			}
			case TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ARMOR:
			{
				m_stopIndex = 0;
				break;
			}
			case TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_STONE:
			{
				m_stopIndex = 3;
				break;
			}
			case TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_MONEY:
			{
				m_stopIndex = 1;
				break;
			}
			case TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_RECIPE:
			{
				m_stopIndex = 1;
				break;
			}
			}
		}
	}
	// スタートしているかのフラグ //
	public bool IsStart() {
		// True in both START and FINISH, while IsInRoulette is true only during START.
		return !(m_rouletteState == DungeonMapDefine.ITEM_ROULETTE_STATE.ITEM_ROULETTE_STATE_NONE);
	}
		
	public bool IsInRoulette()
	{
		return ( ( m_rouletteState != DungeonMapDefine.ITEM_ROULETTE_STATE.ITEM_ROULETTE_STATE_NONE ) &&
				(m_rouletteState != DungeonMapDefine.ITEM_ROULETTE_STATE.ITEM_ROULETTE_STATE_FINISH ) );
	}
	
	// 終わり
	public bool IsFinish() {
		return m_rouletteState == DungeonMapDefine.ITEM_ROULETTE_STATE.ITEM_ROULETTE_STATE_FINISH;
	}
	
	// どのアイテムが抽選されたか。
	public TreasureItemRateParam GetItemParam() {
		return m_itemParam;
	}

}
