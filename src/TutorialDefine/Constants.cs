using UnityEngine;

namespace TutorialDefine
{
	/// <summary>
	/// FILE_TUTORIAL_EVENT pads the number to seven digits. For example,
	/// string.Format(FILE_TUTORIAL_EVENT, 12) gives "me0000012.me".
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// 取得系のAPIパス
		/// </summary>
		public const string API_PATH_GO_CHAPTER = "api/tutorial/go_chapter";
		/// <summary>
		/// ヒーロー選択のAPIパス
		/// </summary>
		public const string API_PATH_SELECT_HERO = "api/tutorial/select_hero";
		/// <summary>
		/// スキル枠変更のAPIパス
		/// </summary>
		public const string API_PATH_CHANGE_SKILL_FRAME = "api/tutorial/change_skill_frame";
		/// <summary>
		/// API_REQUEST
		/// 念のためGET / POSTともに定義しておく
		/// </summary>
		public const string API_REQUEST_CHAPTER = "chapter";
		
		/// <summary>
		/// チュートリアルイベントファイル名
		/// </summary>
		public const string FILE_TUTORIAL_EVENT = "me{0:D7}.me";
		
		/// <summary>
		/// チャプタースキップ：初めてのチュートリアル
		/// </summary>
		public const int CHAPTER_SKIP_FIRST_TUTORIAL = 5;
		
		public const string ATTR_KEY_GACHA_CHARA = "GACHA_CHARA";
		
		public const string RESOURCE_NAME_MAIN_STORY_1 = "story_main_01";
	}
}
