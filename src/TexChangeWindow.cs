/*
 * A window where the player picks a hero picture and a wallpaper and then submits both choices.
 * Start wires the three buttons and requests list_info. The reply fills m_response, with a default
 * picture added at the front and names localized, and then shows the current picture and
 * wallpaper. The two pick buttons open TexChangeListWindow with m_response and the current id, and
 * its selection updates the stored id and that one icon. The change button posts both ids. The
 * reply replaces the stored user, updates the main menu's background and character, closes the
 * window and runs the callback.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using MenuDefine;
using UIUtilities;

/// <summary>
/// テクスチャ変更ウィンドウ
/// </summary>
public class TexChangeWindow : SubMenuWindow
{
	/// <summary>
	/// キャラクター画像変更を押下した時のボタンオブジェクト
	/// </summary>
	[SerializeField]
	GameObject m_btnSelectHeroPicture;
	/// <summary>
	/// 背景変更を押下した時のボタンオブジェクト
	/// </summary>
	[SerializeField]
	GameObject m_btnSelectWallPaper;
	/// <summary>
	/// 変更ボタンオブジェクト
	/// </summary>
	[SerializeField]
	GameObject m_btnChange;
	/// <summary>
	/// キャラクター画像名前オブジェクト
	/// </summary>
	[SerializeField]
	GameObject m_lblHeroPictureName;
	/// <summary>
	/// 背景名前オブジェクト
	/// </summary>
	[SerializeField]
	GameObject m_lblWallPaperName;
	/// <summary>
	/// キャラクターアイコンオブジェクト
	/// </summary>
	[SerializeField]
	UISprite m_texHeroPictureIcon;
	/// <summary>
	/// 背景アイコンオブジェクト
	/// </summary>
	[SerializeField]
	UISprite m_texWallPaperIcon;
	/// <summary>
	/// キャラクター画像ID
	/// </summary>
	private int m_selectedHeroPictureId = 0;
	/// <summary>
	/// 背景ID
	/// </summary>
	private int m_selectedWallPaperId = 0;
	/// <summary>
	/// コールバック用
	/// </summary>
	private System.Action m_callback = null;

	/// <summary>
	/// 通信結果のデータ
	/// </summary>
	private TexChangeWindowDefine.ResponseData m_response = new TexChangeWindowDefine.ResponseData();

	/// <summary>
	/// ウィンドウオブジェクト作成
	/// </summary>
	public static TexChangeWindow Show(System.Action callback = null)
	{
		string path = "Scene/Option/TexChangeWindow";
		var window = SubMenuBase.ShowWindow(path);
		var component = window.GetComponent<TexChangeWindow>();

		component.SetCallback(callback);

		return component;
	}

	/// <summary>
	/// アウェイク
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// Both name labels are reset to null in Awake, before any list data has arrived.
		UIUtility.SetLabelInChildren(m_lblHeroPictureName, null);
		UIUtility.SetLabelInChildren(m_lblWallPaperName, null);
	}

	/// <summary>
	/// スタート
	/// </summary>
	public override void Start()
	{
		base.Start();

		SetTitle("IDC_TEXT_0000141", HINT_TYPE.HINT_TYPE_NONE);

		UIUtility.SetButtonActionInChildren(m_btnSelectHeroPicture, new EventDelegate.Callback(this._OnClickChangeHeroPicture));
		UIUtility.SetButtonActionInChildren(m_btnSelectWallPaper, new EventDelegate.Callback(this._OnClickChangeWallPaper));
		UIUtility.SetButtonActionInChildren(m_btnChange, new EventDelegate.Callback(this._OnClickChange));

		// Because the id is negative, _InitSettingHeroPicture takes the user's hero_picture_id
		// once the reply arrives.
		m_selectedHeroPictureId = -1;  //ユーザー情報の画像IDは0でありたまたま選択しているキャラが使っている選択中フレーム描画が起きるため
		_GetInitData();
	}

	public void SetCallback(System.Action callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// キャラクター画像変更を押下した時
	/// </summary>
	private void _OnClickChangeHeroPicture()
	{
		SoundManager.GetInstance().GenerateSE(221);
		// The current picture id is passed so the list frames it. The select type defaults to
		// CHARACTER.
		TexChangeListWindow window = TexChangeListWindow.Show(m_response, m_selectedHeroPictureId);
		window.onSelectListItem = this._OnSelectListItem;
	}

	/// <summary>
	/// 背景変更を押下した時
	/// </summary>
	private void _OnClickChangeWallPaper()
	{
		SoundManager.GetInstance().GenerateSE(221);
		TexChangeListWindow window = TexChangeListWindow.Show(m_response, m_selectedWallPaperId, TexChangeWindowDefine.SELECT_TYPE.BACKGROUND);
		window.onSelectListItem = this._OnSelectListItem;
	}

	/// <summary>
	/// 一覧リストアイテム選択時
	/// </summary>
	private void _OnSelectListItem(TexChangeListItem selection)
	{

		// A wallpaper choice stores the item hero's wallpaper_id and a picture choice stores the
		// picture's id. Only the matching icon and label are refreshed.
		switch (selection.selectType) {
			case TexChangeWindowDefine.SELECT_TYPE.BACKGROUND:
				m_selectedWallPaperId = selection.hero.wallpaper_id;
				_InitSettingWallPaper();
				break;
			case TexChangeWindowDefine.SELECT_TYPE.CHARACTER:
				m_selectedHeroPictureId = selection.heroPicture.id;
				_InitSettingHeroPicture();
				break;
		}
	}

	/// <summary>
	/// テクスチャ初期データ取得
	/// </summary>
	private void _GetInitData()
	{
		var network = GameManager.GetInstance().GetNetwork();
		var systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		// リクエストのパラメータのセット
		WWWForm param = new WWWForm();
		// Both requests send the session id and the master version, and the reply goes to
		// _GetHeroCallback.
		param.AddField("session_id", systemData.GetSessionId());
		param.AddField("master_version", systemData.GetMasterVersion());
		// 通信処理
		network.RequestConnection("api/option/list_info", param, _GetHeroCallback);
	}

	/// <summary>
	/// キャラクター情報取得コールバック
	/// </summary>
	private void _GetHeroCallback(string json)
	{
		var paramManager = GameManager.GetInstance().GetParamManager();

		//パースデータ
		var parseData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

		//ユーザーが保持ているヒーローピクチャ
		IList userHeroPictureList = parseData["user_hero_picture_list"] as IList;
		//パースしプレイヤーに格納
		m_response.userHeroPictureList = paramManager.LoadParamListByJSON<UserHeroPictureParam>(userHeroPictureList);

		//ヒーローピクチャ
		IList heroPictureList = parseData["hero_picture_list"] as IList;
		//パースしプレイヤーに格納
		m_response.heroPictureList = paramManager.LoadParamListByJSON<HeroPictureParam>(heroPictureList);
		//デフォルトを追加後多言語化
		HeroPictureParam param = new HeroPictureParam();
		// The default entry carries a text key as its name and is inserted at index 0 before
		// localization, so its name is converted like the others. Its id keeps HeroPictureParam's
		// default value.
		param.name = "IDC_TEXT_0000181";
		m_response.heroPictureList.Insert(0, param);
		LocalizeUtility.LocalizationByParam<HeroPictureParam>(ref m_response.heroPictureList, "name");

		// ユーザーのヒーローリスト（ステージ進行で増える）
		IList userHeroList = parseData["user_hero_list"] as IList;
		m_response.userHeroList = paramManager.LoadParamListByJSON<UserHeroParam>(userHeroList);

		// ユーザー情報
		IDictionary userData = parseData["user"] as IDictionary;
		m_response.user = paramManager.LoadParamByJSON<UserParam>(userData);

		// Both icons are set only after every list and the user have been stored, because both
		// methods read m_response.
		_InitSettingHeroPicture();
		_InitSettingWallPaper();
	}

	/// <summary>
	/// キャラクター画像の初期テクスチャ
	/// </summary>
	private void _InitSettingHeroPicture()
	{
		// With no pictures the method returns early, so m_selectedHeroPictureId stays -1 and the
		// icon and label are left unchanged.
		if (m_response.heroPictureList.IsEmpty() == true) {
			return;
		}

		//ウィンドウを開くと現在の画像が表示されるようにする
		if (m_selectedHeroPictureId < 0) {
			// Only a negative id is replaced, so a picture id of 0 counts as a real choice here,
			// unlike the wallpaper check, which also replaces 0.
			m_selectedHeroPictureId = m_response.user.hero_picture_id;
		}

		//アトラス内のスプライトそ変更
		HeroPictureParam param = m_response.heroPictureList.Find((x) => { return x.id == m_selectedHeroPictureId; });
		if (param != null) {
			UIAtlas iconAtlas = MahotobiUtility.GetIconAtlas(ATLAS_TYPE.ATLAS_TYPE_ICON_CHR_STAND.GetVariable());
			m_texHeroPictureIcon.atlas			= iconAtlas;
			// The icon id is padded to seven digits; for example, icon_id 42 gives
			// "ChrThIC0000042".
			m_texHeroPictureIcon.spriteName	= "ChrThIC" + param.icon_id.ToString("D7");
			UIUtility.SetLabelInChildren(m_lblHeroPictureName, param.name);
		}
	}

	/// <summary>
	/// 背景の初期テクスチャ
	/// </summary>
	private void _InitSettingWallPaper()
	{

		//ウィンドウを開くと現在の画像が表示されるようにする
		if (m_selectedWallPaperId <= 0) {
			// m_selectedWallPaperId starts at 0, so the first call takes the user's wallpaper_id,
			// and any id of 0 or less is replaced the same way.
			m_selectedWallPaperId = m_response.user.wallpaper_id;
		}

		// The search covers the full hero master list, not just the user's heroes, and uses the
		// first hero whose wallpaper_id matches. If none matches, the icon and label stay as they
		// were.
		List<HeroParam> heroParams = GameManager.GetInstance().GetParamManager().GetHeroParamList();
		//アトラス内のスプライトそ変更
		HeroParam param = heroParams.Find((x) => { return x.wallpaper_id == m_selectedWallPaperId; });
		if (param != null) {
			UIAtlas iconAtlas = MahotobiUtility.GetIconAtlas(ATLAS_TYPE.ATLAS_TYPE_ICON_BG.GetVariable());
			m_texWallPaperIcon.atlas			= iconAtlas;
			// The wallpaper icon id is padded to seven digits as well; for example, 5 gives
			// "BGIC0000005".
			m_texWallPaperIcon.spriteName	= "BGIC" + param.wallpaper_icon_id.ToString("D7");
			UIUtility.SetLabelInChildren(m_lblWallPaperName, param.wallpaper_name);
		}
	}

	/// <summary>
	/// 変更ボタン
	/// </summary>
	private void _OnClickChange()
	{
		var network = GameManager.GetInstance().GetNetwork();
		var systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		// リクエストのパラメータのセット
		WWWForm param = new WWWForm();
		param.AddField("session_id", systemData.GetSessionId());
		param.AddField("master_version", systemData.GetMasterVersion());
		// Both ids are always sent, including one the player did not change.
		param.AddField("wallpaper_id", m_selectedWallPaperId);
		param.AddField("hero_picture_id", m_selectedHeroPictureId);
		// 通信処理
		network.RequestConnection("api/option/change", param, _ChangeCallback);
	}

	/// <summary>
	/// キャラクター画像、背景変更結果コールバック
	/// </summary>
	private void _ChangeCallback(string json)
	{
		var userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		var parseData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
		var paramManager = GameManager.GetInstance().GetParamManager();

		// ユーザー情報
		IDictionary tmpUser = parseData["user"] as IDictionary;
		UserParam user = paramManager.LoadParamByJSON<UserParam>(tmpUser);
		// The user returned by the server replaces the stored user data before the scene is
		// updated from it.
		userData.user = user;

		var sceneManager = GameManager.GetInstance().GetSceneManager();
		// The scene updates run only when the current scene is a MainMenuScene.
		var scene = sceneManager.GetScene() as MainMenuScene;

		if (scene != null) {

			MahotobiUtility.GetWallPapperTexture(user.wallpaper_id, (obj) =>
			{
				// The sub-menu is checked inside the texture callback, and the background is
				// changed only when none of these four menus is current.
				if (!(scene.GetSubMenuComponent() is DungeonSelectMenuComponent)
						&& !(scene.GetSubMenuComponent() is PartyMenuComponent)
						&& !(scene.GetSubMenuComponent() is BattleMenuComponent)
						&& !(scene.GetSubMenuComponent() is AlchemyMenuComponent)
					) {
					scene.ChangeBackGround(obj as Texture);
				}
			});
			// The character texture is updated whatever sub-menu is open.
			scene.ChangeCharacterTexture(user.hero_picture_id);
		}

		// The window closes before the caller's callback runs.
		CloseSelf();

		if (m_callback != null) {
			m_callback();
		}
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}

	/// <summary>
	/// 破棄時
	/// </summary>
	private void OnDestroy()
	{
		// Both icon atlases this window uses are requested for release when it is destroyed.
		MahotobiUtility.RequestIconAtlasDestroy(ATLAS_TYPE.ATLAS_TYPE_ICON_BG.GetVariable());
		MahotobiUtility.RequestIconAtlasDestroy(ATLAS_TYPE.ATLAS_TYPE_ICON_CHR_STAND.GetVariable());
	}
}
