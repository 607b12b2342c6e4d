/*
 * Turns one event node into a timed key. Each node can yield a begin key and an end key. Running a
 * key calls the node's begin or end handler and marks the key as executed, so a caller can skip it
 * afterwards.
 */
using UnityEngine;

/**
 * @class ActionEventKeyFrame
 * @brief アニメーションイベント鍵クラスです。
 **/
public class ActionEventKeyFrame
{
	public float time { get; private set; }
	public ActionEventNode node { get; private set; }
	public ActionEventDefine.ACTION_EVENT_MODE mode { get; private set; }
	public bool isExecute { get; set; } //実行済みかどうか

	/// <summary>
	/// 開始鍵の生成
	/// </summary>
	/// <param name="node">イベントノード</param>
	/// <returns>鍵クラス</returns>
	public static ActionEventKeyFrame GenerateBegin(ActionEventNode node)
	{
		// The key's time is the node's begin time, which is -1 when the node's info had no begin
		// entry.
		return new ActionEventKeyFrame
		{
			time = node.GetBeginTime(),
			node = node,
			mode = ActionEventDefine.ACTION_EVENT_MODE.TIME_MODE_BEGIN,
			isExecute = false
		};
	}

	/// <summary>
	/// 終了鍵の生成
	/// </summary>
	/// <param name="node">イベントノード</param>
	/// <returns>鍵クラス</returns>
	public static ActionEventKeyFrame GenerateEnd(ActionEventNode node)
	{
		return new ActionEventKeyFrame
		{
			time = node.GetEndTime(),
			node = node,
			mode = ActionEventDefine.ACTION_EVENT_MODE.TIME_MODE_END,
			isExecute = false
		};
	}

	/// <summary>
	/// アクションタイプの取得
	/// </summary>
	/// <returns></returns>
	public ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return node.GetActionType();
	}

	/// <summary>
	/// イベント実行
	/// </summary>
	public void ExecuteEvent()
	{
		// Any mode other than begin, which here means the end key, goes to EventEnd.
		if (mode == ActionEventDefine.ACTION_EVENT_MODE.TIME_MODE_BEGIN)
		{
			node.EventBegin();
		}
		else
		{
			node.EventEnd();
		}
		isExecute = true;
	}
};
