/*
 * Opens a dungeon treasure box and shows the item it drops. Begin ends the event if the box handle
 * does not resolve; otherwise it starts _GetItem. _GetItem points the camera at the box, plays its
 * hit animation, sound and an effect, and picks one item by weighted random draw. After a second
 * it shows the item, releases the camera, waits 3.3 seconds, destroys the box and ends the event.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

// ダンジョンマップの宝箱開ける処理
public class EventNode_DungeonTreasureBox : EventNode {
	private int m_handle;

	public EventNode_DungeonTreasureBox() {
	}

	public override void Begin() {
		CoroutineManager coroutine    = GameManager.GetInstance().GetCoroutineManager();
        DungeonMapObjectManager objectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
		DungeonMapObjectCtrl ctrl     = objectManager.GetObjectByHandle(m_handle);

        if (ctrl == null) {
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		coroutine.StartCoroutine(_GetItem());

		base.Begin();
	}

	public void SetObjectHandle(int handle) {
		m_handle = handle;
	}

	public override void Update() {
		base.Update();
	}

	private IEnumerator _GetItem() {

		// If an EventNode_MultiDead is queued in the battle event list, opening waits 3 seconds,
		// the same length that node's multi-kill presentation holds.
		bool isMultiDeadEvent = BattleStateManager.GetInstance ().GetEventList ().Exists ( x => x is EventNode_MultiDead );
		if( isMultiDeadEvent ){
			yield return new WaitForSeconds( 3.0f );
		}


		SfxManager sfxManager              = GameManager.GetInstance().GetSfxManager();
		DungeonMapObjectManager objManager = GameManager.GetInstance().GetDungeonMapObjectManager();
		DungeonMapObjectCtrl objectCtrl    = objManager.GetObjectByHandle(m_handle);
		SoundManager soundManager          = GameManager.GetInstance().GetSoundManager();
		CameraManager cameraManager        = GameManager.GetInstance().GetCameraManager();
		SceneManager sceneManager          = GameManager.GetInstance().GetSceneManager();
		DungeonScene dungeonScene          = sceneManager.GetScene() as DungeonScene;

		cameraManager.SetTarget(objectCtrl.GetTargetCtrl());
		objectCtrl.GetModelCtrl().GetAnimatorCtrl().PlayAnime("Idle");
		objectCtrl.GetModelCtrl().GetAnimatorCtrl().SetTrigger("Damage");
		soundManager.GenerateSE(111, 0, false);

		GameObject obj = objectCtrl.GetModelCtrl().GetGameObject();
		// The search includes inactive children and the box itself; the break below attaches the
		// effect only to the first object with that name.
		Transform[] children = obj.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in children) {
			if (t.name == "Chest_Mob_body") {
				SfxDefines.SFX_INIT_PARAM sfxInitParam;
				sfxInitParam = new SfxDefines.SFX_INIT_PARAM();
				sfxInitParam.sfxId    = 9100;
				SfxCtrl sfxCtrl = sfxManager.GenerateSfx(sfxInitParam, null);
				sfxCtrl.SetParent(t);
				break;
			}
		}

		// ドロップ率を加味して落とすアイテムを決める
		int rateSum = 0;
		int groupId = objectCtrl.GetTreasureItemGroupId();
		// rateSum is the total weight of every droppable item in the box's group.
		List<TreasureItemRateParam> paramList = dungeonScene.GetDroppableTreasureItemRateList(groupId);
		foreach (TreasureItemRateParam param in paramList) {
			rateSum += param.rate;
		}

		// 確率の高い順に並び変える
		paramList.Sort(delegate(TreasureItemRateParam a, TreasureItemRateParam b) {
			// Subtracting rates sorts ascending, so the Reverse below gives highest rate first;
			// items with equal rates may come in any order.
			return a.rate - b.rate;
		});
		paramList.Reverse();

		// 乱数で取得するアイテムを格納する
		int rand = FSRandom.Range(0, rateSum);
		int currentRate = 0;
		TreasureItemRateParam resultParam = null;
		// Cumulative draw: with rates 50, 30 and 20 (sum 100) and rand 65, the running totals are
		// 50 and then 80, so the loop stops on the second item; if rand is not below any total,
		// the last item is kept.
		foreach (TreasureItemRateParam param in paramList) {
			currentRate += param.rate;
			resultParam = param;
			if (rand < currentRate) {
				break;
			}
		}

		List<TreasureItemRateParam> resItemList = new List<TreasureItemRateParam>();
		// With an empty list resultParam stays null, and ShowItem receives a one-element list
		// holding null.
		resItemList.Add(resultParam);

		// ここから表示実行
		yield return new WaitForSeconds(1);
		SfxDefines.SFX_INIT_PARAM initParam;
		initParam          = new SfxDefines.SFX_INIT_PARAM();
		initParam.sfxId    = 36700;
		initParam.pos      = objectCtrl.GetPosition();
		sfxManager.GenerateSfx(initParam, null );
		objManager.ShowItem(resItemList);

		soundManager.GenerateSE(255, 0, false);

		// The camera is released before the 3.3-second wait, so it no longer follows the box while
		// the item is on screen.
		cameraManager.SetTarget(null);

		yield return new WaitForSeconds( 3.3f );
		objectCtrl.RequestDestroy();
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		yield return 0;
	}
}
