/*
 * Shows the player's battle record screen: it requests record data from the server, then lets
 * toggles pick the battle type (normal or AI), the period (total, month or day) and, for month and
 * day, one of three past slots. Start sends the request, and the network callback Initialize
 * parses six lists, sorts the dated ones, runs base.Start, wires the toggle callbacks and sets the
 * default toggles. Every callback writes the shared selection fields m_battleType, m_recMode and
 * m_pastMode, and then a redraw runs through _UpdateView. _UpdateView picks the matching record,
 * decides the "new" badge against timestamps kept in save data, and refreshes the labels, the
 * radar mesh and the line graph. m_isInit keeps callbacks that fire during setup from playing the
 * click sound. The radar, the balloon and the graph camera are switched off while another window
 * covers this screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UIUtilities;

/// <summary>
/// 戦績
/// </summary>
public class BattleRecordMenuComponent : SubMenuComponent
{
	//==================================================
	// Private Fields
	//==================================================
	#region serialize fields
	/// <summary> タイプ選択グループ </summary>
	[SerializeField]
	private MhtbToggleGroup m_battleTypeGroup;
	/// <summary> 通常対戦ボタン </summary>
	[SerializeField]
	private MhtbToggle m_typeNormal;
	/// <summary> AI対戦ボタン </summary>
	[SerializeField]
	private MhtbToggle m_typeAi;

	/// <summary> 累計対戦ボタン </summary>
	[SerializeField]
	private MhtbToggle m_btnCumulativeTotal;
	/// <summary> 月間対戦ボタン </summary>
	[SerializeField]
	private MhtbToggle m_btnMonthRecord;
	/// <summary> 日間対戦ボタン </summary>
	[SerializeField]
	private MhtbToggle m_btnDailyRecord;

	/// <summary> モード切り替え </summary>
	[SerializeField]
	private MhtbToggleGroup m_tabsRight;
	/// <summary>[モードあり対戦] 左ボタン </summary>
	[SerializeField]
	private MhtbToggle m_btnLeft;
	/// <summary>[モードあり対戦] 左Label </summary>
	[SerializeField]
	private UILabel m_labelLeft;
	/// <summary>[モードあり対戦] 中央ボタン </summary>
	[SerializeField]
	private MhtbToggle m_btnCenter;
	/// <summary>[モードあり対戦] 中央Label </summary>
	[SerializeField]
	private UILabel m_labelCenter;
	/// <summary>[モードあり対戦] 右ボタン </summary>
	[SerializeField]
	private MhtbToggle m_btnRight;
	/// <summary>[モードあり対戦] 右Label </summary>
	[SerializeField]
	private UILabel m_labelRight;

	/// <summary> 中央対戦ボタン（過去結果） </summary>
	[SerializeField]
	private GameObject m_pastTournamentResults;

	/// <summary> 総対戦回数 </summary>
	[SerializeField]
	private UILabel m_totalBattleCountLabel;
	/// <summary> 累計レーティング </summary>
	[SerializeField]
	private UILabel m_ratingLabel;
	/// <summary> 勝利と対戦回数 </summary>
	[SerializeField]
	private UILabel m_victoryOrDefeteCountLabel;
	/// <summary>new表記用スプライト</summary>
	[SerializeField]
	private UISprite m_newSprite;
	/// <summary> 使用武器回数 </summary>
	[SerializeField]
	private UILabel m_usedWeaponCountLabel;
	/// <summary> スキル使用割合 </summary>
	[SerializeField]
	private UILabel m_usedSkillRateLabel;
	/// <summary> 行動確率グループ PVEのみ </summary>
	[SerializeField]
	private GameObject m_playerActionProbablity;
	/// <summary> 行動確率 </summary>
	[SerializeField]
	private UILabel m_playerActionProbablityLabel;

	/// <summary> レーダーグラフ部（枠） </summary>
	[SerializeField]
	private GameObject m_raderFrame;
	/// <summary> レーダーグラフ部（部分塗料） </summary>
	[SerializeField]
	private GameObject m_raderPlane;
	/// <summary> レーダーグラフ部の中心アンカー </summary>
	[SerializeField]
	private GameObject m_raderCenterAnchor;

	/// <summary> レーダーグラフ部の撃破数アンカー </summary>
	[SerializeField]
	private GameObject m_killAveAnchor;
	/// <summary> レーダーグラフ部の回線切断数アンカー </summary>
	[SerializeField]
	private GameObject m_disconnectAveAnchor;
	/// <summary> レーダーグラフ部の総対戦時間アンカー </summary>
	[SerializeField]
	private GameObject m_secondsAveAnchor;
	/// <summary> レーダーグラフ部のポイントアンカー </summary>
	[SerializeField]
	private GameObject m_pointAveAnchor;
	/// <summary> レーダーグラフ部の被撃墜数アンカー </summary>
	[SerializeField]
	private GameObject m_deadAveAnchor;

	/// <summary> 吹き出し </summary>
	[SerializeField]
	private UISprite m_ballonSprite;

	/// <summary>(グラフ上) 回線切断label </summary>
	[SerializeField]
	private UILabel m_disconnectAveLabel;
	/// <summary>(グラフ上) 総対戦時間label </summary>
	[SerializeField]
	private UILabel m_secondsAveLabel;

	/// <summary> レーティング推移グラフタイトル</summary>
	[SerializeField]
	private UILabel m_lblRatingGraphTitle;
	/// <summary> レーティング推移グラフXラベルリスト</summary>
	[SerializeField]
	private UILabel[] m_labelXList;
	/// <summary> レーティング推移グラフYラベルリスト</summary>
	[SerializeField]
	private UILabel[] m_labelYList;

	/// <summary> 折れ線グラフの左下 </summary>
	[SerializeField]
	private GameObject m_minAnchor;
	/// <summary> 折れ線グラフの右上 </summary>
	[SerializeField]
	private GameObject m_maxAnchor;
	/// <summary> 折れ線グラフの端点 </summary>
	[SerializeField]
	private GameObject[] m_vertexList;
	/// <summary> 折れ線グラフの折れ線 </summary>
	[SerializeField]
	private GameObject m_lineAnchor;
	#endregion

	#region not serialize fileds
	/// <summary>中央戦績情報（日間）のデータ保存用</summary>
	private List<CentralBattleRecordDayParam> m_centralBattleRecordDayParamList;
	/// <summary>中央戦績情報（月間）のデータ保存用</summary>
	private List<CentralBattleRecordMonthParam> m_centralBattleRecordMonthParamList;
	/// <summary>中央戦績情報（累計）のデータ保存用</summary>
	private List<CentralBattleRecordTotalParam> m_centralBattleRecordTotalParamList;
	/// <summary>中央戦績情報（日間）の武器リストデータ保存用</summary>
	private List<CentralBattleRecordDayWeaponParam> m_centralBattleRecordDayWeaponParamList;
	/// <summary>中央戦績情報（月間）の武器リストデータ保存用</summary>
	private List<CentralBattleRecordMonthWeaponParam> m_centralBattleRecordMonthWeaponParamList;
	/// <summary>中央戦績情報（累計）の武器リストデータ保存用</summary>
	private List<CentralBattleRecordTotalWeaponParam> m_centralBattleRecordTotalWeaponParamList;

	/// <summary>表示データ切り替え用</summary>
	private GameDefines.BATTLE_TYPE m_battleType;
	/// <summary>表示データ切り替え用</summary>
	private BattleRecordMenuDefines.RECORD_MODE m_recMode;
	/// <summary>表示データ切り替え用</summary>
	private BattleRecordMenuDefines.PAST_MODE m_pastMode;

	/// <summary>総戦績閲覧</summary>
	private bool m_isViewedTotal = false;
	/// <summary>月間戦績閲覧</summary>
	private bool m_isViewedMonth = false;
	/// <summary>日間戦績閲覧</summary>
	private bool m_isViewedDay = false;

	/// <summary>総戦績新規データあり</summary>
	private bool m_isNewTotal = false;
	/// <summary>月間戦績新規データあり</summary>
	private bool m_isNewMonth = false;
	/// <summary>日間戦績新規データあり</summary>
	private bool m_isNewDay = false;
	/// <summary>初期化済み</summary>
	private bool m_isInit = false;
	#endregion

	//==================================================
	// Public Methods
	//==================================================
	public static BattleRecordMenuComponent Show()
	{
		//メインウィンドウを取得
		GameObject window = SubMenuBase.ShowWindow("Scene/BattleRecord/BattleRecordScene", null, true);
		// ShowWindow returns the window object built from the scene path, and the component is
		// read from it. GetComponent yields null if that object has no BattleRecordMenuComponent.
		return window.GetComponent<BattleRecordMenuComponent>();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		// The base setup runs first, and then every value label is blanked so nothing shows before
		// the server data arrives.
		base.Awake();

		//エディタ上では見えているけど、実際はなしラベルたちが見ちゃダメなので、エディタで見えるように残しておく
		m_totalBattleCountLabel.text = null;
		m_ratingLabel.text = null;
		m_victoryOrDefeteCountLabel.text = null;
		m_usedWeaponCountLabel.text = null;
		m_usedSkillRateLabel.text = null;
		m_playerActionProbablityLabel.text = null;

		m_lblRatingGraphTitle.text = null;

		// The axis label arrays are blanked here. They are also passed to the graph builder on
		// every view update.
		foreach (UILabel label in m_labelXList)
		{
			label.text = null;
		}
		foreach (UILabel label in m_labelYList)
		{
			label.text = null;
		}

		// The badge stays hidden until _UpdateLabel sets it from rec.isNew.
		m_newSprite.gameObject.SetActive(false);

		// 日間のタブを表示しない
		m_tabsRight.gameObject.SetActive(false);
	}

	/// <summary>シーン開始時処理</summary>
	public override void Start()
	{
		// タイトル設定
		SetTitle("IDC_TEXT_0001598");	// 戦績

		// m_isInit stays false until Initialize finishes. Any toggle callback that runs during
		// that setup therefore skips the click sound.
		m_isInit = false;

		// ヘルプデータ
		GameManager.GetInstance().GetHelpManager().CheckRead(HelpDefine.SCENE_TYPE.SCENE_TYPE_BATTLE_RECORD);

		// 背景
		Texture tex = null;
		tex = MahotobiUtility.GetDungeonBgTexture(100);
		// The background, character visibility and back button are set before the request is sent.
		// All data-dependent setup waits for the response in Initialize.
		GetMainMenu().ChangeBackGround(tex);
		// キャラを非表示
		SubMenuBase.GetMainMenu().SetVisibleCharacter(false);
		// ヘッダーのホームボタンを戻るボタンにする
		GetMainMenu().ChangeHomeToBack();

		// 戦績取得
		this._RequestGetRecord();
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void OnDestroyMenu()
	{
		// This restores the character that Start hid with SetVisibleCharacter(false).
		base.OnDestroyMenu();
		// キャラを表示
		SubMenuBase.GetMainMenu().SetVisibleCharacter(true);
	}

	/// <summary>
	/// ウィンドウ進出開始時
	/// </summary>
	public override void OnOpenedWindow(GameObject windowObj)
	{
		base.OnOpenedWindow(windowObj);

        // The radar meshes, the balloon and the graph camera are turned off when another window
        // opens over this one. OnClosedWindow turns them back on.
        m_raderFrame.SetActive(false);
        m_raderPlane.SetActive(false);
        m_ballonSprite.gameObject.SetActive(false);
        //GRAPHカメラはOverlayなのでギアやボタンの情報から表の上に描画を持ち上げる
        //ウィンドウを閉じたときに戻す
        this._SetCameraEnabled("GraphCamera", false);
	}

	/// <summary>
	/// ウィンドウから戻ってきた時
	/// </summary>
	public override void OnClosedWindow()
	{
		base.OnClosedWindow();

		// Restoration happens only when no window is still current, so closing one of several
		// stacked windows keeps the graph hidden.
		if (SubMenuBase.GetMainMenu().GetCurrentWindow() == null)
		{
			m_raderFrame.SetActive(true);
			m_raderPlane.SetActive(true);
			m_ballonSprite.gameObject.SetActive(true);
			this._SetCameraEnabled("GraphCamera", true);
		}
	}

	/// <summary>
	/// カメラのOn・Off
	/// </summary>
	private void _SetCameraEnabled(string name,bool enabled)
	{
		// FindChild looks up the named child under this object. If the child or its Camera is
		// missing, the call quietly does nothing.
		var go = this.gameObject.transform.FindChild(name);
		if (go != null)
		{
			Camera graphCamera = go.GetComponent<Camera>();
			if (graphCamera != null)
			{
				graphCamera.enabled = enabled;
			}
		}
	}


	/// <summary>
	/// ヘッダーのホームボタンクリック時.
	/// </summary>
	public override void OnClickBackHome()
	{
		// This undoes the ChangeHomeToBack done in Start before the screen is left.
		SubMenuBase.GetMainMenu().ChangeBackToHome();

		// 遷移元がバトル終了画面の場合はバトルシーン(Ranking表示)に戻る
		BattleRecordAttribute attribute = GetAttribute() as BattleRecordAttribute;
		// The "as" cast gives null both when no attribute was passed and when the attribute is of
		// another type. In either case the base back-to-home behaviour runs.
		if (attribute != null)
		{
			SubMenuBase.GetMainMenu().ShowSubMenu("Scene/Battle/BattleScene");
		}
		else { 
			
			base.OnClickBackHome();
		}
		
	
	}
	//==================================================
	// Private Methods
	//==================================================
	#region 通信関連
	/// <summary>
	/// 戦績情報の取得
	/// </summary>
	private void _RequestGetRecord()
	{
		// The form carries the session id and the master version taken from the system data.
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData System = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm req = new WWWForm();
		req.AddField("session_id", System.GetSessionId());
		req.AddField("master_version", System.GetMasterVersion());

		// The response JSON string is handed to Initialize, which does all setup that needs the
		// record data.
		network.RequestConnection("api/online/battle/record", req, this.Initialize);
	}
	#endregion

	/// <summary>
	/// Start後の初期化処理
	/// </summary>
	/// <param name="json">戦績情報の取得処理からのJSON情報</param>
	private void Initialize(string json)
	{

		// 閲覧するデータをJSONから読み込み
		this.LoadByJson(json);

		// 戦績を日付順に並び変える
		m_centralBattleRecordDayParamList.Sort((x, y) => x.ymd - y.ymd);
		// The dated lists are sorted ascending by their yyyyMMdd or yyyyMM integer, using
		// subtraction as the comparer. Total lists are not sorted because they are looked up by
		// battle type only. base.Start runs after this, so later setup sees loaded, ordered data.
		m_centralBattleRecordDayWeaponParamList.Sort((x, y) => x.ymd - y.ymd);
		m_centralBattleRecordMonthParamList.Sort((x, y) => x.ym - y.ym);
		m_centralBattleRecordMonthWeaponParamList.Sort((x, y) => x.ym - y.ym);

		// これ以降、Start実行前にも動く初期設定を行うこと
		base.Start();

		// コールバック設定
		m_typeNormal.gameObject.SetToggleActionInChildren( this.OnClickNormalBattleBtn);
		// Callbacks are wired only after LoadByJson has filled the lists. Until then the list
		// fields are null, and _UpdateView reads them.
		m_typeAi.gameObject.SetToggleActionInChildren( this.OnClickAiBattleBtn);

		m_btnCumulativeTotal.gameObject.SetToggleActionInChildren(this.OnClickComulativeTotalBtn);
		m_btnMonthRecord.gameObject.SetToggleActionInChildren(this.OnClickMonthlyRecordBtn);
		m_btnDailyRecord.gameObject.SetToggleActionInChildren(this.OnClickDailtyRecordBtn);

		m_btnLeft.gameObject.SetToggleActionInChildren(this.OnClickLeftBtn);
		m_btnCenter.gameObject.SetToggleActionInChildren(this.OnClickCenterBtn);
		m_btnRight.gameObject.SetToggleActionInChildren(this.OnClickRightBtn);

		// All eight toggles get the same default and pressed label colour pairs.
		m_typeNormal.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));
		m_typeNormal.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));
		m_typeAi.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));
		m_typeAi.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));

		m_btnCumulativeTotal.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));
		m_btnCumulativeTotal.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));
		m_btnMonthRecord.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));
		m_btnMonthRecord.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));
		m_btnDailyRecord.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));
		m_btnDailyRecord.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));

		m_btnLeft.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));
		m_btnLeft.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));
		m_btnCenter.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));
		m_btnCenter.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));
		m_btnRight.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));
		m_btnRight.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));

		// フラグ初期化
		m_isViewedTotal = false;
		// The viewed flags are reset, so the first view of each period after a load compares
		// against the saved timestamp again.
		m_isViewedMonth = false;
		m_isViewedDay = false;

		//表示初期化
		//common
		m_typeNormal.value = true;
		//総戦績が初期表示とする。
		m_btnCumulativeTotal.value = true;
		//別タブの表示更新が走るのはinitが終わった後のため、ここでは判定を行わない
		m_isInit = true;
	}
	#region JSON処理
	/// <summary>
	/// Each of the six lists starts empty and is replaced only when its key exists with a non-null
	/// value. A missing key leaves an empty list rather than null.
	/// </summary>
	private void LoadByJson(string json)
	{
		// The parameter manager turns each raw JSON list into typed parameter objects.
		var pm = GameManager.GetInstance().GetParamManager();
		// Json解析
		Dictionary<string, object> res = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json);

		//戦績情報
		m_centralBattleRecordDayParamList = new List<CentralBattleRecordDayParam>();
		// This pattern repeats for every key: check that the key exists, check that its value is
		// non-null, read it as IList, and convert it with LoadParamListByJSON.
		if (res.ContainsKey("central_battle_record_day_list") && res["central_battle_record_day_list"] != null)
		{
			var rsCentralBattleRecordDayList = res.Get("central_battle_record_day_list") as IList;
			m_centralBattleRecordDayParamList = pm.LoadParamListByJSON<CentralBattleRecordDayParam>(rsCentralBattleRecordDayList);
		}
		m_centralBattleRecordDayWeaponParamList = new List<CentralBattleRecordDayWeaponParam>();
		if (res.ContainsKey("central_battle_record_day_weapon_list") && res["central_battle_record_day_weapon_list"] != null)
		{
			var rsCentralBattleRecordDayList = res.Get("central_battle_record_day_weapon_list") as IList;
			m_centralBattleRecordDayWeaponParamList = pm.LoadParamListByJSON<CentralBattleRecordDayWeaponParam>(rsCentralBattleRecordDayList);
		}
		m_centralBattleRecordMonthParamList = new List<CentralBattleRecordMonthParam>();
		if (res.ContainsKey("central_battle_record_month_list") && res["central_battle_record_month_list"] != null)
		{
			var rsCentralBattleRecordMonthList = res.Get("central_battle_record_month_list") as IList;
			m_centralBattleRecordMonthParamList = pm.LoadParamListByJSON<CentralBattleRecordMonthParam>(rsCentralBattleRecordMonthList);
		}
		m_centralBattleRecordMonthWeaponParamList = new List<CentralBattleRecordMonthWeaponParam>();
		if (res.ContainsKey("central_battle_record_month_weapon_list") && res["central_battle_record_month_weapon_list"] != null)
		{
			var rsCentralBattleRecordMonthList = res.Get("central_battle_record_month_weapon_list") as IList;
			m_centralBattleRecordMonthWeaponParamList = pm.LoadParamListByJSON<CentralBattleRecordMonthWeaponParam>(rsCentralBattleRecordMonthList);
		}
		m_centralBattleRecordTotalParamList = new List<CentralBattleRecordTotalParam>();
		if (res.ContainsKey("central_battle_record_total_list") && res["central_battle_record_total_list"] != null)
		{
			var rsCentralBattleRecordMonthList = res.Get("central_battle_record_total_list") as IList;
			m_centralBattleRecordTotalParamList = pm.LoadParamListByJSON<CentralBattleRecordTotalParam>(rsCentralBattleRecordMonthList);
		}
		m_centralBattleRecordTotalWeaponParamList = new List<CentralBattleRecordTotalWeaponParam>();
		if (res.ContainsKey("central_battle_record_total_weapon_list") && res["central_battle_record_total_weapon_list"] != null)
		{
			var rsCentralBattleRecordMonthList = res.Get("central_battle_record_total_weapon_list") as IList;
			m_centralBattleRecordTotalWeaponParamList = pm.LoadParamListByJSON<CentralBattleRecordTotalWeaponParam>(rsCentralBattleRecordMonthList);
		}
	}
	#endregion

	/// <summary>
	/// 更新系処理
	/// </summary>
	public override void Update()
	{
		// Only forwards to the base update; this screen has no per-frame work of its own.
		base.Update();
	}

	#region Setter/Getter
	//累計戦績を選ぶクリックイベント
	private void OnClickComulativeTotalBtn(bool isChecked)
	{
		// Toggle callbacks also arrive with isChecked false. Returning here means only a newly
		// checked toggle changes state and redraws.
		if (isChecked == false)
			return;

		// The click sound plays only for user clicks after initialization.
		if (m_isInit == true)
		{
			// サウンドマネージャー
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			// 操作音の再生
			soundManager.GenerateSE(221);
		}

		var pM = GameManager.GetInstance().GetParamManager();

		// 日間のタブは表示しない
		m_tabsRight.gameObject.SetActive(false);
		m_recMode = BattleRecordMenuDefines.RECORD_MODE.RECORD_MODE_TOTAL;
		m_pastMode = BattleRecordMenuDefines.PAST_MODE.PAST_MODE_NONE;

		m_lblRatingGraphTitle.text = pM.GetMessage("IDC_TEXT_0001618");	// CUMULATIVE TOTAL RECORD

		// 表示を更新
		this._UpdateView();
	}
	
	/// <summary>
	/// Switches to the monthly view. It sets the three slot labels, sets the mode to month and the
	/// slot to the left one, and then checks the left toggle.
	/// </summary>
	private void OnClickMonthlyRecordBtn(bool isChecked)
	{
		if (isChecked == false)
			return;

		// The click sound plays only after init, the same as in the other handlers.
		if (m_isInit == true)
		{
			// サウンドマネージャー
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			// 操作音の再生
			soundManager.GenerateSE(221);
		}

		// This handler never calls _UpdateView directly. The redraw comes through the left
		// toggle's handler, which sets PAST_MODE_LEFT again and calls _UpdateView.
		var pM = GameManager.GetInstance().GetParamManager();

		// 日間のタブを表示
		m_tabsRight.gameObject.SetActive(true);

		//一番左にそろえる（じゃないと月の日数に応じて位置がずれる）
		m_labelLeft.text = pM.GetMessage("IDC_TEXT_0001666");
		m_labelCenter.text = pM.GetMessage("IDC_TEXT_0001667");
		m_labelRight.text = pM.GetMessage("IDC_TEXT_0001668");

		// m_recMode is set before the left toggle is checked, so the redraw triggered by that
		// toggle already reads the month mode.
		m_recMode = BattleRecordMenuDefines.RECORD_MODE.RECORD_MODE_MONTH;
		m_pastMode = BattleRecordMenuDefines.PAST_MODE.PAST_MODE_LEFT;

		m_lblRatingGraphTitle.text = pM.GetMessage("IDC_TEXT_0001681");	// MONTHLY MILAGE

		//月かも戻ってきた時に、→が選ばれていると、日間→(総戦績)→月間の初期表示が壊れる。
		//OnClickLeftBtnを呼ぶか、
		//m_btnLeft.valueをtrueにすると、viewの表示は立っている操作も切り替わる
		m_btnLeft.value = true;

	}
	
	/// <summary>
	/// The daily counterpart of OnClickMonthlyRecordBtn: it uses the same steps with the day labels
	/// and RECORD_MODE_DAY.
	/// </summary>
	private void OnClickDailtyRecordBtn(bool isChecked)
	{
		if (isChecked == false)
			return;

		if (m_isInit == true)
		{
			// サウンドマネージャー
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			// 操作音の再生
			soundManager.GenerateSE(221);
		}

		// Like the monthly handler, the redraw here comes through m_btnLeft being set to true.
		var pM = GameManager.GetInstance().GetParamManager();

		// 日間のタブを表示
		m_tabsRight.gameObject.SetActive(true);

		//一番左にそろえる（じゃないと月の日数に応じて位置がずれる）
		m_labelLeft.text = pM.GetMessage("IDC_TEXT_0001635");
		m_labelCenter.text = pM.GetMessage("IDC_TEXT_0001636");
		m_labelRight.text = pM.GetMessage("IDC_TEXT_0001637");

		m_recMode = BattleRecordMenuDefines.RECORD_MODE.RECORD_MODE_DAY;
		m_pastMode = BattleRecordMenuDefines.PAST_MODE.PAST_MODE_LEFT;

		m_lblRatingGraphTitle.text = pM.GetMessage("IDC_TEXT_0001650");	// DAILY MILAGE

        //月かも戻ってきた時に、→が選ばれていると、日間→(総戦績)→月間の初期表示が壊れる。
        //OnClickLeftBtnを呼ぶか、
        //m_btnLeft.valueをtrueにすると、viewの表示は立っている操作も切り替わる
        m_btnLeft.value = true;
	}
	/// <summary>
	/// The left slot means today in day mode and this month in month mode. Only m_pastMode changes;
	/// m_recMode is kept.
	/// </summary>
	private void OnClickLeftBtn(bool isChecked)
	{
		//間違えて2回逆の変更を呼んでしまう
		if (isChecked == false)
			return;

		if (m_isInit == true)
		{
			// サウンドマネージャー
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			// 操作音の再生
			soundManager.GenerateSE(221);
		}

		// Only the slot changes here, and _UpdateView maps it to a date according to the current
		// m_recMode.
		m_pastMode = BattleRecordMenuDefines.PAST_MODE.PAST_MODE_LEFT;

		_UpdateView();
	}
	/// <summary>
	/// The center slot means yesterday in day mode and last month in month mode.
	/// </summary>
	private void OnClickCenterBtn(bool isChecked)
	{
		if (isChecked == false)
			return;

		if (m_isInit == true)
		{
			// サウンドマネージャー
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			// 操作音の再生
			soundManager.GenerateSE(221);
		}

		m_pastMode = BattleRecordMenuDefines.PAST_MODE.PAST_MODE_CENTER;
		
		_UpdateView();
	}
	/// <summary>
	/// The right slot means two days ago in day mode and two months ago in month mode.
	/// </summary>
	private void OnClickRightBtn(bool isChecked)
	{
		if (isChecked == false)
			return;

		if (m_isInit == true)
		{
			// サウンドマネージャー
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			// 操作音の再生
			soundManager.GenerateSE(221);
		}

		m_pastMode = BattleRecordMenuDefines.PAST_MODE.PAST_MODE_RIGHT;
		
		_UpdateView();
	}

	/// <summary>
	/// 「通常」ボタンがクリックされたときに呼ばれるコールバック.
	/// </summary>
	private void OnClickNormalBattleBtn(bool isChecked)
	{
		// This handler has no isChecked guard, so it runs on both check and uncheck events of the
		// normal toggle.
		if (m_isInit == true)
		{
			// サウンドマネージャー
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			// 操作音の再生
			soundManager.GenerateSE(221);
		}

		// The normal type shows the action probability group, the default balloon sprite, and the
		// disconnect and seconds labels on the graph.
		m_battleType = GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL;

		m_playerActionProbablity.SetActive(true);
		m_ballonSprite.spriteName = "btl_record_graph_balloon";

		m_disconnectAveLabel.gameObject.SetActive(true);
		m_secondsAveLabel.gameObject.SetActive(true);

		this._UpdateView();
	}
	/// <summary>
	/// 「AI」ボタンがクリックされたときに呼ばれるコールバック.
	/// </summary>
	private void OnClickAiBattleBtn(bool isChecked)
	{
		if (m_isInit == true)
		{
			// サウンドマネージャー
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			// 操作音の再生
			soundManager.GenerateSE(221);
		}

		// AI battles hide the disconnect and seconds labels because CreateRaderMesh forces those
		// two axes to zero for BATTLE_TYPE_AUTO. The action probability group is hidden as well.
		m_battleType = GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO;

		m_playerActionProbablity.SetActive(false);
		m_ballonSprite.spriteName = "btl_record_graph_balloon_autobattle";

		m_disconnectAveLabel.gameObject.SetActive(false);
		m_secondsAveLabel.gameObject.SetActive(false);

		// The redraw runs after the type-specific widgets are switched, so labels and radar match
		// the new type.
		this._UpdateView();
	}

	/// <summary>
	/// 更新系処理
	/// </summary>
	private void _UpdateView()
	{
		// 選択されている戦績
		BattleRecordBase rec = null;

		// 戦績（武器）
		List<BattleRecordWeaponBase> weaponRecs = new List<BattleRecordWeaponBase>();

		// 対戦形態が一致している戦績のみ対象
		List<CentralBattleRecordDayParam> filtererdDayRecs = m_centralBattleRecordDayParamList.FindAll(x => x.battle_type == (int)m_battleType);

		// モード別
		switch (m_recMode)
		{
			// _UpdateView first filters the day records by m_battleType, because the line graph
			// also uses that filtered list in every mode. It then chooses one record for the
			// current mode and slot and collects that record's weapon rows. Today's slot is
			// encoded as yyyyMMdd, so records are matched by integer equality on ymd.
			case BattleRecordMenuDefines.RECORD_MODE.RECORD_MODE_DAY:
				// 日間
				switch (m_pastMode)
				{
					case BattleRecordMenuDefines.PAST_MODE.PAST_MODE_LEFT:
						// 本日

						// 本日の年月日表現
						int toDayFormatOfYMD = int.Parse(DateTime.Today.ToString("yyyyMMdd"));

						// 指定日付に相当する戦績情報を取得
						rec = BattleRecordBase.Generate(filtererdDayRecs.Find(p => p.ymd == toDayFormatOfYMD));
						// The "new" check runs only for today's slot. Yesterday and the day before
						// keep whatever isNew Generate gives them.
						if (rec != null)
						{
							// m_isViewedDay makes the save-data comparison happen once per load.
							// Later switches reuse m_isNewDay, so the badge stays while the screen
							// is open even though the saved time has already moved forward.
							if (!m_isViewedDay)
							{
								// With no saved key, the record counts as new and its update_at is
								// stored as the baseline.
								if (SaveDataUtility.HasKey("battleRecordDateDay"))
								{
									var nultiplicationRatio = SaveDataUtility.GetString("battleRecordDateDay", string.Empty);

									// If either timestamp string is empty, nothing is parsed, the
									// record is not marked new, and it is still counted as viewed
									// below.
									if (!string.IsNullOrEmpty(rec.update_at) && !string.IsNullOrEmpty(nultiplicationRatio))
									{
										DateTime updatedAt = DateTime.Parse(rec.update_at);
										DateTime savedAt = DateTime.Parse(nultiplicationRatio);

										// The record is new only if the server time is strictly
										// later. An equal time keeps it old and leaves the saved
										// value unchanged.
										if (updatedAt > savedAt)
										{
											//新規
											m_isNewDay = true;
											SaveDataUtility.SetString("battleRecordDateDay", rec.update_at);
										}
									}
								}
								else
								{
									m_isNewDay = true;
									SaveDataUtility.SetString("battleRecordDateDay", rec.update_at);
								}
								// This is set on both the new and the not-new path, so save data
								// is touched at most once per load for the day view.
								m_isViewedDay = true;
							}
							rec.isNew = m_isNewDay;
						}
						break;

					// Yesterday is DateTime.Today.AddDays(-1) formatted as yyyyMMdd, so a month or
					// year boundary is handled by DateTime.
					case BattleRecordMenuDefines.PAST_MODE.PAST_MODE_CENTER:
						// 昨日

						// 昨日の年月日表現
						int ystDayFormatOfYMD = int.Parse(DateTime.Today.AddDays(-1).ToString("yyyyMMdd"));

						// 指定日付に相当する戦績情報を取得
						rec = BattleRecordBase.Generate(filtererdDayRecs.Find(p => p.ymd == ystDayFormatOfYMD));
						break;

					// The day before yesterday uses AddDays(-2) in the same way.
					case BattleRecordMenuDefines.PAST_MODE.PAST_MODE_RIGHT:
						// 一昨日

						// 一昨日の年月日表現
						int bfDayFormatOfYMD = int.Parse(DateTime.Today.AddDays(-2).ToString("yyyyMMdd"));

						// 指定日付に相当する戦績情報を取得
						rec = BattleRecordBase.Generate(filtererdDayRecs.Find(p => p.ymd == bfDayFormatOfYMD));
						break;

				}

				// 戦績（武器）を取得
				if (rec != null)
				{
					// 対戦形態が一致している戦績、かつ指定日付に一致している戦績を対象
					List<CentralBattleRecordDayWeaponParam> filtererdDayWeaponRecs =
						m_centralBattleRecordDayWeaponParamList.FindAll(x => x.battle_type == (int)m_battleType);
					// The weapon rows must match both the battle type and the chosen record's ymd.
					// They are collected only when a record was found.
					foreach (CentralBattleRecordDayWeaponParam r in filtererdDayWeaponRecs.FindAll(x => x.ymd == rec.ymd))
					{
						weaponRecs.Add(BattleRecordWeaponBase.Generate(r));
					}
				}
				break;
			// The monthly branch works like the daily one but matches on the yyyyMM integer field
			// ym.
			case BattleRecordMenuDefines.RECORD_MODE.RECORD_MODE_MONTH:
				// 対戦形態が一致している戦績のみ対象
				List<CentralBattleRecordMonthParam> filtererdMonthRecs = m_centralBattleRecordMonthParamList.FindAll(x => x.battle_type == (int)m_battleType);

				// 月間
				switch (m_pastMode)
				{
					case BattleRecordMenuDefines.PAST_MODE.PAST_MODE_LEFT:
						// 今月

						// 今月の年月表現
						int toExpOfYM = int.Parse(DateTime.Today.ToString("yyyyMM"));

						// 指定年月に一致する戦績情報を取得
						rec = BattleRecordBase.Generate(filtererdMonthRecs.Find(p => p.ym == toExpOfYM));
						// Only the current month's slot checks and stores the saved timestamp
						// under the month key.
						if (rec != null)
						{
							// As in the day branch, the comparison runs once per load, and
							// m_isNewMonth carries the result to later redraws.
							if (!m_isViewedMonth)
							{
								if (SaveDataUtility.HasKey("battleRecordDateMonth"))
								{
									var nultiplicationRatio = SaveDataUtility.GetString("battleRecordDateMonth", string.Empty);
									
									// Unlike the day branch, these Parse calls run without an
									// empty-string check.
									DateTime updatedAt = DateTime.Parse(rec.update_at);
									DateTime savedAt = DateTime.Parse(nultiplicationRatio);

									if (updatedAt > savedAt)
									{
										//新規
										m_isNewMonth = true;
										SaveDataUtility.SetString("battleRecordDateMonth", rec.update_at);
									}
								}
								else
								{
									m_isNewMonth = true;
									SaveDataUtility.SetString("battleRecordDateMonth", rec.update_at);
								}
								// The month record is counted as viewed on both outcomes of the
								// comparison.
								m_isViewedMonth = true;
							}
							rec.isNew = m_isNewMonth;
						}

						break;
					// Last month is AddMonths(-1) formatted as yyyyMM, so going back from January
					// lands on December of the previous year.
					case BattleRecordMenuDefines.PAST_MODE.PAST_MODE_CENTER:
						// 先月

						// 先月の年月表現
						int ltExpOfYM = int.Parse(DateTime.Today.AddMonths(-1).ToString("yyyyMM"));

						// 指定年月に一致する戦績情報を取得
						rec = BattleRecordBase.Generate(filtererdMonthRecs.Find(p => p.ym == ltExpOfYM));
						break;
					case BattleRecordMenuDefines.PAST_MODE.PAST_MODE_RIGHT:
						// 先々月

						// 先々月の年月表現
						int ltltExpOfYM = int.Parse(DateTime.Today.AddMonths(-2).ToString("yyyyMM"));

						// 指定年月に一致する戦績情報を取得
						rec = BattleRecordBase.Generate(filtererdMonthRecs.Find(p => p.ym == ltltExpOfYM));
						break;
				}

				// 戦績（武器）を取得
				if (rec != null)
				{
					// 対戦形態が一致している戦績、かつ指定年月に一致している戦績を対象
					List<CentralBattleRecordMonthWeaponParam> filtererdMonthWeaponRecs =
						m_centralBattleRecordMonthWeaponParamList.FindAll(x => x.battle_type == (int)m_battleType);
					foreach (CentralBattleRecordMonthWeaponParam r in filtererdMonthWeaponRecs.FindAll(x => x.ym == rec.ymd))
					{
						weaponRecs.Add(BattleRecordWeaponBase.Generate(r));
					}
				}
				break;

			// The total list is searched for the first row of the current battle type. Its weapon
			// rows are all rows of that type, with no date filter.
			case BattleRecordMenuDefines.RECORD_MODE.RECORD_MODE_TOTAL:
				// 累計
				CentralBattleRecordTotalParam total = m_centralBattleRecordTotalParamList.Find(x => x.battle_type == (int)m_battleType);

				// When no total row exists for the type, rec stays null and no weapons are
				// collected.
				if (total != null)
				{
					rec = BattleRecordBase.Generate(total);

					// The total view uses its own save key and viewed flag, following the same
					// rule as the day and month branches.
					if (!m_isViewedTotal)
					{
						if (SaveDataUtility.HasKey("battleRecordDateTotal"))
						{
							var nultiplicationRatio = SaveDataUtility.GetString("battleRecordDateTotal", string.Empty);

							DateTime updatedAt = DateTime.Parse(rec.update_at);
							DateTime savedAt = DateTime.Parse(nultiplicationRatio);

							if (updatedAt > savedAt)
							{
								//新規
								m_isNewTotal = true;
								SaveDataUtility.SetString("battleRecordDateTotal", rec.update_at);
							}
						}
						else
						{
							// With no saved key, the total record is marked new and its update_at
							// becomes the baseline.
							m_isNewTotal = true;
							SaveDataUtility.SetString("battleRecordDateTotal", rec.update_at);
						}
						m_isViewedTotal = true;
					}
					// The badge value set on the first view is reused for later redraws while the
					// screen stays open.
					rec.isNew = m_isNewTotal;

					// 戦績（武器）を取得
					// 対戦形態が一致している戦績を対象
					List<CentralBattleRecordTotalWeaponParam> filtererdTotalWeaponRecs =
						m_centralBattleRecordTotalWeaponParamList.FindAll(x => x.battle_type == (int)m_battleType);
					// Every weapon row of the matching battle type goes into the list, and
					// _UpdateLabel merges rows of the same weapon type.
					foreach (CentralBattleRecordTotalWeaponParam r in filtererdTotalWeaponRecs)
					{
						weaponRecs.Add(BattleRecordWeaponBase.Generate(r));
					}
				}
				break;

		}

		// 戦績情報が取得できなければ、なしを表示する
		if (rec == null)
		{
			// GetEmpty gives the labels and the radar a record even when nothing matched, so
			// neither has to handle null.
			rec = BattleRecordBase.GetEmpty();
		}

		// Label
		this._UpdateLabel(rec, weaponRecs);

		// レーダーグラフ
		this._UpdateRader(rec);

		//折れ線グラフ
		BattleRecordGraphBuilder.UpdateLine(filtererdDayRecs, m_recMode, m_lineAnchor, m_minAnchor, m_maxAnchor, m_labelXList, m_labelYList);
	}

	/// <summary>
	/// 戦績の数値部表示を更新
	/// </summary>
	private void _UpdateLabel(BattleRecordBase rec, List<BattleRecordWeaponBase> weaponRecs)
	{
		// _UpdateLabel writes the count, rating, rank, weapon, skill and action texts. Bracketed
		// hex codes such as [f5dba4] colour the text that follows them, up to [-].
		ParameterManager pm = GameManager.GetInstance().GetParamManager();

		// 計
		m_totalBattleCountLabel.text = NumberUtility.AddComma(rec.battle_count) + pm.GetMessage("IDC_TEXT_0001620");
		// AddComma formats the rating for display.
		m_ratingLabel.text = NumberUtility.AddComma(rec.rating);
		// Four rank entries are laid out as coloured caption, count, then the same suffix message
		// as the battle count.
		m_victoryOrDefeteCountLabel.text =
			string.Format("[f5dba4]{0}[-]{1}{2}  [f5dba4]{3}[-]{4}{5}  [f5dba4]{6}[-]{7}{8}  [f5dba4]{9}[-]{10}{11}",
				pm.GetMessage("IDC_TEXT_0001626"), rec.rank_1, pm.GetMessage("IDC_TEXT_0001620"),
				pm.GetMessage("IDC_TEXT_0001627"), rec.rank_2, pm.GetMessage("IDC_TEXT_0001620"),
				pm.GetMessage("IDC_TEXT_0001628"), rec.rank_3, pm.GetMessage("IDC_TEXT_0001620"),
				pm.GetMessage("IDC_TEXT_0001629"), rec.rank_4, pm.GetMessage("IDC_TEXT_0001620"));

		// newsprite
		m_newSprite.gameObject.SetActive(rec.isNew);

		// 使用武器
		string usedWeapons = string.Empty;
		// Rows are merged by weapon type, summing use_count. For example, the rows (sword 3),
		// (sword 2), (wand 1) become sword 5 and wand 1.
		Dictionary<int, int> mergedWeaponTypeRecs = new Dictionary<int, int>();
		for (int i = 0; i < weaponRecs.Count; i++)
		{
			var w = weaponRecs[i];
			if (mergedWeaponTypeRecs.ContainsKey(w.weapon_type))
			{
				mergedWeaponTypeRecs[w.weapon_type] += w.use_count;
			}
			else
			{
				mergedWeaponTypeRecs[w.weapon_type] = w.use_count;
			}
		}
		List<int> list = mergedWeaponTypeRecs.Keys.ToList();
		// The merged types are listed in ascending enum value order, whatever order the rows
		// arrived in.
		list.Sort((x, y) => x - y);
		for (int i = 0; i < list.Count; i++)
		{
			int weaponType = list[i];
			// Each known weapon type gets its own colour code. Any other value matches Default and
			// adds an empty string.
			usedWeapons += ((WEAPON_TYPE)weaponType).Match<string>()
				.Pattern(WEAPON_TYPE.WEAPON_TYPE_SWORD,
					string.Format("[fe5346]{0}[-]{1}{2}  ", WEAPON_TYPE.WEAPON_TYPE_SWORD.GetText(), mergedWeaponTypeRecs[weaponType], pm.GetMessage("IDC_TEXT_0001620")))
				.Pattern(WEAPON_TYPE.WEAPON_TYPE_HAMMER,
					string.Format("[56da1c]{0}[-]{1}{2}  ", WEAPON_TYPE.WEAPON_TYPE_HAMMER.GetText(), mergedWeaponTypeRecs[weaponType], pm.GetMessage("IDC_TEXT_0001620")))
				.Pattern(WEAPON_TYPE.WEAPON_TYPE_LANCE,
					string.Format("[ffe92c]{0}[-]{1}{2}  ", WEAPON_TYPE.WEAPON_TYPE_LANCE.GetText(), mergedWeaponTypeRecs[weaponType], pm.GetMessage("IDC_TEXT_0001620")))
				.Pattern(WEAPON_TYPE.WEAPON_TYPE_SCYTHE,
					string.Format("[cb67ff]{0}[-]{1}{2}  ", WEAPON_TYPE.WEAPON_TYPE_SCYTHE.GetText(), mergedWeaponTypeRecs[weaponType], pm.GetMessage("IDC_TEXT_0001620")))
				.Pattern(WEAPON_TYPE.WEAPON_TYPE_WAND,
					string.Format("[4e91ff]{0}[-]{1}{2}  ", WEAPON_TYPE.WEAPON_TYPE_WAND.GetText(), mergedWeaponTypeRecs[weaponType], pm.GetMessage("IDC_TEXT_0001620")))
				.Default(string.Empty);

			// 戦績が4件以上なら3つ目の後で折り返す
			if (weaponRecs.Count > 3 && i == 2)
			{
				// A line break goes after the third merged entry, but only when the raw row count
				// exceeds 3. For example, 5 rows merging into 4 types break after the third type.
				usedWeapons += "\n";
			}
		}
		m_usedWeaponCountLabel.text = usedWeapons;

		// スキル使用割合
		float skillCountSum =
			rec.attack_skill_count + rec.auxiliary_skill_count + rec.recovery_skill_count + rec.other_skill_count;

		// skillCountSum is a float, so each division is fractional before the int cast truncates
		// it. For counts 1, 1, 1 and 0 the sum is 3, the shares are 33, 33, 33 and 0, and the
		// total is 99. A zero sum shows 0 for all four.
		m_usedSkillRateLabel.text =
			string.Format("[f5dba4]{0}[-]{1}%  [f5dba4]{2}[-]{3}%  [f5dba4]{4}[-]{5}%  [f5dba4]{6}[-]{7}%",
				pm.GetMessage("IDC_TEXT_0001097"), (skillCountSum != 0 ? (int)(rec.attack_skill_count / skillCountSum * 100) : 0).ToString(),
				pm.GetMessage("IDC_TEXT_0001098"), (skillCountSum != 0 ? (int)(rec.auxiliary_skill_count / skillCountSum * 100) : 0).ToString(),
				pm.GetMessage("IDC_TEXT_0001096"), (skillCountSum != 0 ? (int)(rec.recovery_skill_count / skillCountSum * 100) : 0).ToString(),
				pm.GetMessage("IDC_TEXT_0001611"), (skillCountSum != 0 ? (int)(rec.other_skill_count / skillCountSum * 100) : 0).ToString());

		/*
		 * 行動確率（PVE限定）
		 */

		float sumCount = rec.main_move_count + rec.main_attack_count + rec.main_skill_count + rec.main_mission_count;

		// Action shares use the same truncating percentage rule over move, attack, skill and
		// mission counts. They are shown only in the normal battle view.
		m_playerActionProbablityLabel.text =
			string.Format("[f5dba4]{0}[-]{1}%  [f5dba4]{2}[-]{3}%  [f5dba4]{4}[-]{5}%  [f5dba4]{6}[-]{7}%",
				pm.GetMessage("IDC_TEXT_0001611"), (sumCount != 0 ? (int)(rec.main_move_count / sumCount * 100) : 0).ToString(),
				pm.GetMessage("IDC_TEXT_0001097"), (sumCount != 0 ? (int)(rec.main_attack_count / sumCount * 100) : 0).ToString(),
				pm.GetMessage("IDC_TEXT_0000319"), (sumCount != 0 ? (int)(rec.main_skill_count / sumCount * 100) : 0).ToString(),
				pm.GetMessage("IDC_TEXT_0001599"), (sumCount != 0 ? (int)(rec.main_mission_count / sumCount * 100) : 0).ToString());
	}

	/// <summary>
	/// レーダーグラフを更新
	/// </summary>
	/// <param name="rec"></param>
	private void _UpdateRader(BattleRecordBase rec)
	{
		// Both meshes are rebuilt on every view update. The plane shows the record's shape and the
		// frame outlines it.
		MeshFilter planMesh = m_raderPlane.GetComponent<MeshFilter>();
		MeshFilter frameMesh = m_raderFrame.GetComponent<MeshFilter>();

		// The previous meshes are destroyed before new ones are assigned, so repeated toggling
		// does not pile up mesh objects.
		NGUITools.Destroy(planMesh.mesh);
		NGUITools.Destroy(frameMesh.mesh);

		// CreateRaderMesh builds the plane mesh from the record's per-battle averages.
		Mesh mesh = this.CreateRaderMesh(rec);

		if (mesh != null)
		{
			// The plane mesh is assigned before CreateRaderFrame runs, because the frame reads its
			// vertices through planMesh.mesh.
			planMesh.mesh = mesh;

			// マテリアルの更新
			MeshRenderer planMR = m_raderPlane.GetComponent<MeshRenderer>();
			//透過が Unlit/Transparent Colored では上手くいかないので CustomDecalを使用
			planMR.material.shader = Shader.Find("CustamDecal");
			// A one-pixel texture filled with a single colour serves as the flat fill for the
			// plane material.
			Texture2D tex1x1 = new Texture2D(1, 1);
			Color planColor = FSColorUtility.ToColor("#83C96880");
			tex1x1.SetPixel(0, 0, planColor);
			tex1x1.Apply();
			planMR.material.mainTexture = tex1x1;

			// 枠線も生成

			Mesh frameMesh2 = this.CreateRaderFrame(planMesh);

			// Both frame values come from the same plane mesh, so the mesh built here and the one
			// assigned below have the same vertices.
			if (frameMesh2 != null)
			{
				frameMesh.mesh = this.CreateRaderFrame(planMesh);

				// マテリアルの更新
				MeshRenderer frameMR = m_raderFrame.GetComponent<MeshRenderer>();
				//透過が Unlit/Transparent Colored では上手くいかないので CustomDecalを使用
				frameMR.material.shader = Shader.Find("CustamDecal");
				// The frame gets its own one-pixel texture in a separate colour, set up the same
				// way as the plane's.
				Texture2D tex1x1_2 = new Texture2D(1, 1);
				tex1x1_2.SetPixel(0, 0, FSColorUtility.ToColor("#789D42FF"));
				tex1x1_2.Apply();
				frameMR.material.mainTexture = tex1x1_2;
			}
		}
	}

	/// <summary>
	/// レーダーグラフの面のMeshを生成
	/// </summary>
	private Mesh CreateRaderMesh(BattleRecordBase rec)
	{
		// 最大値取得用
		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		// The common parameters give the axis maximums that map a per-battle average to full
		// length.
		CommonParam commonParam = pm.GetCommonParam();

		// float型にキャストしておく。
		float max_graph_axis_crushing = (float)commonParam.max_graph_axis_crushing;
		// The maximums are cast to float so that Mathf.Min and the divisions below work in
		// floating point.
		float max_graph_axis_disconnect = (float)commonParam.max_graph_axis_disconnect;
		float max_graph_axis_action_seconds = (float)commonParam.max_graph_axis_action_seconds;
		float max_graph_axis_point = (float)commonParam.max_graph_axis_point; ;
		float max_graph_axis_death = (float)commonParam.max_graph_axis_death; ;

		// 対戦回数で割る元となる変数
		float killCount = (float)rec.kill_count;
		// For BATTLE_TYPE_AUTO, disconnects and seconds are taken as zero, which collapses those
		// two axes onto the center.
		float disconnectCount = (float)(rec.battle_type == (int)GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO ? 0 : rec.disconnect_count);	// AI対戦は回線切断なしとする
		float sumSeconds = (float)(rec.battle_type == (int)GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO ? 0 : rec.sum_seconds);	// AI対戦は出撃時間なしとする
		float point = (float)rec.point;
		float deadCount = (float)rec.dead_count;
		// The battle count is the divisor for every axis. A record with zero battles puts all five
		// points at the center.
		float battleCount = (float)rec.battle_count;

		// 割る前 = 値
		// 割った後 = r
		float r_killCount = battleCount == 0 ? 0 : killCount / battleCount;
		// Each axis becomes a per-battle average. For example, kill_count 30 over 10 battles gives
		// 3.
		float r_disconnectCount = battleCount == 0 ? 0 : disconnectCount / battleCount;
		float r_sumSeconds = battleCount == 0 ? 0 : sumSeconds / battleCount;
		float r_point = battleCount == 0 ? 0 : point / battleCount;
		float r_deadCount = battleCount == 0 ? 0 : deadCount / battleCount;

		// 上限を超えていたら、上限で補正しておく。
		float deviation_killCount = Mathf.Min(r_killCount, max_graph_axis_crushing) / commonParam.max_graph_axis_crushing;
		// Each average is capped at its axis maximum and divided by it, giving a value from 0 to
		// 1. With a max of 5, an average of 3 gives 0.6, and an average of 8 is capped to 5 and
		// gives 1.0.
		float deviation_disconnectCount = Mathf.Min(r_disconnectCount, max_graph_axis_disconnect) / commonParam.max_graph_axis_disconnect;
		float deviation_sumSeconds = Mathf.Min(r_sumSeconds, max_graph_axis_action_seconds) / commonParam.max_graph_axis_action_seconds;
		float deviation_point = Mathf.Min(r_point, max_graph_axis_point) / commonParam.max_graph_axis_point;
		float deviation_deadCount = Mathf.Min(r_deadCount, max_graph_axis_death) / commonParam.max_graph_axis_death;

		// 中心アンカーからの各アンカーのべき座標
		// GameObjectから取れる座標は、同じ階層のレイヤーが同じになるので、直接比較できる。
		// 経験値を利用して、出た値に補正をかける。
		float findKill_x = (m_killAveAnchor.transform.position.x - m_raderCenterAnchor.transform.position.x) * 540;
		// Each axis direction and full length come from the world-space offset between that anchor
		// object and the center anchor, multiplied by 540. Moving an anchor in the scene therefore
		// moves its axis.
		float findKill_y = (m_killAveAnchor.transform.position.y - m_raderCenterAnchor.transform.position.y) * 540;

		// The other four axes repeat the same offset rule with their own anchors.
		float findDissconnect_x = (m_disconnectAveAnchor.transform.position.x - m_raderCenterAnchor.transform.position.x) * 540;
		float findDissconnect_y = (m_disconnectAveAnchor.transform.position.y - m_raderCenterAnchor.transform.position.y) * 540;

		float findSeconds_x = (m_secondsAveAnchor.transform.position.x - m_raderCenterAnchor.transform.position.x) * 540;
		float findSeconds_y = (m_secondsAveAnchor.transform.position.y - m_raderCenterAnchor.transform.position.y) * 540;

		float findPoint_x = (m_pointAveAnchor.transform.position.x - m_raderCenterAnchor.transform.position.x) * 540;
		float findPoint_y = (m_pointAveAnchor.transform.position.y - m_raderCenterAnchor.transform.position.y) * 540;

		float findDead_x = (m_deadAveAnchor.transform.position.x - m_raderCenterAnchor.transform.position.x) * 540;
		float findDead_y = (m_deadAveAnchor.transform.position.y - m_raderCenterAnchor.transform.position.y) * 540;

		// Mesh頂点
		Mesh mesh = new Mesh();
		// Vertex 0 is the center. Vertices 1 to 5 are kill, disconnect, seconds, point and dead,
		// each placed at its normalized fraction of the axis offset.
		mesh.name = "RaderMesh";
		// All vertices share z = -10, so the shape lies flat in one plane.
		mesh.vertices = new Vector3[]{

			new Vector3(0f, 0f, -10f),

			new Vector3(findKill_x * deviation_killCount, findKill_y * deviation_killCount, -10f),
			new Vector3(findDissconnect_x * deviation_disconnectCount, findDissconnect_y * deviation_disconnectCount, -10f),
			new Vector3(findSeconds_x * deviation_sumSeconds, findSeconds_y * deviation_sumSeconds, -10f),
			new Vector3(findPoint_x * deviation_point, findPoint_y * deviation_point, -10f),
			new Vector3(findDead_x * deviation_deadCount, findDead_y * deviation_deadCount, -10f)

		};

		//UnityEngineでは時計回りで頂点を描画しないと裏向き判定でポリゴンが描画されない
		mesh.triangles = new int[]{
	
			0, 2, 1,
			0, 3, 2,
			0, 4, 3,
			0, 5, 4,
			0, 1, 5
		};

		//今回の場合は親が表を向いているので、Childも表向きとして法線を計算する
		mesh.RecalculateNormals();

		// The fan of five triangles around vertex 0 covers the whole pentagon, and the last
		// triangle 0,1,5 closes it back to the first axis.
		return mesh;
	}

	/// <summary>
	/// レーダーグラフの枠線Meshを生成
	/// </summary>
	private Mesh CreateRaderFrame(MeshFilter planMesh)
	{
		// The frame is a band around the plane's outline: an inner ring taken from the plane's
		// outer vertices and an outer ring pushed out by constant offsets.
		Mesh mesh = new Mesh();
		mesh.name = "LineMesh";

		// The frame reads indices 1 to 5, so it relies on the six-vertex layout that
		// CreateRaderMesh produces.
		Vector3[] refVertices = planMesh.mesh.vertices;

		// UnityEngineの座標はCを基点に考えられており、Bから始まるとUIが欠け、くの字になってしまう。
		// → 5角形以上のポリゴンは、途中から欠ける。
		// 一度四角形に戻して、頂点を描画することで、閉じた形になる。
		mesh.vertices = new Vector3[]{
			
			new Vector3(refVertices[1].x, refVertices[1].y, refVertices[1].z), 
			new Vector3(refVertices[2].x, refVertices[2].y, refVertices[2].z),
			new Vector3(refVertices[3].x, refVertices[3].y, refVertices[3].z),
			new Vector3(refVertices[4].x, refVertices[4].y, refVertices[4].z),
			new Vector3(refVertices[5].x, refVertices[5].y, refVertices[5].z),
			new Vector3(refVertices[1].x, refVertices[1].y, refVertices[1].z),

			new Vector3(refVertices[1].x, refVertices[1].y + 5, refVertices[1].z),
			new Vector3(refVertices[2].x - 4.75f, refVertices[2].y + 1.6f, refVertices[2].z),
			new Vector3(refVertices[3].x - 2.9f, refVertices[3].y - 4f, refVertices[3].z),
			new Vector3(refVertices[4].x + 2.9f, refVertices[4].y - 4f, refVertices[4].z),
			new Vector3(refVertices[5].x + 4.75f, refVertices[5].y + 1.6f, refVertices[5].z),
			new Vector3(refVertices[1].x, refVertices[1].y + 5, refVertices[1].z),
		};

		// Inner vertices 0 to 5 and outer vertices 6 to 11 pair up by index plus 6, and index 5
		// and index 11 repeat the first axis to close the loop. Each side is a quad made of two
		// triangles, such as 0,1,7 and 0,7,6, for five quads and ten triangles in all.
		mesh.triangles = new int[]{

			0, 1, 7,
			0, 7, 6,

			1, 2, 8,
			1, 8, 7,

			2, 3, 9,
			2, 9, 8,

			3, 4, 10,
			3, 10, 9,

			4, 5, 11,
			4, 11, 10
		};

		// Normals are recalculated from the new triangles before the frame mesh is returned.
		mesh.RecalculateNormals();

		// The outer offsets are fixed amounts, so the band is equally thick whatever the record's
		// values are.
		return mesh;
	}

	#endregion
}
