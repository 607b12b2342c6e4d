using UnityEngine;

/// <summary>
/// ユーザーミッションステータス定義
/// </summary>
/// <remarks>データベース上のユーザーミッションステータスマスタを直接参照しています</remarks>
public class UserMissionStatusEnumDefine
{
	/// <summary>
	/// バージョン
	/// </summary>
	public int version = 1;
}

/// <summary>
/// 声タイプ定義
/// </summary>
/// <remarks>データベース上の声タイプマスタを直接参照しています</remarks>
public class VoiceTypeEnumDefine
{
	/// <summary>
	/// バージョン
	/// </summary>
	public int version = 1;
}

/// <summary>
/// 武器タイプ定義
/// </summary>
/// <remarks>データベース上の武器タイプマスタを直接参照しています</remarks>
public class WeaponTypeEnumDefine
{
	/// <summary>
	/// バージョン
	/// </summary>
	public int version = 1;
}
