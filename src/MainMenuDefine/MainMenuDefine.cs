/*
 * Main menu constants: a banner list item prefab path, API paths, message text keys, a table of
 * stand positions per row, and the key names held by ResponseKey.
 */
using UnityEngine;

namespace MainMenuDefine
{
    public class Constants
    {
        public const string PATH_PREFAB_BANNER_LIST_ITEM = "Scene/MainMenu/BannerListItem";
        public const string API_PATH = "api/top/init";
        public const string API_PATH_PLAY_STORY = "api/story/fin_play_story_first";
        public const string MSG_KEY_NOTICE_TITLE = "IDC_TEXT_0000144";
        public const string MSG_KEY_NOTICE_SUPPORT = "IDC_TEXT_0000145";
        public const string MSG_KEY_NOTICE_ONLINE_BATTLE = "IDC_TEXT_0000298";
        public const string MSG_KEY_NOTICE_AUTO_BATTLE = "IDC_TEXT_0000301";

        /// <summary>
        /// The private constructor stops instances from being made; every member is const or
        /// static, so they are all reached through the class.
        /// </summary>
        private Constants()
        {
        }

		/// <summary>
		/// Seven rows of four floats each, with the first value rising by 100 per row; the field is
		/// static but not readonly, so code can replace the array or change its values at run time.
		/// </summary>
		public static float[][] CHAR_STAND_POS = new float[][]
		{
			new float[] { 1000000f, 60f, -790f, 1.5f },
			new float[] { 1000100f, -200f, -795f, 1.7f },
			new float[] { 1000200f, 35f, -750f, 1.5f },
			new float[] { 1000300f, -77f, -555f, 1.35f },
			new float[] { 1000400f, 62.5f, -824f, 1.6f },
			new float[] { 1000500f, -87f, -32f, 0.76f },
			new float[] { 1000600f, -115f, -631f, 1.7f },

		};
    } // end Constants

    public class ResponseKey
    {
        public const string POST_UNREAD_NUMBER = "unread_number";
        public const string POSSESSION_FRAME_NUM = "possession_frame_num";
        public const string AD = "ad";
        public const string IS_ACHIEVED = "is_achieved";
        public const string IS_POINT_EXIST = "is_point_exist";
    }
}
