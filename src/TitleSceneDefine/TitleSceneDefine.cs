namespace TitleSceneDefine
{
	/// <summary>
	/// Prefab paths are written without a file extension, and all of them sit under Scene/Title.
	/// The sign-in and sign-up API paths have no leading slash, the same as the other API paths.
	/// </summary>
	public class Constants
    {
        /// <summary>
        /// タイトル画面
        /// </summary>
        public const string PATH_TITLE_SCENE_PREFAB = "Scene/Title/Title";

        //Windowページ
        /// <summary>
        /// ログインWindow
        /// </summary>
        public const string PATH_PREFAB_SIGN_IN_WINDOW = "Scene/Title/SignInWindow";
        /// <summary>
        /// アカウント登録Window
        /// </summary>
        public const string PATH_PREFAB_SIGN_UP_WINDOW = "Scene/Title/SignUpWindow";
        /// <summary>
        /// 利用規約Window
        /// </summary>
        public const string PATH_PREFAB_AGREEMENT_WINDOW	= "Scene/Title/AgreementWindow";

        /// <summary>
        /// API接続名
        /// ログイン
        /// </summary>
        public const string API_PATH_SIGN_IN = "api/system/sign_in";

        /// <summary>
        /// API接続名
        /// アカウント登録
        /// </summary>
        public const string API_PATH_SIGN_UP = "api/system/sign_up";
    }

	/// <summary>
	/// Request key names are lowercase snake case and have to match the server's key names exactly.
	/// ENCRYPT_IV and ENCRYPT are two separate keys.
	/// </summary>
	public class RequestKey
	{
        /// <summary>
        /// ログインID
        /// </summary>
        public const string LOGIN_ID = "login_id";

        /// <summary>
        /// パスワード
        /// </summary>
        public const string PASSWORD = "password";

        /// <summary>
        /// ユーザー名
        /// </summary>
        public const string USER_NAME = "user_name";

        /// <summary>
        /// 言語種別
        /// </summary>
        public const string LANGUAGE_TYPE = "language_type";

        /// <summary>
        /// 暗号化IV
        /// </summary>
        public const string ENCRYPT_IV = "encrypt_iv";

        /// <summary>
        /// 暗号化
        /// </summary>
        public const string ENCRYPT = "encrypt";
	}
}

/// <summary>
/// 称号タイプ定義
/// </summary>
/// <remarks>データベース上の称号タイプマスタを直接参照しています</remarks>
public class TitleTypeEnumDefine
{
	/// <summary>
	/// バージョン
	/// </summary>
	public int version = 1;
}
