/*
 * Holds one hero's before-and-after result values, filled from a string-keyed dictionary. Each
 * value is read by calling ToString and int.Parse on it, and the optional level-up point breakdown
 * is copied into an int list.
 */
using System.Collections.Generic;

public class DungeonResultHeroData
{
	public int heroId { get; set; }					// 英雄ID
	public int beforeLevel { get; set; }			// リザルト開始時のレベル
	public int afterLevel { get; set; }				// リザルト終了時のレベル
	public int beforeExp { get; set; }				// リザルト開始時の経験値
	public int afterExp { get; set; }				// リザルト終了時の経験値
	public int levelUpPoint { get; set; }			// レベルアップポイント
	public List<int> levelUpPointDetail = new List<int>();		// レベルアップポイント内訳

	/// <summary>
	/// The six scalar keys must all exist, or a KeyNotFoundException is thrown. Each value's text
	/// must parse as an int, or a FormatException is thrown.
	/// </summary>
	public void Initialize( Dictionary<string, object> dic )
	{
		heroId = int.Parse( dic[ "hero_id" ].ToString() );
		beforeLevel = int.Parse( dic[ "before_level" ].ToString() );
		afterLevel = int.Parse( dic[ "after_level" ].ToString() );
		beforeExp = int.Parse( dic[ "before_exp" ].ToString() );
		afterExp = int.Parse( dic[ "after_exp" ].ToString() );
		levelUpPoint = int.Parse( dic[ "level_up_point" ].ToString() );

		// The breakdown is optional and is used only when its value is a List<object>; otherwise
		// the list stays as it was. Entries are appended, so a second call adds to values from the
		// first.
		if( dic.ContainsKey( "levelup_point_detail" ) == true )
		{
			object detaileddataOb = dic[ "levelup_point_detail" ];

			List< object > detaileddataList
					= detaileddataOb as List < object >;

			if( detaileddataList != null )
			{
				foreach( object detaileddata in detaileddataList )
				{
					levelUpPointDetail.Add( int.Parse( detaileddata.ToString() ) );
				}
			}
		}
	}
}
