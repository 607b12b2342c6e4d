/*
 * Shows short messages in one window created from a prefab and held in a static instance, with a
 * static queue for messages waiting their turn. Show creates the window when none exists;
 * otherwise it resets the window for a repeated message, queues a different one, or with interrupt
 * replaces the window immediately. Close destroys the window and either clears the queue or, with
 * next, shows the first queued message whose character is not dead. TOAST windows call Close(true)
 * after a second, which advances the queue. Initialization sets the label and player indicators
 * and adds an icon for the message's character to its side's table unless one is already there.
 */
using System.Collections.Generic;
using UnityEngine;

// 短いメッセージ表示用ウィンドウ
public class LogWindow : BaseMonoBehaviour {
	//===========================================================================
	// 定数
	//===========================================================================
	/// <summary>
	/// 自動非表示に要する時間
	/// </summary>
	private const float AUTO_HIDE_TIME = 1.0f;

	//===========================================================================
	// 列挙型
	//===========================================================================
	/// <summary>
	/// 動作モード
	/// </summary>
	public enum MODE
	{
		BASIC,	// 標準
		TOAST,	// 非表示期限付き
	}

	//===========================================================================
	// クラス
	//===========================================================================
	/// <summary>
	/// キャラIDを取得する為のクラス
	/// </summary>
	private class ChrInfo : BaseMonoBehaviour
	{
		/// <summary>
		/// Set on each generated icon to the hero or enemy ID, so NotExistsChara can find icons
		/// already shown.
		/// </summary>
		public int chrId;	// キャライコンID
	}

	/// <summary>
	/// A pending Show request, kept in m_task until Close(true) reaches it.
	/// </summary>
	private struct TASK_INFO
	{
		public string message;
		public MODE mode;
		public CharacterCtrl chara;
	}

	/// <summary>
	/// シングルトンインスタンス
	/// </summary>
	private static LogWindow _instance;

	//===========================================================================
	// 変数(SerializeField)
	//===========================================================================
	/// <summary>
	/// ログメッセージ表示用ラベル
	/// </summary>
	[SerializeField]
	private GameObject m_lblMessage;

	/// <summary>
	/// テーブルコンテンツ
	/// </summary>
	[SerializeField]
	private UITable m_contentsTable;

	/// <summary>
	/// プレイヤーインジケーター
	/// </summary>
	[SerializeField]
	private GameObject m_1pIcon;
	[SerializeField]
	private GameObject m_2pIcon;
	[SerializeField]
	private GameObject m_3pIcon;
	[SerializeField]
	private GameObject m_4pIcon;

	/// <summary>
	/// キャラアイコン表示用ルートオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject m_1pChrIcons;
	[SerializeField]
	private GameObject m_2pChrIcons;
	[SerializeField]
	private GameObject m_3pChrIcons;
	[SerializeField]
	private GameObject m_4pChrIcons;
	[SerializeField]
	private GameObject m_enemyIcons;

	//===========================================================================
	// 変数
	//===========================================================================
	/// <summary>
	/// 非表示までの経過時間
	/// </summary>
	private float m_visibleTime;

	/// <summary>
	/// キャラクター情報
	/// </summary>
	private CharacterCtrl m_chara;

	//===========================================================================
	// プロパティ
	//===========================================================================
	/// <summary>
	/// 表示するテキスト
	/// </summary>
	public string message { get; set; }

	/// <summary>
	/// 動作モード
	/// </summary>
	public MODE mode { get; set; }

