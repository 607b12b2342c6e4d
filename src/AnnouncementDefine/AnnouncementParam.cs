/*
 * Groups announcement data. AnnouncementData bundles one announcement row, one finish-date record
 * and the server's current time; every date here is a plain string with no parsing.
 */
namespace AnnouncementDefine // お知らせ情報定義群.
{
	public class AnnouncementParam
	{// お知らせ情報.
		public const string TABLE_NAME = "announcement";
		
		public int id;               // 1. DBのID.
		public string resource;      // 2. バナー画像.
		public int priority;         // 3. 表示優先度.
		public int transition_type;  // 4. 遷移タイプ.
		public string url;           // 5. 遷移先.
		public string start_at;      // 6. 開始日時.
		public string end_at;        // 7. 終了日時.
	}

	public class FinishDate
	{
		public int id;
		public string finish_date;  // サーバー遷移時間.
	}

	public class AnnouncementData
	{// お知らせ情報.
		public AnnouncementParam param;
		public FinishDate finish;
		public string nowDate;    // サーバー時間.
	}
}
