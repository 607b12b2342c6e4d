/*
 * Describes a whole event: its title, three flags and an ordered list of cuts. GenerateByJson
 * parses a JSON string with MiniJSON and turns each cutList entry into an EventCutData via
 * GenerateByDic, while ToDictionary does the reverse and nests each cut's own dictionary under
 * "cutList". AddCut appends a default cut numbered after the highest existing order.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;

/// <summary>
/// イベントデータ
/// </summary>
public class EventData
{
	/// <summary>
	/// イベントのタイトル
	/// </summary>
	public string eventTitle { get; set; }

	/// <summary>
	/// 確認があるかどうか
	/// </summary>
	public bool isConfirm { get; set; }

	/// <summary>
	/// タイトルパートかどうか
	/// </summary>
	public bool isTitle { get; set; }

	/// <summary>
    /// イベント最後に画面遷移などの初期化を行うかどうか
	/// </summary>
	public bool isInitWhenEnd { get; set; }

	/// <summary>
	/// イベントカットリスト
	/// </summary>
	public List<EventCutData> cutList{ get; set; }

	/// <summary>
	/// デフォルトのインスタンスを生成
	/// </summary>
	public static EventData Generate()
	{
        return new EventData
        {
            eventTitle = string.Empty,
            cutList = new List<EventCutData>()
        };
	}
	
	/// <summary>
	/// Jsonを指定してインスタンスを生成
	/// </summary>
	public static EventData GenerateByJson( string json )
	{
		var eventData = new EventData();
		
		// The cast assumes the JSON top level is an object.
		var dic = ( Dictionary<string, object> )Json.Deserialize( json );
		
		eventData.eventTitle = string.Empty;
		
		if ( dic.ContainsKey( "eventTitle" ) && dic ["eventTitle"] != null )
		{
			eventData.eventTitle = dic ["eventTitle"].ToString();
		}
		
		// Flags stay false when their key is absent; a key that is present must hold a value that
		// parses as a bool.
		if ( dic.ContainsKey( "isConfirm" ) )
		{
			eventData.isConfirm = bool.Parse( dic ["isConfirm"].ToString() );
		}
		
		if ( dic.ContainsKey( "isTitle" ) )
		{
			eventData.isTitle = bool.Parse( dic ["isTitle"].ToString() );
		}

		if ( dic.ContainsKey( "isInitWhenEnd" ) )
		{
			eventData.isInitWhenEnd = bool.Parse( dic ["isInitWhenEnd"].ToString() );
		}
		
		eventData.cutList = new List<EventCutData>();
		// cutList is required: a missing key throws, and each element must be a dictionary for
		// GenerateByDic.
		var cutKvs = dic ["cutList"] as IList;
		foreach ( var cutDic in cutKvs )
		{
			var cutData = EventCutData.GenerateByDic( cutDic as Dictionary<string, object> );
			eventData.cutList.Add( cutData );
		}
		
		return eventData;
	}

	/// <summary>
	/// Dictionaryへ変換する
	/// </summary>
	public Dictionary<string, object> ToDictionary()
	{
		var dic = new Dictionary<string, object>();
		dic["eventTitle"] = eventTitle;
		dic["isConfirm"] = isConfirm;
		dic["isTitle"] = isTitle;
        dic["isInitWhenEnd"] = isInitWhenEnd;
		
		var serializeCutList = new List<Dictionary<string, object>>();
		// Requires cutList to be set, as both Generate and GenerateByJson do.
		foreach ( var cutData in cutList )
		{
			serializeCutList.Add( cutData.ToDictionary() );
		}
		
		dic["cutList"] = serializeCutList;		

		return dic;
	}

	/// <summary>
	/// イベントカットデータを追加
	/// </summary>
	public EventCutData AddCut()
	{
		var addData = EventCutData.Generate();
		
		// Numbers from the highest order, not the count: orders 1, 5, 3 give 6, and an empty list
		// gives 1.
		var maxOrder = cutList.Select ( e => e.eventOrder ).DefaultIfEmpty ( 0 ).Max ();
		addData.eventOrder = maxOrder + 1;
		
		cutList.Add( addData );
		
		return addData;
	}
}