	//===========================================================================
	// メソッド(static)
	//===========================================================================
	/// <summary>
	/// ウィンドウの表示
	/// </summary>
	public static void Show( string message, MODE mode = MODE.BASIC, CharacterCtrl chara = null, bool interrupt = false)
	{
		// 前回表示が残っているか確認
		LogWindow log = _instance;
		// With no window, the message shows at once whether or not interrupt is set.
		if (log == null) {
			log = _CreateInstance();
			log.message = message;
			log.mode = mode;
			log.m_chara = chara;
			log._Initialize();
		} else {
			if (!interrupt) {
				// The same text as the visible one resets that window (mode, character, timer)
				// instead of queuing a duplicate; a different text waits in m_task.
				if (log.message == message) {
					// 前回表示を置き換え
					log.message = message;
					log.mode = mode;
					log.m_chara = chara;
					log._Initialize ();
				} else {
					TASK_INFO task;
					task = new TASK_INFO();
					task.message = message;
					task.mode = mode;
					task.chara = chara;
					m_task.Add (task);
				}
			} else {
				//前回表示/タスクがなければ何もしない
				if( _instance == null ) {
					return;
				}
				//表示・保持している情報は強制的に終了させて差し替える
				Object.Destroy(_instance.gameObject );
				// The queue is kept; only the visible window is swapped for a new one.
				_instance = null;
				log = _CreateInstance();
				log.message = message;
				log.mode = mode;
				log.m_chara = chara;
				log._Initialize();
			}
		}

	}

	/// <summary>
	/// 終了
	/// </summary>
	/// <param name="next">次の表示情報があるかどうか</param>
	public static void Close(bool next = false) {
		// シングルトンインスタンスを削除し、シングルトンを解放して新規に作り直せるようにする
		if (_instance == null) {
			return;
		}
		// _instance is cleared right away, so a Show in the same frame creates a new window even
		// though Unity destroys the old object later.
		Object.Destroy(_instance.gameObject);
		_instance = null;
		
		//「次に表示する」でない場合はそれ以降のタスクを破棄
		if (!next) {
			// Closing without next drops every waiting message.
			m_task.Clear();
		}

		//同時にある値によって次の用意がある場合には再度ウィンドウを表示
		if (m_task.Count > 0 && next) {
			// Tasks for dead characters are removed until one can be shown or the queue runs out;
			// for example, a queue of a dead enemy then a hero drops the enemy and shows the hero.
			while (true) {
				TASK_INFO task = m_task[0];
				//死亡しているキャラ対しての描画は行わない
				if (task.chara != null && task.chara.IsDead()) {
					m_task.Remove(task);
					if (m_task.Count <= 0) {
						return;
					}
				} else {
					// 前回表示を置き換え
					LogWindow log = _CreateInstance();
					log.message = task.message;
					log.mode = task.mode;
					log.m_chara = task.chara;
					log._Initialize();
					m_task.Remove(task);
					break;
				}
			}
		}
	}

	/// <summary>
	/// 現在の表示状態を取得するメソッド
	/// </summary>
	public static bool IsShown(){
		// Waiting messages count as shown, even when no window currently exists.
		bool isShow = (bool)(_instance != null) || m_task.Count > 0;
		return isShow;
	}

	//===========================================================================
	// メソッド
	//===========================================================================
	/// <summary>
	/// LogWindowのインスタンスを生成し、初期化処理を実施
	/// </summary>
	private static LogWindow _CreateInstance() {
		var resourcePath = "UI/LogWindow";
		var resource = ResourceUtility.InstantiatePrefab(resourcePath, true);
		// Storing the new component here makes it the singleton that Show, Close and IsShown
		// check.
		_instance = resource.GetComponent<LogWindow>();

		return _instance;
	}

	// リソース解放
	public override void OnDestroy() {
		// Asks for every icon atlas used by sprites in the window, generated icons included, to be
		// released.
		base.OnDestroy();
		var sprites = GetComponentsInChildren<UISprite>( true );
		foreach (UISprite sprite in sprites)
		{
			if( sprite != null && sprite.atlas != null ) {
				MahotobiUtility.RequestIconAtlasDestroy( sprite.atlas.name );
			}
		}
	}


	/// <summary>
	/// 起動時の処理
	/// </summary>
	public override void Awake() {
		// Clearing the label lets _Initialize compare against an empty previous text on a fresh
		// window.
		base.Awake();

		// ラベルは空でOK
		UIUtilities.UIUtility.SetLabelInChildren(m_lblMessage, null);
	}

