/*
 * Holds turn-announcement text pieces, four player colour strings, and a camera speed, offset and
 * tilt for the local player's turn.
 */
namespace BattleStateDefines
{
	/// <summary>
	/// (Add Only District)
	/// 
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// {0} and {1} are composite format slots; {1} sits inside square brackets closed by [-], a
		/// slot the same shape as the six-digit hex LABEL_COLOR values below.
		/// </summary>
		public const string TURN_LABEL_LEFT_YOUR = "[{1}]{0}Ｐ[-]スタート！あなた";
		public const string TURN_LABEL_LEFT_OTHER = "今 [{1}]{0}Ｐ[-]";
		public const string TURN_LABEL_CENTER = " の ";
		public const string TURN_LABEL_RIGHT = "ターンです";
		public const string TURN_LABEL_NO_OP = "操作不能のためおやすみ・・・";

		public const string LABEL_COLOR_PLAYER_1 = "C62828";
		public const string LABEL_COLOR_PLAYER_2 = "F9A825";
		public const string LABEL_COLOR_PLAYER_3 = "4CAF50";
		public const string LABEL_COLOR_PLAYER_4 = "BA68C8";

		public const float YOUR_TURN_CAMERA_SPEED = 6.0f;

		public const float YOUR_TURN_CAMERA_POS_X = 0.6f;
		public const float YOUR_TURN_CAMERA_POS_Y = 0.8f;
		public const float YOUR_TURN_CAMERA_POS_Z = 1.7f;

		public const float YOUR_TURN_CAMERA_ROT_X = 12.0f;
	}
}
