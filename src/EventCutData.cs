/*
 * Holds one step of a scripted event: where the message window sits, which character speaks and
 * where, which spot is highlighted, and which button or scroll bar the player must use. Generate
 * gives a blank instance, GenerateByDic reads a dictionary in the layout MiniJSON produces, where
 * vectors are lists of numbers and some keys are optional, and ToDictionary writes every property
 * back in that same key layout. EventData builds its cut list through GenerateByDic and serializes
 * it through ToDictionary.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// イベントカットデータ
/// </summary>
//並び順(イベントオーダー)/演出枠を出す配置のタイプ/演出枠のポジション
//演出枠の演出キャラ表示/演出キャラの表示場所/演出キャラのID/演出枠のテキスト
//ターゲットを取る/ターゲットの高さ
//ボタンを押させる/ボタンを押す場所/次へを行ったらウィンドウ閉じる
public class EventCutData
{
	//=========================================
	// プロパティ
	//=========================================
	public int eventOrder { get; set; }		//並び順
	public MainMenuDefine.EVENT_WINDOW_TYPE windowType { get; set; }	//演出枠を出す配置のタイプ
	public Vector3 windowPos { get; set; }		//演出枠のポジション
	public bool viewChara { get; set; }		//演出枠の演出キャラ表示
	public Vector3 charaPos { get; set; }		//演出キャラの表示場所
	public int talkCharaId { get; set; }		//演出キャラのID
	public string talkMessage { get; set; }	//演出枠のテキスト
	public string messageAttr0Key { get; set; }	// 演出枠メッセージ属性0キー
	public bool target { get; set; }		//ターゲットを取る
	public Vector3 targetPos { get; set; } 	//ターゲットの高さ
	public bool isTargetRotate { get; set; }	//マスクを回転させるかどうか
	public string buttonPath { get; set; }	//ボタンを押させる
	public int buttonIndex { get; set; }		//ボタンを押す場所
	public string scrollPath { get; set; } //スクロールバーを操作する
	public Vector3 scrollPos { get; set; } //スクロールする場所
	public Vector2 scrollOffset { get; set; } //スクロールする量
	public bool closeWindowOnNext { get; set; }	//次へを行ったらウィンドウ閉じる

	/// <summary>
	/// デフォルト値を使用したインスタンス生成
	/// </summary>
	public static EventCutData Generate()
	{
        // Text fields other than scrollPath start empty rather than null; numbers, flags and
        // vectors keep their zero defaults.
        return new EventCutData
        {
            windowType = MainMenuDefine.EVENT_WINDOW_TYPE.EVENT_WINDOW_TYPE_MYPAGE,
            talkMessage = string.Empty,
            messageAttr0Key = string.Empty,
            buttonPath = string.Empty,
        };
	}
	
	/// <summary>
	/// Dictionaryからインスタンスを生成
	/// (Jsonと同様のKVを期待)
	/// </summary>
	public static EventCutData GenerateByDic( Dictionary<string, object> dic )
	{
		// A plain constructor is used here, so optional text fields that are absent end up null,
		// not empty as in Generate.
		var eventCutData = new EventCutData();
		
		// Required keys are read through the indexer, so a missing one throws
		// KeyNotFoundException. Each value goes through ToString and Parse, so a number the JSON
		// parser stored as a long, such as 3, becomes "3" and then 3, while a fractional value
		// would make int.Parse throw.
		eventCutData.eventOrder = int.Parse( dic ["eventOrder"].ToString() );
		eventCutData.windowType = ( MainMenuDefine.EVENT_WINDOW_TYPE )int.Parse( dic ["windowType"].ToString() );
		
		// Each vector entry must be a list of at least three numbers; a value that is not a list
		// gives null here and throws on indexing.
		var windowPosKvs = dic ["windowPos"] as IList;
		eventCutData.windowPos = new Vector3( float.Parse( windowPosKvs [0].ToString() ), float.Parse( windowPosKvs [1].ToString() ), float.Parse( windowPosKvs [2].ToString() ) );
		
		eventCutData.viewChara = bool.Parse( dic ["viewChara"].ToString() );
		
		var charaPosKvs = dic ["charaPos"] as IList;
		eventCutData.charaPos = new Vector3( float.Parse( charaPosKvs [0].ToString() ), float.Parse( charaPosKvs [1].ToString() ), float.Parse( charaPosKvs [2].ToString() ) );
		
		eventCutData.talkCharaId = int.Parse( dic ["talkCharaId"].ToString() );
		eventCutData.talkMessage = dic ["talkMessage"].ToString();

		// メッセージ属性0Key
		if (dic.ContainsKey("messageAttr0Key") && dic["messageAttr0Key"] != null)
		{
			eventCutData.messageAttr0Key = dic ["messageAttr0Key"].ToString();
		}

		eventCutData.target = bool.Parse( dic ["target"].ToString() );
		
		var targetPosKvs = dic ["targetPos"] as IList;
		eventCutData.targetPos = new Vector3( float.Parse( targetPosKvs [0].ToString() ), float.Parse( targetPosKvs [1].ToString() ), float.Parse( targetPosKvs [2].ToString() ) );
		
		// ターゲット回転があるかどうか
		if (dic.ContainsKey("isTargetRotate") && dic["isTargetRotate"] != null)
		{
			// Stays false when the key is absent.
			eventCutData.isTargetRotate = bool.Parse( dic ["isTargetRotate"].ToString() );
		}
		
		eventCutData.buttonPath = dic ["buttonPath"].ToString();
		eventCutData.buttonIndex = int.Parse( dic ["buttonIndex"].ToString() );
		
		//スクロールがあるかどうか
		if (dic.ContainsKey("scrollPath") && dic["scrollPath"] != null)
		{
			eventCutData.scrollPath = dic ["scrollPath"].ToString();
		}
		
		//スクロールがあるかどうか
		if (dic.ContainsKey("scrollPos") && dic["scrollPos"] != null)
		{
			var scrollPosKvs = dic ["scrollPos"] as IList;
			// Stays Vector3.zero when the key is absent or null.
			eventCutData.scrollPos = new Vector3( float.Parse( scrollPosKvs [0].ToString() ), float.Parse( scrollPosKvs [1].ToString() ), float.Parse( scrollPosKvs [2].ToString() ) );
		}
		
		//スクロールオフセット
		if (dic.ContainsKey("scrollOffset") && dic["scrollOffset"] != null)
		{
			var scrollOffsetKvs = dic ["scrollOffset"] as IList;
			// Only the first two elements are read, for a Vector2.
			eventCutData.scrollOffset = new Vector2( float.Parse( scrollOffsetKvs [0].ToString() ), float.Parse( scrollOffsetKvs [1].ToString() ) );
		}
		
		// 存在するときのみ
		if (dic.ContainsKey("closeWindowOnNext"))
		{
			eventCutData.closeWindowOnNext = bool.Parse( dic ["closeWindowOnNext"].ToString() );
		}
		
		return eventCutData;
	}

	/// <summary>
	/// Dictionaryへ変換する
	/// </summary>
	public Dictionary<string, object> ToDictionary()
	{
		// Every property is written, even null ones; on reading back, GenerateByDic's null checks
		// treat null scrollPath or messageAttr0Key as absent. Vectors become double arrays, so
		// each float widens to a double.
		var dic = new Dictionary<string, object>();
		dic["eventOrder"] = eventOrder;
		dic["windowType"] = (int)windowType;
		dic["windowPos"] = new double[]{windowPos.x, windowPos.y, windowPos.z};
		dic["viewChara"] = viewChara;
		dic["charaPos"] = new double[]{charaPos.x, charaPos.y, charaPos.z};
		dic["talkCharaId"] = talkCharaId;
		dic["talkMessage"] = talkMessage;
		dic["messageAttr0Key"] = messageAttr0Key;
		dic["target"] = target;
		dic["targetPos"] = new double[]{targetPos.x, targetPos.y, targetPos.z};
		dic["isTargetRotate"] = isTargetRotate;
		dic["buttonPath"] = buttonPath;
		dic["buttonIndex"] = buttonIndex;
		dic["scrollPath"] = scrollPath;
		dic["scrollPos"] = new double[]{scrollPos.x, scrollPos.y, scrollPos.z};
		// Two elements, matching the Vector2 that GenerateByDic reads.
		dic["scrollOffset"] = new double[]{scrollOffset.x, scrollOffset.y};
		dic["closeWindowOnNext"] = closeWindowOnNext;

		return dic;
	}
}