	/// <summary>
	/// 毎フレーム呼ばれる処理
	/// </summary>
	public override void Update () {
		base.Update();

		// トースト表示の時は自動で消える
		if (mode == MODE.TOAST) {
			// Only TOAST windows count time; _Initialize resets it, so repeating the same message
			// restarts the one-second timer. Close(true) then shows the next queued message.
			m_visibleTime += Time.deltaTime;
			if (m_visibleTime > AUTO_HIDE_TIME) {
				Close(true);
			}
		}
	}

	/// <summary>
	/// 表示の初期化
	/// </summary>
	private void _Initialize() {
		//プレイヤーインジケーターの表示非表示(戦闘中にアイコンが複数ある時だけ表示する)
		if (BattleStateManager.GetInstance().IsBattle()) {
			// An indicator is shown only when its player's icon root has more than one sprite.
			if (m_1pChrIcons.transform.GetComponentsInChildren<UISprite>().Length > 1) {
				GameObjectUtility.SetActive(m_1pIcon, true);
			} else {
				GameObjectUtility.SetActive(m_1pIcon, false);
			}
			if (m_2pChrIcons.transform.GetComponentsInChildren<UISprite>().Length > 1) {
				GameObjectUtility.SetActive(m_2pIcon, true);
			} else {
				GameObjectUtility.SetActive(m_2pIcon, false);
			}
			if (m_3pChrIcons.transform.GetComponentsInChildren<UISprite>().Length > 1) {
				GameObjectUtility.SetActive(m_3pIcon, true);
			} else {
				GameObjectUtility.SetActive(m_3pIcon, false);
			}
			if (m_4pChrIcons.transform.GetComponentsInChildren<UISprite>().Length > 1) {
				GameObjectUtility.SetActive(m_4pIcon, true);
			} else {
				GameObjectUtility.SetActive(m_4pIcon, false);
			}
		} else {
			GameObjectUtility.SetActive(m_1pIcon, false);
			GameObjectUtility.SetActive(m_2pIcon, false);
			GameObjectUtility.SetActive(m_3pIcon, false);
			GameObjectUtility.SetActive(m_4pIcon, false);
		}

		//キャラが指定されていない場合はキャラのアイコンを表示しない
		if ( m_chara == null )
		{
			// Icons added earlier are hidden with their roots, not removed.
			GameObjectUtility.SetActive(m_1pChrIcons, false);
			GameObjectUtility.SetActive(m_2pChrIcons, false);
			GameObjectUtility.SetActive(m_3pChrIcons, false);
			GameObjectUtility.SetActive(m_4pChrIcons, false);
			GameObjectUtility.SetActive(m_enemyIcons, false);
		}

		//画面左上にCutinを抱えているとログウィンドウが被ってしまうのでSkill中のみ カットインが表示されているときは非表示
		BattleUIManager battleUIManager = GameManager.GetInstance().GetBattleUIManager();
		// Called on every initialization, so the skill cut-in is hidden whenever a message
		// appears.
		battleUIManager.SetCutInSkillActive(false);

		// 表示しようとしているテキストと
		string text = UIUtilities.UIUtility.GetLabelInChildren(m_lblMessage);
		bool isNewText = (text != message);

		// テキストを反映
		UIUtilities.UIUtility.SetLabelInChildren(m_lblMessage, message);

		// 表示の初期化
		if(gameObject.activeSelf == false){
			GameObjectUtility.SetActive( this, true );
		}
		// An icon is added only once per ID within a side's root, so repeated messages about one
		// character reuse it.
		if( NotExistsChara( m_chara ) ) {
			GenerateIcon();
		}

		m_visibleTime = 0f;
	}

	//生成したアイコンがすでに存在しているかチェックする処理
	private bool NotExistsChara( CharacterCtrl chara ) {
		// False for no character, which keeps GenerateIcon from dereferencing a null m_chara.
		if ( chara == null ) {
			return false;
		}
		Transform iconParent = GetIconParent( chara.GetPlayerType() );
		ChrInfo[] chrArr = iconParent.GetComponentsInChildren<ChrInfo>();
		foreach( ChrInfo chrInfo in chrArr ) {
			if( chara.GetPlayerType() != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY ) {
				if ( chrInfo.chrId == chara.GetHeroId() ) {
					return false;
				}
			} else {
				if ( chrInfo.chrId == chara.GetEnemyId() ) {
					return false;
				}
			}
		}
		return true;
	}

