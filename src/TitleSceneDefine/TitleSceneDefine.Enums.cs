/*
 * Enumerates the title scene's languages and the windows it can show.
 */
using UnityEngine;

namespace TitleSceneDefine
{
		//言語
	 	public enum LANGUAGE
		{
			JAPANESE,
			ENGLISH,
			CHINESE,
		}

		//ウインドウ
		public enum WINDOW
		{
			MODE_LANGUAGE_OPTION,
			MODE_SIGN_IN,
			MODE_SIGN_UP,
			MODE_SELECT_LANGUAGE,
			MODE_ENQUETE,
			MODE_USER_POLICY,
		}
}
