/*
 * Names the string keys under which settings, login details, policy agreement, battle records,
 * resource versions, daily hide flags, unlock states and a network error flag are saved and looked
 * up. Each is a const string, so a value only round-trips if the reader and the writer use the
 * same constant.
 */
namespace SaveDataDefine
{
	/// <summary>
	/// セーブで使う定数
	/// </summary>
	static class Constants
	{
		/// <summary>
		/// Keys use three naming styles: lower snake case here, PascalCase and upper snake case
		/// below. The spelling itself is what gets stored, so changing a string stops it matching
		/// data saved under the old one.
		/// </summary>
		public const string BGM_VOLUME_KEY = "bgm_volume_key";
		public const string VOICE_VOLUME_KEY = "voice_volume_key";
		public const string EFFECT_KEY = "effect_key";
		public const string MUTE_KEY = "mute_key";
		public const string AUTO_CAMERA_KEY = "auto_camera_key";
		public const string CAMERA_TYPE_KEY = "camera_type_key";
		public const string POWER_SAVE_KEY = "power_save_key";
		public const string LANGUAGE_OPTION_KEY = "language_option_key";
		public const string NOTICE_START_DATE_KEY = "notice_start_date_key";

		public const string LOGIN_ID = "LoginId";
		public const string PASSWORD = "Password";
		public const string AGREED_USER_POLICY_VERSION = "AgreedUserPolicyVersion";//利用規約変更

		public const string KEY_BATTLE_RECORD_DATE_TOTAL		=	"battleRecordDateTotal";//バトル画面閉じるフレーム数通知
		public const string KEY_BATTLE_RECORD_DATE_MONTH		=	"battleRecordDateMonth";//バトル画面閉じるフレーム数通知
		public const string KEY_BATTLE_RECORD_DATE_DAY			=	"battleRecordDateDay";//バトル画面閉じるフレーム数通知

		public const string KEY_RESOURCE_VERSION				=	"KEY_RESOURCE_VERSION"; //リソースバージョン
		public const string KEY_FINISHED_RESOURCE_PHASE			= "KEY_FINISHED_RESOURCE_PHASE"; //BOOT終了時のバージョン

		public const string KEY_IS_DONT_SHOW_AD_IN_TODAY		= "KEY_IS_DONT_SHOW_AD_IN_TODAY"; 
		public const string KEY_DONT_SHOW_AD_DATETIME			= "KEY_DONT_SHOW_AD_DATETIME";
		public const string KEY_IS_DONT_SHOW_ANNOUNCEMENT_IN_TODAY = "KEY_IS_DONT_SHOW_ANNOUNCEMENT_IN_TODAY";
		public const string KEY_DONT_SHOW_ANNOUNCEMENT_DATETIME = "KEY_DONT_SHOW_ANNOUNCEMENT_DATETIME";

		public const string KEY_LAST_STATE_UNLOCKED_MULTI_BATTLE = "KEY_LAST_STATE_UNLOCKED_MULTI_BATTLE";
		public const string KEY_LAST_STATE_UNLOCKED_AUTO_BATTLE = "KEY_LAST_STATE_UNLOCKED_AUTO_BATTLE";

		public const string KEY_NETWORK_ERROR_TO_TITLE = "KEY_NETWORK_ERROR_TO_TITLE";
	}
}