	//コンテンツテーブルに被弾したキャラのアイコンを表示する処理
	private UISprite GenerateIcon () {
		var parameterManager = ParameterManager.GetInstance();

		var type = m_chara.GetOriginPlayerType();
		var _iconPaprent = GetIconParent( type );


		// Added as a child of the side's icon root at depth int.MaxValue.
		UISprite sprite = NGUITools.AddWidget<UISprite>(_iconPaprent.gameObject, int.MaxValue);
		(sprite as UIWidget).width = 146;
		(sprite as UIWidget).height = 146;
		ChrInfo chrInfo = (sprite as Component).gameObject.AddComponent<ChrInfo>();

		// If the parameter lookup fails, the sprite stays without an icon and chrId stays 0.
		if ( m_chara is EnemyCtrl || type == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY ) {
			// モンスター
			EnemyParam enemyParam = parameterManager.GetEnemyParam(m_chara.GetEnemyId());
			if (enemyParam != null) {
				MahotobiUtility.SetupEnemyIcon(sprite, enemyParam.icon_id);
				chrInfo.chrId = enemyParam.id;
			}
		} else if (m_chara is HeroCtrl) {
			// ヒーロー
			var heroParam = parameterManager.GetHeroParam( m_chara.GetHeroId() );
			if (heroParam != null) {
				MahotobiUtility.SetupHeroIcon(sprite, heroParam.hero_icon_id);
				chrInfo.chrId = heroParam.id;
			}
		}

		//戦闘中はプレイヤーインジケーターのオブジェクトをアクティブにする
		if (BattleStateManager.GetInstance ().IsBattle ()) {
			GameObject sp = GetPlayerSprite( type );

			if( sp != null )
			{
				sp.SetActive(true);
			}
		}

		//親のオブジェクトを常にアクティブ状態にしておく
		if( _iconPaprent != null )
			_iconPaprent.gameObject.SetActive(true);

		var tr = sprite.transform;
		// 146 by 146 scaled by 0.7 gives about 102 by 102.
		tr.localScale = Vector3.one * 0.7f;
		tr.position = Vector3.zero;

		//テーブルコンテナをリポジションする
		var table = _iconPaprent.GetComponent<UITable>();
		if( table != null ) {
			table.Reposition();
		}

		//テーブルの調整
		m_contentsTable.repositionNow = true;

		return sprite;
	}

	//プレイヤー種別に応じたキャラアイコンの親を取得する処理
	private Transform GetIconParent( CharacterDefine.PLAYER_TYPE playerType ) {
		Transform _iconPaprent;
		switch (playerType) {
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			_iconPaprent = m_1pChrIcons.transform;
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
			_iconPaprent = m_2pChrIcons.transform;
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			_iconPaprent = m_3pChrIcons.transform;
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
			_iconPaprent = m_4pChrIcons.transform;
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY:
			_iconPaprent = m_enemyIcons.transform;
			break;
		// Player types outside these five have no icon root.
		default:
			_iconPaprent = null;
			break;
		}
		return _iconPaprent;
	}

	//シーン上に追加したプレイヤーの判別オブジェクトのアクティブ操作をさせる処理
	private GameObject GetPlayerSprite( CharacterDefine.PLAYER_TYPE playerType ) {
		GameObject _sp;
		switch( playerType ) {
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			_sp = m_1pIcon;
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
			_sp = m_2pIcon;
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			_sp = m_3pIcon;
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
			_sp = m_4pIcon;
			break;
		// Enemies and other types have no player indicator, so null is returned.
		default:
			return null;
		}
		return _sp;
	}

	/// <summary>
	/// Static, so waiting messages outlive each window and are shared by all calls.
	/// </summary>
	static private List<TASK_INFO> m_task = new List<TASK_INFO>();
}
