using UnityEngine;

namespace SoundDefines
{
	/// <summary>
	/// サウンドプレイヤータイプ
	/// </summary>
	public enum SoundType
	{
		/// <summary>
		/// BGM
		/// </summary>
		SOUND_TYPE_BGM,
		/// <summary>
		/// SE
		/// </summary>
		SOUND_TYPE_SE,
		// ゲーム内でのVoice
		SOUND_TYPE_VOICE
	}

	/// <summary>
	/// サウンドがどの経路で生成されるかを表します。
	/// </summary>
	public enum GENERATE_MODE
	{
		/// <summary>
		/// Listed first, so it is 0 and the default for a new CREATE_SOUND_INIT_PARAM.
		/// </summary>
		ASSET_BUNDLE,	// アセットバンドルから生成する場合
		RAW_DATA,		// 生プロジェクトPrefabから生成する場合
	}

	/// <summary>
	/// サウンド初期化時にやり取りする情報
	/// </summary>
	public struct CREATE_SOUND_INIT_PARAM
	{
		/// <summary>
		/// サウンドID（あらかじめ取り決めておいて、それをもとにサウンドを取り出すなどで使う）
		/// </summary>
		public int id;
		/// <summary>
		/// ファイル名（リソースをロードするときに使います）
		/// </summary>
		public string assetFileName;
		/// <summary>
		/// Loop, start time and delay all default to false/0 in a new struct, which gives a
		/// one-shot sound played from the start with no delay.
		/// </summary>
		public bool isLoop;			// 再生時にループさせるかどうか
		public float startTime;		// 指定した時刻から再生開始
		public SoundType soundType;	// サウンドの種類
		public float delay;			// 再生までの時間
		public GENERATE_MODE generateMode;	// 生成経路
		/// <summary>
		/// Kept as a plain int rather than an enum, so any value passes through unchecked.
		/// </summary>
		public int voiceType;				// ボイスの種類
	}
}
