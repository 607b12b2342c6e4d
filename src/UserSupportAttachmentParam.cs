using UnityEngine;
using System;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserSupportAttachmentParamDefine
{
	public int version = 1;
}

/** user_support_attachmentテーブルクラス **/
[Serializable]
public class UserSupportAttachmentParam {

	/// <summary>
	/// Name of the server table this record mirrors. It has exactly 30 attachment slot fields,
	/// suffixed 1 to 30. Any slot index built from a number must stay in 1 to 30, and a new slot
	/// needs a new field here and a matching server column.
	/// </summary>
	public  const string TABLE_NAME = "user_support_attachment";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// サポートしてくれる キャッチアタッチメント ID 1枠目 
	public int support_attachment_id_1;

	// サポートしてくれる キャッチアタッチメント ID 2枠目 
	public int support_attachment_id_2;

	// サポートしてくれる キャッチアタッチメント ID 3枠目 
	public int support_attachment_id_3;

	// サポートしてくれる キャッチアタッチメント ID 4枠目 
	public int support_attachment_id_4;

	// サポートしてくれる キャッチアタッチメント ID 5枠目 
	public int support_attachment_id_5;

	// サポートしてくれる キャッチアタッチメント ID 6枠目 
	public int support_attachment_id_6;

	// サポートしてくれる キャッチアタッチメント ID 7枠目 
	public int support_attachment_id_7;

	// サポートしてくれる キャッチアタッチメント ID 8枠目 
	public int support_attachment_id_8;

	// サポートしてくれる キャッチアタッチメント ID 9枠目 
	public int support_attachment_id_9;

	// サポートしてくれる キャッチアタッチメント ID 10枠目 
	public int support_attachment_id_10;

	// サポートしてくれる キャッチアタッチメント ID 11枠目 
	public int support_attachment_id_11;

	// サポートしてくれる キャッチアタッチメント ID 12枠目 
	public int support_attachment_id_12;

	// サポートしてくれる キャッチアタッチメント ID 13枠目 
	public int support_attachment_id_13;

	// サポートしてくれる キャッチアタッチメント ID 14枠目 
	public int support_attachment_id_14;

	// サポートしてくれる キャッチアタッチメント ID 15枠目 
	public int support_attachment_id_15;

	// サポートしてくれる キャッチアタッチメント ID 16枠目 
	public int support_attachment_id_16;

	// サポートしてくれる キャッチアタッチメント ID 17枠目 
	public int support_attachment_id_17;

	// サポートしてくれる キャッチアタッチメント ID 18枠目 
	public int support_attachment_id_18;

	// サポートしてくれる キャッチアタッチメント ID 19枠目 
	public int support_attachment_id_19;

	// サポートしてくれる キャッチアタッチメント ID 20枠目 
	public int support_attachment_id_20;

	// サポートしてくれる キャッチアタッチメント ID 21枠目 
	public int support_attachment_id_21;

	// サポートしてくれる キャッチアタッチメント ID 22枠目 
	public int support_attachment_id_22;

	// サポートしてくれる キャッチアタッチメント ID 23枠目 
	public int support_attachment_id_23;

	// サポートしてくれる キャッチアタッチメント ID 24枠目 
	public int support_attachment_id_24;

	// サポートしてくれる キャッチアタッチメント ID 25枠目 
	public int support_attachment_id_25;

	// サポートしてくれる キャッチアタッチメント ID 26枠目 
	public int support_attachment_id_26;

	// サポートしてくれる キャッチアタッチメント ID 27枠目 
	public int support_attachment_id_27;

	// サポートしてくれる キャッチアタッチメント ID 28枠目 
	public int support_attachment_id_28;

	// サポートしてくれる キャッチアタッチメント ID 29枠目 
	public int support_attachment_id_29;

	// サポートしてくれる キャッチアタッチメント ID 30枠目 
	public int support_attachment_id_30;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
