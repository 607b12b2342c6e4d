/*
 * Shows help pages from the tutorial parameter table for a scene, dungeon and stage, and remembers
 * which ones were shown. Entries are fetched from the ParameterManager on each call. CheckRead is
 * the show-once path: it checks a saved bool keyed by scene, dungeon and stage, and sets it only
 * when the help window calls back. ShowHelp shows without that check, and
 * GetVisibleTutorialParamList lists entries whose key is already set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// ヘルプの管理
/// </summary>
public class HelpManager
{
	public HelpManager()
	{

	}


	public List<TutorialParam> GetTutorialParamList()
	{
		return GameManager.GetInstance().GetParamManager().GetTutorialParamList();
	}

	public List<TutorialParam> GetVisibleTutorialParamList()
	{
		List<TutorialParam> result = new List<TutorialParam>();
		List<TutorialParam> list = GameManager.GetInstance().GetParamManager().GetTutorialParamList();
		foreach (var item in list) {
			string key = _GetKey(item.scene, item.dungeon_id, item.dungeon_stage_id);
			if (SaveDataUtility.GetBool(key, false)) {
				result.Add(item);
			}
		}
		return result;
	}

	public void Initialize()
	{
	}


	/// <summary>
	/// Every skip path calls endCallback at once, so callers can chain on it whether or not help
	/// appears.
	/// </summary>
	public void CheckRead(HelpDefine.SCENE_TYPE sceneType, int dungeonId=0, int stageId=0, Action endCallback=null, float wait=1f)
	{
		// チュートリアルウィンドウ表示中ならスルー
		if (TutorialWindow.GetInstance() != null) {
			if (endCallback != null) {
				endCallback();
			}
			return;
		}

		// 表示済みならスルー
		string key = _GetKey((int)sceneType, dungeonId, stageId);
		if ( SaveDataUtility.GetBool(key, false) ) {
			if (endCallback != null) {
				endCallback();
			}
			return;
		}


		// 同じ条件のヘルプリストを取得
		List<TutorialParam> paramList = GetFindParamList(sceneType, dungeonId, stageId);
		if (paramList.Count <= 0) {
			if (endCallback != null) {
				endCallback();
			}
			return;
		}

		// ヘルプ表示を挟むときは表示フラグを記録
		ShowHelp(sceneType, dungeonId, stageId, delegate()
		{
			// The flag is written only when HelpDetailWindow invokes this callback, and before the
			// caller's endCallback runs.
			SaveDataUtility.SetBool(key, true);
					
			if (endCallback != null) {
				endCallback();
			}
		}, wait);
	}

	public void ShowHelp(HelpDefine.SCENE_TYPE sceneType, int dungeonId=0, int stageId=0, Action endCallback=null, float wait=1f)
	{
		if (sceneType == HelpDefine.SCENE_TYPE.SCENE_TYPE_NONE) {
			if (endCallback != null) {
				endCallback();
			}
			return;
		}


		// 同じ条件のヘルプリストを取得
		List<TutorialParam> paramList = GetFindParamList(sceneType, dungeonId, stageId);
		if (paramList.Count <= 0) {
			if (endCallback != null) {
				endCallback();
			}
			return;
		}


		HelpDetailWindow.Show(paramList, endCallback, wait, 0.7f);
	}


	/// <summary>
	/// An entry matches only when all three ids are equal; matches are sorted by ascending
	/// display_order, and List.Sort keeps no set order among equal values.
	/// </summary>
	public List<TutorialParam> GetFindParamList(HelpDefine.SCENE_TYPE sceneType, int dungeonId=0, int stageId=0)
	{
		List<TutorialParam> paramList = GetTutorialParamList();
		List<TutorialParam> findParamList = paramList.FindAll((TutorialParam p)=>{
			return p.scene == (int)sceneType && p.dungeon_id == dungeonId && p.dungeon_stage_id == stageId;
		});
		if (findParamList.Count > 0) {
			findParamList.Sort((TutorialParam a, TutorialParam b)=>{
				return a.display_order - b.display_order;
			});
		}

		return findParamList;
	}



	public List<TutorialParam> GetFindParamListHelpList(string msgId)
	{
		List<TutorialParam> paramList = GetTutorialParamList();
		
		// Matching is by substring, so msgId "1" also selects a category of "10".
		List<TutorialParam> findParamList = paramList.FindAll((TutorialParam p)=>{
			// Selects entries whose help_category contains msgId; an entry with no category is in none.
			return !string.IsNullOrEmpty(p.help_category) && p.help_category.Contains(msgId);
		});
		if (findParamList.Count > 0) {
			findParamList.Sort((TutorialParam a, TutorialParam b)=>{
				return a.display_order - b.display_order;
			});
		}

		return findParamList;
	}



	private string _GetKey(int sceneType, int dungeonId, int stageId)
	{
		return "help_" + sceneType.ToString() + "_" + dungeonId.ToString() + "_" + stageId.ToString();
	}
}
