/*
 * Shows an analysis window for each enemy on the field that is not yet in the user's collection.
 * Begin gathers ids from enemy and boss controllers, skipping duplicates and ids already
 * collected. It then opens one window per id in list order, and each window's close callback opens
 * the next. The event ends when no id remains.
 */
using System;
using System.Collections.Generic;

// 未登録のとき、敵ザコの詳細を表示する
public class EventNode_EnemyAnalyze : EventNode {

	public EventNode_EnemyAnalyze() {
	}

	public override void Begin() {
		base.Begin();
		DungeonScene scene = GameManager.GetInstance().GetSceneManager().GetScene() as DungeonScene;
		List<UserCollectionParam> collectionList = scene.GetUserCollectionList();

		List<Int32> idList = new List<int>();
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		List<CharacterCtrl> list = charaManager.GetEnemyCtrlList();
		foreach (CharacterCtrl chara in list) {
			int id = -1;
			if (chara is EnemyCtrl) {
				EnemyCtrl enemy = chara as EnemyCtrl;
				id = enemy.GetEnemyParam().id;
			} else if (chara is BossCtrl) {
				BossCtrl boss = chara as BossCtrl;
				id = boss.GetEnemyParam().id;
			}
			// Controllers that are neither EnemyCtrl nor BossCtrl keep id -1 and are skipped, and
			// Contains keeps a species seen twice to one window.
			if (id > 0 && !idList.Contains(id)) {
				// 敵図鑑から未登録モンスターを検索
				UserCollectionParam param = collectionList.Find(delegate (UserCollectionParam o) {
					return o.target_id == id;
				});
				if (param == null) {
					idList.Add(id);
				}
			}

		}

		_OpenWindow(idList);
	}

	private void _OpenWindow(List<Int32> idList) {
		// Reached once more after the last window closes, so an empty list both skips the windows
		// and ends the chain.
		if (idList.Count <= 0) {
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		int enemyId = idList[0];
		idList.RemoveAt(0);
		EnemyAnalyzeWindow window = EnemyAnalyzeWindow.Show(enemyId);
		window.onClose = delegate() {
			_OpenWindow(idList);
		};
	}
}
