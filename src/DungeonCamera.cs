/*
 * Drives the three cameras used in the dungeon battle view: a map camera, an effect camera and a
 * character HUD camera. It moves and rotates all of them together every frame. Initialize
 * instantiates the cameras, fits them to a 16:9 viewport rectangle and registers a condition
 * listener, and Destroy undoes both. Update switches first on the base camera type, which is read
 * from save data, and then on the current camera type to choose one per-frame positioning routine.
 * The action callbacks keep a focus list and a timer; while either is active, SetTarget is ignored
 * and semi-auto mode follows the acting character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CameraDefine;
using ChrUtilities;

/// <summary>
/// ダンジョンカメラ
/// </summary>
public class DungeonCamera : CameraCtrl {

	//! カメラタイプ
	private GameDefines.CAMERA_TYPE  m_cameraType     = 0;
	/// <summary>
	/// Holds the type in force before the last SetCameraType call, so that ReturnCameraType can
	/// restore it.
	/// </summary>
	private GameDefines.CAMERA_TYPE  m_prevCameraType = 0;

	//! カメラの基本のタイプ
	private GameDefines.CAMERA_BASE_TYPE m_cameraBaseType;

	//! 視点用カメラ
	private Transform m_watchingCameraTransform;
	private Vector3 m_watchingCameraVec;
	private Vector3 m_watchingCameraRot;

	//! 注目キャラIDを保存
	private int m_focusHandle = 0;

	//! カメラのインスタンス
	private List<GameObject> m_cameraObject  = new List<GameObject>();
	/// <summary>
	/// Index 0 is the map camera, 1 the effect camera and 2 the HUD camera, in the order Initialize
	/// adds them. m_cameraObject holds their GameObjects in the same order.
	/// </summary>
	private List<Camera>	 m_cameraInstance = new List<Camera>();

	/// <summary>
	/// Per-second interpolation factor. Each frame closes m_speed * deltaTime of the remaining gap,
	/// which is about 0.167 at 60 fps.
	/// </summary>
	private float   m_speed = 10.0f;
	private float	m_duration = 0.0f;
	/// <summary>
	/// Set by SetFocusDistance. Read by the cut-in focus routine as the distance in front of the
	/// character and the camera height; m_rotX is also the target pitch of the target-focus
	/// routine.
	/// </summary>
	private	float	m_distance = 0.0f;
	private float	m_up = 0.0f;
	private	float	m_left = 0.0f;
	private float	m_rotX = 0.0f;

	/// <summary>
	/// Pointer position from the previous free-camera frame, so that _OnMouseDrag can take a
	/// per-frame difference.
	/// </summary>
	private Vector3 m_beforeFrameMousePos           = Vector3.zero;
	/// <summary>
	/// While true, SetCameraType and SetFocusOwner return at once. The focus camera types set it,
	/// and ReturnCameraType or LockCamera(false) clear it.
	/// </summary>
	private bool    isLockedCamera;
	/// <summary>
	/// The character whose grid cell the action-phase and normal cameras follow. The action
	/// callbacks replace it in semi-auto mode.
	/// </summary>
	private TargetCtrl m_target                     = null;
	/// <summary>
	/// When this is LOCK_TYPE_MODEL_POSITION, the normal camera follows the model's world position
	/// instead of its grid cell.
	/// </summary>
	private CAMERA_LOCK_TYPE m_cameraLockType;
	/// <summary>
	/// Swipe tracking for the normal camera. The start is the previous frame's pointer position,
	/// and the move value is the accumulated, clamped offset, scaled by 0.03 into world units.
	/// </summary>
	private Vector2 m_swipeStartPos                 = new Vector2();
	private Vector2 m_swipeMovePos                  = new Vector2();
	private EventManager m_eventManager;

	/// <summary>
	/// Scratch vector for the orbit position computed in _UpdateWaitInputCamera.
	/// </summary>
	private Vector3 pos                    = new Vector3(0, 0, 0);
	/// <summary>
	/// Orbit angles in half-turns. x is the azimuth; y is the angle down from straight up, clamped
	/// to about 0.1 to 0.53. Initialize picks x from the player's quadrant.
	/// </summary>
	private Vector2 mouse                  = new Vector2(-0.75f, 0.53f);

	/// <summary>
	/// The point the zoom coroutine aims the cameras at. While it is set, ZoomeIn is ignored and
	/// the action-phase camera skips its own rotation. ZoomeOut clears it.
	/// </summary>
	private Vector3? m_lookAtPosition;
	//! ゲーム開始フラグ
	private bool m_isCharaStart =false;
	//! 注目カメラ用
	private float m_refFocusTime = 0.0f;
	//! 注目キャラリスト
	private List<int> m_refFocusList = new List<int>();

	//! カメラのスウェイ処理,キャラクターのロック処理
	public override void SetLockType( CAMERA_LOCK_TYPE type )				{ m_cameraLockType = type; }
	/// <summary>
	/// Ignored while a focus is active, so the character taken from the action callbacks stays
	/// followed.
	/// </summary>
	public override void SetTarget( TargetCtrl target )						{ if( _IsFocus() ) { return; } m_target = target; }

	public override void Destroy(){
		//イベントマネジャーからリスナーを外しておく
		EventManager em = GameManager.GetInstance().GetEventManager();
		// The listener is removed first, so the event manager no longer calls into this camera
		// once its cameras are destroyed.
		em.onOccurredCondition.Remove(_OnOccurredCondition);

		foreach (var item in m_cameraInstance){
			// Camera components are destroyed first and their GameObjects after; both lists are
			// then emptied.
			NGUITools.Destroy(item);
		}
		m_cameraInstance.Clear();
		foreach (var item in m_cameraObject){
			NGUITools.Destroy(item);
		}
		m_cameraObject.Clear();
	}

	/// <summary>
	/// カメラを移動している距離をわりだす用
	/// (キャラが移動したときに同じ値を入れてあげる）
	/// </summary>
	/// <param name="pos"></param>
	public void SetSwaipPos( Vector3 pos ){
		// Assigning a Vector3 to this Vector2 keeps only x and y.
		m_swipeMovePos = pos;
	}

	/// <summary>
	/// カメラのベースタイプ
	/// </summary>
	public void SetBaseCameraType( GameDefines.CAMERA_BASE_TYPE type ) { m_cameraBaseType = type; }

	//! カメラの種類設定
	// @param CAMERA_TYPE		カメラのタイプ
	// @param autocomplete		直前のカメラにもどるかどうか
	public override void SetCameraType( GameDefines.CAMERA_TYPE type, bool autocomplete = false ){

		// A locked camera keeps its type. ReturnCameraType clears the lock before it switches.
		if( isLockedCamera ) {
			return;
		}

		//直前のカメラのタイプを保存
		m_prevCameraType = m_cameraType;

		// The previous type is saved before being overwritten. Two calls in a row therefore leave
		// the first call's type as the previous one.
		m_cameraType = type;

		//カメラが動いている距離を初期化
		m_swipeMovePos = Vector3.zero;

		//カメラのタイプ別の初期化
		switch( m_cameraType ) {
			//! アイテムルーレット中のカメラ
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_ITEM_ROULETTE:
			break;

		// Both focus types set distance 3, height 2.5 and a 40-degree downward pitch, then lock
		// the camera, so further type changes are refused until ReturnCameraType.
		case GameDefines.CAMERA_TYPE.SKILL_CUTIN_FOCUS:
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS:
			SetFocusDistance(3f, 2.5f, 40f, 45f);
			isLockedCamera = true;
			break;
		}
	}

	//! ズームする

	/*
		@param	float			ズーム率
		@param	float			ズームにかける秒数
		@param	CharacterCtrl	ズームする対象物
		@param	callback		完了時に呼ばれる
	*/
	public override void ZoomeIn(float rate, float duration, CharacterCtrl target = null, Action onEnd = null) {
		DungeonMapCtrl dungeonMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		// Once a zoom with a target has set the look-at point, later ZoomeIn calls do nothing
		// until ZoomeOut clears it. A zoom without a target leaves the point unset.
		if(m_lookAtPosition.HasValue) return;

		base.ZoomeIn(rate, duration, target, onEnd);
		if (target != null){
			var pos = target.GetMapPosition();
			// The look-at height is the map height at the target's grid cell plus 0.5. x and z
			// come from the target's world position.
			var height = dungeonMapCtrl.GetMapPostionHeight(pos[0], pos[1]);
			var worldPos = target.GetPosition();
			m_lookAtPosition = new Vector3(worldPos.x, 0.5f + height, worldPos.z);
		}

		CoroutineManager cm = GameManager.GetInstance().GetCoroutineManager();
		cm.Coroutine(_Zoome(rate, duration, onEnd));
	}

	public override void ZoomeOut(float rate, float delay) {
		base.ZoomeOut(rate, delay);
		m_lookAtPosition = null;
		CoroutineManager cm = GameManager.GetInstance().GetCoroutineManager();
		cm.Coroutine(_ZoomeOut(rate, delay));
	}

	private IEnumerator _ZoomeOut(float rate, float delay = 0.0f) {
		float duration = 0.1f;
		float val      = (duration <= 0.0f) ? 1.0f : 0.0f;
		// Zoomed field of view is 60 * rate; rate 0.5 gives 30 degrees, and this coroutine lerps
		// back from it to 60.
		float zoomeRate = 60f * rate;

		var startTime = Time.realtimeSinceStartup;
		// The delay is multiplied by timeScale but waited out in real time. At timeScale 2, a
		// delay of 0.5 waits one real second.
		var currentScaleDelay = delay * Time.timeScale;
		while (val < 1.0f) {
			while (Time.realtimeSinceStartup - startTime <= currentScaleDelay) {
				yield return null;
			}
			// Scaled deltaTime divided by timeScale gives unscaled time, so the 0.1-second return
			// to 60 degrees takes 0.1 real seconds whatever the time scale.
			val += ((Time.deltaTime) / duration) / Time.timeScale;
			foreach (var cameraInstance in m_cameraInstance){
				cameraInstance.fieldOfView = Mathf.Lerp(zoomeRate, 60.0f, val);
			}
			if (val >= 1.0f) {
				break;
			}
			yield return null;
		}

	}

	private IEnumerator _Zoome(float rate, float duration, Action onEnd) {
		float val      = (duration <= 0.0f) ? 1.0f : 0.0f;
		float zoomeRate = 60f * rate;
		float currentZoom = 0.0f;
		
		while (val < 1.0f) {
			// Scaled deltaTime is multiplied by timeScale again. At timeScale 2 a duration of 1
			// finishes in 0.25 real seconds.
			val += ((Time.deltaTime) / duration) * Time.timeScale;
			
			foreach (var cameraInstance in m_cameraInstance){
				if(currentZoom == 0.0f) currentZoom = cameraInstance.fieldOfView;
				// Each zoom starts from 60 degrees, not from the camera's current field of view.
				// The look-at is reapplied every frame.
				cameraInstance.fieldOfView = Mathf.Lerp(60.0f, zoomeRate, val);
				if(m_lookAtPosition.HasValue){
					var tran = cameraInstance.transform;
					tran.LookAt(m_lookAtPosition.Value);
				}
			}
			if (val >= 1.0f) {
				// onEnd runs once, on the frame progress reaches 1, just before the coroutine
				// ends.
				ActionUtility.Call(onEnd);
				break;
			}
			yield return null;
		}
	}

	//! カメラのタイプを元に戻す
	public override void ReturnCameraType() {
		// The lock is cleared first, otherwise SetCameraType would refuse the switch.
		isLockedCamera = false;
		// SetCameraType records the current type as previous, so calling this twice toggles
		// between the two types.
		SetCameraType( m_prevCameraType, false ); 
	}

	//! カメラの位置を固定をする
	public override void LockCamera( bool locked ) {
		isLockedCamera = locked;
	}

	//! カメラの固定を取得
	public override bool IsLockCamera() {
		return isLockedCamera;
	}

	//! ひとつ前のカメラのタイプを取得
	public override GameDefines.CAMERA_TYPE GetPrevCameraType() {
		return m_prevCameraType;
	}

	//! 現在のカメラのタイプを取得
	public override GameDefines.CAMERA_TYPE GetCameraType() {
		return m_cameraType;
	}

	//! 注目カメラ用距離、上下、左右、回転値を設定
	/*
		@param	float	距離
		@param	float	上下
		@param	float	回転X	+の場合カメラが下を見る形になる
		@param	float	回転Y
	*/
	public override void SetFocusDistance( float distance, float up, float rotX, float rotY = 0.0f ) {
		// Only distance, height and pitch are stored.
		m_distance     = distance;
		m_up           = up;
		m_rotX         = rotX;
	}

	//! 注目キャラを設定
	//@param	int			キャラハンドル
	public override void SetFocusOwner( int chrHandle ) {
		// A locked camera keeps its focus owner.
		if( isLockedCamera ) {
			return;
		}
		
		// Stored for _UpdateCutInFocusCamera, which looks the character up by this handle each
		// frame.
		m_focusHandle = chrHandle;

		foreach(var camera in m_cameraInstance){
			var characterManager = GameManager.GetInstance().GetCharacterManager();
			var chr              = characterManager.GetCharacterByHandle( chrHandle );
			if(chr != null){
				var cameraRot  = chr.GetQuaternion();
				// Places each camera 6.5 units in front of the character along its yaw and 3 units
				// up. It then turns the camera 180 degrees to face back at the character, with a
				// 10-degree upward pitch.
				var forward    = Quaternion.Euler(0.0f, cameraRot.eulerAngles.y, 0.0f) * ( Vector3.forward * 6.5f );
				camera.transform.position   =  chr.GetPosition() + forward + Vector3.up * 3f;
				camera.transform.localRotation  = Quaternion.Euler( -10.0f , cameraRot.eulerAngles.y + 180f, 0.0f );
			}
		}

	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize() {
		// Must be paired with the removal in Destroy.
		EventManager em = GameManager.GetInstance().GetEventManager();
		//カメラが動くタイミングで移動する奴をEventManagerにリスナー登録
		em.onOccurredCondition.Add(_OnOccurredCondition);
		// The saved integer under camera_type_key, default 0, is cast straight to the base-type
		// enum.
		int cameraTypeNo = SaveDataUtility.GetInt("camera_type_key", 0) ;
		SetBaseCameraType(( GameDefines.CAMERA_BASE_TYPE)cameraTypeNo);

		var battleData       = GameManager.GetInstance().GetGameDataManager().GetBattleData();

		// 通常のカメラ
		GameObject bgCamera = (GameObject)MonoBehaviour.Instantiate( Resources.Load( "Camera/DungeonMapCamera" ), Vector3.zero, Quaternion.identity );
		// The add order fixes the indices that GetCamera, GetPosition and GetQuaternion rely on.
		m_cameraObject.Add( bgCamera );
		Camera bgCameraInstance = bgCamera.GetComponent< Camera >();
		m_cameraInstance.Add( bgCameraInstance );

		// 演出用のカメラ
		GameObject effectCamera = (GameObject)MonoBehaviour.Instantiate( Resources.Load( "Camera/EffectCamera" ), Vector3.zero, Quaternion.identity );
		m_cameraObject.Add( effectCamera );
		Camera effectCameraInstance = effectCamera.GetComponent< Camera >();
		m_cameraInstance.Add( effectCameraInstance );

		//キャラのHUD出力用カメラ
		GameObject charaHudPresetCamera = (GameObject)MonoBehaviour.Instantiate( Resources.Load( "Camera/CharacterHudCamera" ), Vector3.zero, Quaternion.identity );
		m_cameraObject.Add( charaHudPresetCamera );
		Camera charaHudPresetCameraInstance = charaHudPresetCamera.GetComponent< Camera >();
		m_cameraInstance.Add( charaHudPresetCameraInstance );

		// Only the map camera is renamed, tagged MainCamera and given a black background.
		if( m_cameraInstance[ 0 ] != null ) {
			m_cameraObject[ 0 ].name		= "DungeonMapCamera";
			m_cameraInstance[ 0 ].tag		= "MainCamera";
			m_cameraInstance[ 0 ].backgroundColor = Color.black;
		}

		//アスペクトを維持したrectをカメラのインスタンスに当てる
		const float DisplayWidth = 1920.0f, DisplayHeight = 1080.0f;
		// All three cameras share one rectangle that keeps 1920:1080 on any screen.
		Rect rect = _CalcAspect( DisplayWidth, DisplayHeight );
		foreach( var camera in m_cameraInstance ) {
			camera.rect = rect;
		}
		// Cameras nested under the prefabs get the same rectangle.
		foreach( var cameraObj in m_cameraObject ) {
			Camera[] cameras = cameraObj.GetComponentsInChildren< Camera >();
			foreach( var cam in cameras ) {
				cam.rect = rect;
			}
		}

		//ターゲットオブジェクトを設定
		CharacterCtrl character = GameManager.GetInstance().GetCharacterManager().GetPlayerCtrl( battleData.GetPlayerType() );
		if( character != null ) {
			SetTarget( character.GetTargetCtrl() );
			SetSwaipPos( Vector3.zero );

			var position = character.GetMapPosition();
			float x = 0;
			// A grid coordinate of 4 or more counts as the far half of that axis. Each quadrant
			// gets its own starting azimuth: for a player at (2,5), z >= 4 and x < 4 give x =
			// -0.75.
			if( position[ 1 ] >= 4 ) {
				if( position[ 0 ] >= 4 ) {
					x = -0.25f;
				} else {
					x = -0.75f;
				}
			} else {
				if( position[ 0 ] >= 4 ) {
					x = 0.25f;
				} else {
					x = 0.75f;
				}
			}
			mouse = new Vector2( x, 0.53f );
		}
	}


	//! アップデート
	public override void Update() {
		// Base types other than these three perform no camera update.
		switch( m_cameraBaseType ) {
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_SEMI_AUTO:
			_UpdateSemiAuto();
			break;
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_FOCUS:
			_UpdateNormal();
			break;
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_AUTO:
			_UpdateAuto();
			break;
		}

		//タイマー更新
		if (m_refFocusTime > 0.0f) {
			// OnOneAction sets this timer to 2. It counts down and stops at 0, after which
			// _IsFocus depends only on the focus list.
			m_refFocusTime -= (Time.deltaTime * Time.timeScale);
			if (m_refFocusTime <= 0.0f) {
				m_refFocusTime = 0.0f ;
			}
		}
	}

	/// <summary>
	/// 注目カメラ
	/// </summary>
	private void _UpdateNormal() {

		// In focus mode the normal and both focus types share the quarter camera, which chooses
		// between the input view and the action view.
		switch( m_cameraType ) {
		//! アイテムルーレット中のカメラ
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_ITEM_ROULETTE:
			_UpdateItemRouletteCamera();
			break;
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_FREE:
			_UpdateFreeCamera();
			break;
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_NORMAL:
		case GameDefines.CAMERA_TYPE.SKILL_CUTIN_FOCUS:
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS:
			_UpdateQuarterCamera();
			break;
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_LOOK_DOWN:
			_UpdateNormalCamera();
			break;
		}
	}

	/// <summary>
	/// 自動カメラ
	/// </summary>
	private void _UpdateAuto() {
		switch( m_cameraType ) {
		//! アイテムルーレット中のカメラ
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_ITEM_ROULETTE:
			_UpdateItemRouletteCamera();
			break;
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_FREE:
			_UpdateFreeCamera();
			break;
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_NORMAL:
		case GameDefines.CAMERA_TYPE.SKILL_CUTIN_FOCUS:
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS:
			// While the retire menu window exists, the cameras are not moved.
			RetireMenuBaseWindow window = RetireMenuBaseWindow.GetInstance();
			if( window == null ) {
				_UpdateWaitInputCamera();
			}
			break;
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_LOOK_DOWN:
			_UpdateNormalCamera();
			break;
		}
	}

	/// <summary>
	/// 半自動カメラ
	/// </summary>
	private void _UpdateSemiAuto() {
		switch( m_cameraType ) {
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_ITEM_ROULETTE:
			_UpdateItemRouletteCamera();
			break;
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_FREE:
			_UpdateFreeCamera();
			break;
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_NORMAL:
		case GameDefines.CAMERA_TYPE.SKILL_CUTIN_FOCUS:
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS:
			RetireMenuBaseWindow window = RetireMenuBaseWindow.GetInstance();
			if( window == null ) {
				// In semi-auto mode the acting character is followed while focus is active;
				// otherwise the input orbit view is used.
				if (_IsFocus()) {
					_UpdateActionPhaseCamera();
				} else {
					_UpdateWaitInputCamera();
				}
			}
			break;
		case GameDefines.CAMERA_TYPE.CAMERA_TYPE_LOOK_DOWN:
			_UpdateNormalCamera();
			break;
		}
	}

	/// <summary>
	/// カメラ取得(第1カメラ)
	/// </summary>
	public override Camera GetCamera() {
		// The map camera added first by Initialize.
		return m_cameraInstance[ 0 ];
	}

	/// <summary>
	/// マージした全てのカメラ群を取得
	/// </summary>
	public override List<Camera> GetCameraList() {
		return m_cameraInstance;
	}

	/// <summary>
	/// Returns the live list held by this class, not a copy.
	/// </summary>
	public override List<Camera> GetCameras() {
			return m_cameraInstance;
	}

	public override void SetActive( bool active ) {
		var enumerator = GetCameras().GetEnumerator();
		while( enumerator.MoveNext() ) {
			// Toggles the GameObjects of all three cameras.
			NGUITools.SetActive( enumerator.Current.gameObject, active );
		}
	}

	/// <summary>
	/// 戦闘アニメ中のカメラ処理
	/// </summary>
	private void _UpdateActionPhaseCamera() {
		var targetCtrl = m_target;
		if(targetCtrl == null) return;

		var lookAt  = Vector3.zero;
		var offset  = Vector3.zero;
		// GetPosition returns the grid cell, with index 0 used as x and index 1 as z.
		int[] position = targetCtrl.GetPosition();
		int[] beginActionPosition = targetCtrl.GetBeginActionPosition();
		// カメラの向き決め用
		if( beginActionPosition != null && FsArrayUtility.IntNotEquals( position, beginActionPosition ) ) {
			position = beginActionPosition;
		}
		// The look target is the grid corner diagonally opposite the cell's quadrant, and the
		// offset pushes the camera 2.5 units toward its own side. For cell (2,5) that gives look
		// target (7,0,0) and offset (-2.5,0,2.5).
		if( position[ 1 ] >= 4 ) {
			if( position[ 0 ] >= 4 ) {
				lookAt = Vector3.zero;
				offset = new Vector3( 2.5f, 0, 2.5f );
			} else {
				lookAt = new Vector3( 7, 0, 0 );
				offset = new Vector3( -2.5f, 0, 2.5f );
			}
		} else {
			if( position[ 0 ] >= 4 ) {
				lookAt = new Vector3( 0, 0, 7 );
				offset = new Vector3( 2.5f, 0, -2.5f );
			} else {
				lookAt = new Vector3( 7, 0, 7 );
				offset = new Vector3( -2.5f, 0, -2.5f );
			}
		}

		// The position is taken from the current cell again, so the camera follows the move even
		// though the direction came from the start cell.
		position      = targetCtrl.GetPosition();
		var pos2      = new Vector3( position[ 0 ], 0, position[ 1 ] );
		// For cell (2,5) the target position is (-0.5, 2.5, 7.5).
		var target    = pos2 + ( Vector3.up * 2.5f ) + offset;
		var timeDelta = Time.deltaTime * 10.0f;

		foreach(var cameraInstance in m_cameraInstance){
			// LerpAngle treats coordinates as degrees and wraps at 360. For values less than 180
			// apart it matches Lerp.
			float z = Mathf.LerpAngle( cameraInstance.transform.position.z, target.z, timeDelta );
			float x = Mathf.LerpAngle( cameraInstance.transform.position.x, target.x, timeDelta );
			float y = Mathf.LerpAngle( cameraInstance.transform.position.y, target.y, timeDelta );

			cameraInstance.transform.position = new Vector3( x, y, z );

			if(!m_lookAtPosition.HasValue){
				// Aims at a point 2 units below the look target.
				var looktarget = Quaternion.LookRotation( lookAt - cameraInstance.transform.position - ( Vector3.up * 2 ) ).eulerAngles;
				cameraInstance.transform.rotation = Quaternion.Slerp( cameraInstance.transform.rotation, Quaternion.Euler( looktarget ), Time.deltaTime * 10.0f );
			}
		}
	}

	/// <summary>
	/// 戦闘時の±シリーズのカメラ処理
	/// </summary>
	private	void _UpdateQuarterCamera() {

		var window = RetireMenuBaseWindow.GetInstance();
		if( window == null ) {
			// The input orbit view is shown only on the player's own waiting-for-input turn
			// outside auto battle.
			if( _CurrentPlayerLeaderTurn() && _IsNotAutoBattle() ) {
				// 指示時のカメラ
				_UpdateWaitInputCamera();
			} else {
				// 戦闘シーンのカメラ
				_UpdateActionPhaseCamera();
			}
		}
	}

	//! 待機のカメラ(指示時のカメラ)
	private void _UpdateWaitInputCamera() {
		// リザルト出てるときはこの処理しない
		if( GameOverComponent.GetInstance() != null ) {
			// While the game-over component exists, the cameras are left alone.
			return;
		}

		// A pinch changes only the field of view, clamped to 35..70. A positive pinch delta
		// narrows it, and the frame returns before any orbit.
		if( FsInput.IsPinched && FsInput.GetTouch( 0 ) == TouchType.Move ) {
			float z = FsInput.GetPinchDeltaDistance();
			if( z == 0.0f ) {
				return;
			}
			foreach( var camera in GetCameras() ) {
				float fov = camera.fieldOfView;
				fov += -z * ( Time.deltaTime * 5.0f ) / Time.timeScale;
				camera.fieldOfView = Mathf.Clamp( fov, 35.0f, 70.0f );
			}
			return;
		}

		if( FsInput.GetTouch( 0 ) == TouchType.Move ) {
			// A drag turns the orbit. Only the polar angle is clamped, so the azimuth can wrap
			// freely.
			mouse += (Vector2)FsInput.GetDeltaPosition( 0 ) * ( Time.deltaTime * 0.1f ) / Time.timeScale;
			mouse.y = Mathf.Clamp( mouse.y, 0.10000001f, 0.53000003f );
		}
		// Spherical position on a 5.5-unit sphere, with mouse.y measured from straight up. For
		// (-0.75, 0.53) this gives about (-3.87, -0.52, 3.87); after the 2.67 lift and the (3,0,3)
		// shift, the camera sits near (-0.87, 2.15, 6.87).
		pos.x  = Mathf.Sin( mouse.y * Mathf.PI ) * Mathf.Cos( -mouse.x * Mathf.PI );
		pos.y  = Mathf.Cos( mouse.y * Mathf.PI );
		pos.z  = Mathf.Sin( mouse.y * Mathf.PI ) * Mathf.Sin( -mouse.x * Mathf.PI );
		pos   *= 5.5f;
		pos.y += 2.67f;
		//パーティメンバーの中央を取る
		foreach( var camera in m_cameraInstance ) {
			camera.transform.position = pos + new Vector3( 3.0f, 0.0f, 3.0f );
			// Every camera looks at (3,-1,3), below the orbit centre.
			camera.transform.LookAt( new Vector3( 3.0f, -1.0f, 3.0f ) );
		}
	}

	//! 指示時のカメラ用フラグを取得
	private bool _CurrentPlayerLeaderTurn () {
		var battleData       = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		var battleStatePuller= GameManager.GetInstance().GetBattleStateManager();
		var characterManager = GameManager.GetInstance().GetCharacterManager();
		var character        = characterManager.GetPlayerCtrl( battleData.GetPlayerType() );
		// With no player character, this is never the player's turn.
		if(character == null) return false;

		var currentChrHandle = battleStatePuller.GetCurrentChrHandle();

		// True only when the player's character is the current one and its state is WAIT_INPUT.
		return (character.GetChrHandle() == currentChrHandle &&
		battleStatePuller.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT);
	}

	/// <summary>
	/// オート戦闘中かのチェック
	/// </summary>
	/// <returns>true:オート戦闘ではない</returns>
	private bool _IsNotAutoBattle() {
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		return ( battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO );
	}

	//! 通常のカメラ
	private void _UpdateNormalCamera() {
		//移動可能範囲(マップ移動可能範囲+プラスアルファ)
		DungeonMapCtrl dungeonMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		// The clamp range is ten times the map width (x) and height (z).
		float CAMERA_MOVE_AVAILABLE_RANGE_X = dungeonMapCtrl.GetWidth() * 10.0f;
		float CAMERA_MOVE_AVAILABLE_RANGE_Z = dungeonMapCtrl.GetHeight() * 10.0f;

		// 自分がリーダーのターンかどうかチェック
		var targetCtrl	= m_target;
		if(targetCtrl == null) return;
		
		//自分のターン中であれば、プレイヤーの位置から基準位置をずらすことができる
		//スワイプ距離から移動地点を用意
		if( _CurrentPlayerLeaderTurn() ) {
			// Swipe panning is allowed only on the player's own turn. At other times the offset is
			// reset to zero.
			if (Input.GetMouseButton (0) || Input.touchCount > 0) {
				if ((Input.GetMouseButtonDown (0) || (Input.touchCount > 0 && Input.GetTouch (0).phase.Equals (TouchPhase.Began))))
					m_swipeStartPos = Input.mousePosition;

				Vector2 mousePosVec2 = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
				// The drag is subtracted, so the offset moves opposite to the finger.
				m_swipeMovePos = m_swipeMovePos - (mousePosVec2 - m_swipeStartPos);

				//マップ移動可能範囲から入力範囲を制限
				m_swipeMovePos.x = Mathf.Min (CAMERA_MOVE_AVAILABLE_RANGE_X / 2, Mathf.Max (-CAMERA_MOVE_AVAILABLE_RANGE_X * 2, m_swipeMovePos.x));
				m_swipeMovePos.y = Mathf.Min (CAMERA_MOVE_AVAILABLE_RANGE_Z / 2, Mathf.Max (-CAMERA_MOVE_AVAILABLE_RANGE_Z * 2, m_swipeMovePos.y));

				// The current position becomes the next frame's start, so only per-frame movement
				// accumulates.
				m_swipeStartPos = mousePosVec2;
			}
		} else {
			m_swipeMovePos = Vector3.zero;
		}

		//原則視線の中心は移動するキャラクターのポジションであるとする
		//それに伴いカメラの向きはスワイプ座標の中央を見ようとする
		foreach( var camera in m_cameraInstance ) {

			var pos = camera.transform.position;
			var rot = camera.transform.rotation.eulerAngles;
	
			float delta = Time.deltaTime;
			
			var position        = targetCtrl != null ? targetCtrl.GetPosition() : new int[2];
			float eyeY = 4f;
			// Despite the names, eyeZ is the world x target and eyeX the world z target. The
			// camera sits 2 cells toward -z and 4 units up, and 100 pixels of swipe shift it 3
			// units.
			float eyeZ = position[ 0 ]  + m_swipeMovePos.x * 0.03f;
			float eyeX = position[ 1 ]- 2 + m_swipeMovePos.y * 0.03f;
			
			//カメラの根本が切り替えられているのなら
			if (m_cameraLockType == CAMERA_LOCK_TYPE.LOCK_TYPE_MODEL_POSITION) {
				var currentPosition = targetCtrl != null ? targetCtrl.GetModelPosition() : Vector3.zero;
				eyeZ = currentPosition.x + m_swipeMovePos.x * 0.03f;
				eyeX = currentPosition.z - 2 + m_swipeMovePos.y * 0.03f;
			} 
			
			// The rotation eases toward an 80-degree pitch, looking almost straight down.
			float rotX = 80.0f;
			float rotZ = 0.0f;
			float rotY = 0.0f;
			
			float z = Mathf.LerpAngle( pos.z, eyeX, m_speed * delta );
			float x = Mathf.LerpAngle( pos.x, eyeZ, m_speed * delta );
			float y = Mathf.LerpAngle( pos.y, eyeY, m_speed * delta );
			
			float lz = Mathf.LerpAngle( rot.z, rotZ, m_speed * delta );
			float lx = Mathf.LerpAngle( rot.x, rotX, m_speed * delta );
			float ly = Mathf.LerpAngle( rot.y, rotY, m_speed * delta );
			
			// The final position is clamped to ±R on x and z.
			x = Mathf.Min( CAMERA_MOVE_AVAILABLE_RANGE_X, Mathf.Max( -CAMERA_MOVE_AVAILABLE_RANGE_X, x ) );
			z = Mathf.Min( CAMERA_MOVE_AVAILABLE_RANGE_Z, Mathf.Max( -CAMERA_MOVE_AVAILABLE_RANGE_Z, z ) );

			camera.transform.position       = new Vector3( x, y, z );
			camera.transform.rotation       = Quaternion.Euler (lx, ly, lz);
		}
		

	}


	//! 迎撃用に注目モード
	private void _UpdateTargetFocusCamera() {

		var targetCtrl      = m_target;

		//透視用のカメラ
		foreach( var camera in m_cameraInstance ) {
			var pos          = camera.transform.position;
			var rot          = camera.transform.rotation.eulerAngles;
			var position     = targetCtrl != null? targetCtrl.GetPosition() : new int[2];
			float eyeY       = 4;
			float eyeX       = position[ 0 ];
			float eyeZ       = position[ 1 ];
			float rotX       = m_rotX;
			float rotZ       = 0;
			float rotY       = 45;

			float delta      = Time.deltaTime;
			
			// Plain Lerp on Euler angles does not wrap. A yaw of 350 therefore moves toward 45
			// through the lower values.
			float z          = Mathf.Lerp( pos.z, eyeZ, m_speed * delta );
			float x          = Mathf.Lerp( pos.x, eyeX, m_speed * delta );
			float y          = Mathf.Lerp( pos.y, eyeY, m_speed * delta );
			
			float lz         = Mathf.Lerp( rot.z, rotZ, m_speed * delta );
			float lx         = Mathf.Lerp( rot.x, rotX, m_speed * delta );
			float ly         = Mathf.Lerp( rot.y, rotY, m_speed * delta );
			
			camera.transform.position       = new Vector3( x, y, z );
			camera.transform.localRotation  = Quaternion.Euler( lx, ly, lz );
		}
	}

	//! カットイン用に注目モード
	private void _UpdateCutInFocusCamera() {

		var characterManager = GameManager.GetInstance().GetCharacterManager();
		var chr              = characterManager.GetCharacterByHandle( m_focusHandle );

		if( chr == null ) {
			return;
		}

		var currentPosition  = chr.GetPosition();
		var currentRotate    = chr.GetQuaternion();
		// The target is m_distance in front along the character's yaw, at height m_up. The focus
		// types set this to 3 in front and 2.5 up.
		var forward          = Quaternion.Euler( 0.0f, currentRotate.eulerAngles.y, 0.0f ) * ( Vector3.forward * m_distance );
		var target           = new Vector3( currentPosition.x, m_up, currentPosition.z ) + forward;

		//透視用のカメラ
		foreach( var camera in m_cameraInstance ) {
			var pos          = camera.transform.position;
			var rot          = camera.transform.rotation.eulerAngles;
			float eyeY       = m_up;
			float eyeX       = target.x;
			float eyeZ       = target.z;
			float rotX       = m_rotX;
			float rotZ       = 0;
			float rotY       = 45;
			
			float delta      = Time.deltaTime;

			float z          = Mathf.LerpAngle( pos.z, eyeZ, m_speed * delta );
			float x          = Mathf.LerpAngle( pos.x, eyeX, m_speed * delta );
			float y          = Mathf.LerpAngle( pos.y, eyeY, m_speed * delta );

			float lz         = Mathf.LerpAngle( rot.z, rotZ, m_speed * delta );
			float lx         = Mathf.LerpAngle( rot.x, rotX, m_speed * delta );
			float ly         = Mathf.LerpAngle( rot.y, rotY, m_speed * delta );

			camera.transform.position       = new Vector3( x, y, z );
			camera.transform.localRotation  = Quaternion.Euler( lx, ly, lz );
		}
	}

    //! アイテムルーレット中のカメラ更新処理
	private void _UpdateItemRouletteCamera() {

		var dungeonMapObjectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
		var characterManager        = GameManager.GetInstance().GetCharacterManager();
		var focusRouletteMapObject  = dungeonMapObjectManager.GetFocusObjectInRoulette();

		// Nothing moves until a roulette object is focused and its target character is found.
		if( focusRouletteMapObject != null ) {
			int targetChrHandle = dungeonMapObjectManager.GetRouletteTargetChrHandle();
			CharacterCtrl rouletteTargetCtrl = characterManager.GetCharacterByHandle( targetChrHandle );
			if( rouletteTargetCtrl != null ) {
				characterManager.SetVisibleExcludeTarget( rouletteTargetCtrl.GetChrHandle(), false );
				// Horizontal vector from the roulette object to the target character.
				var distVec        = new Vector3( rouletteTargetCtrl.GetPosition().x - focusRouletteMapObject.GetPosition().x, 0 , rouletteTargetCtrl.GetPosition().z - focusRouletteMapObject.GetPosition().z );
				// Rotated -90 degrees about y, so a target 1 unit along +x gives (0,0,1).
				var worldMainCamVec = Quaternion.Euler( 0, -90.0f, 0 ) * distVec;

				foreach (var camera in m_cameraInstance){

					float eyeX       = focusRouletteMapObject.GetPosition().x + ( worldMainCamVec.x * 2f );
					float eyeY       = 1.0f;
					float eyeZ       = focusRouletteMapObject.GetPosition().z + ( worldMainCamVec.z * 2f );
					
					camera.transform.position       = new Vector3( eyeX, eyeY, eyeZ );
					// The camera sits two rotated lengths out from the object at height 1 and
					// looks back along the rotated vector. In the example above it sits at object
					// + (0,·,2), facing -z.
					camera.transform.rotation       = Quaternion.LookRotation (-1 * worldMainCamVec);

				}
			}
		}
	}
	private void _UpdateFreeCamera() {
		float scrollWheelDelta = Input.GetAxis( "Mouse ScrollWheel" );
		if( scrollWheelDelta != 0 ) {
			_OnMouseWheel( scrollWheelDelta );
		}
		// Recording the position on any button press makes the first drag frame's difference zero.
		if( Input.GetMouseButtonDown( 0 ) || Input.GetMouseButtonDown( 2 ) || Input.GetMouseButtonDown( 1 ) ) {
			m_beforeFrameMousePos = Input.mousePosition;
		}
		_OnMouseDrag( Input.mousePosition );
	}

	private void _OnMouseDrag( Vector3 mousePos ) {
		Vector3 diff = mousePos - m_beforeFrameMousePos;

		if( Input.GetMouseButton( 2 ) ) {
			if( diff.magnitude > 0.00001f ) {
				// A middle-button drag pans: 100 pixels become 0.2, and times 3 that is 0.6 units,
				// against the drag.
				_TranslateCamera( -diff / 500.0f );
			}
		} else if( Input.GetMouseButton( 1 ) ) {
			if( diff.magnitude > 0.00001f ) {
				// A right-button drag rotates: 100 pixels times 0.1 times 1.5 gives 15 degrees.
				_RotateCamera( new Vector3( -diff.y , diff.x , 0.0f ) * 0.1f );
			}
		}

		m_beforeFrameMousePos = mousePos;
	}

	private void _OnMouseWheel( float delta ) {
		// Each wheel unit moves the cameras 4 units along their local forward axis.
		float forwardRate = delta * 4;
		var enumerator = GetCameras().GetEnumerator();
		while( enumerator.MoveNext() ) {
			enumerator.Current.transform.Translate( 0, 0, forwardRate );
		}
	}

	private void _TranslateCamera( Vector3 vec ) {
		var rate = 3.0f;
		var enumerator = GetCameras().GetEnumerator();
		while( enumerator.MoveNext() ) {
			// Translate uses the camera's local axes.
			enumerator.Current.transform.Translate( Vector3.right * vec.x * rate );
			enumerator.Current.transform.Translate( Vector3.up * vec.y * rate );
		}
	}

	private void _RotateCamera( Vector3 eulerAngle ) {
		float rate = 1.5f;
		var enumerator = GetCameras().GetEnumerator();
		while( enumerator.MoveNext() ) {
			enumerator.Current.transform.localEulerAngles += eulerAngle * rate;
		}
	}
	
	//! アスペクト比計算
	private Rect _CalcAspect( float width, float height ) {

		//アスペクトを計算
		float aspect = width / height;

		//今回のディスプレイでキープしたアスぺクを引いて置いて
		float displayAspect = ( float )( Screen.width ) / ( Screen.height );

		//アスペクトを出す
		float RectNowAspect = displayAspect / aspect;

		//決め打ちの矩形処理
		Rect rect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );

		// A narrower screen is letterboxed. At 1440x1080 the ratio is 0.75, so the height is 0.75
		// and y is 0.125.
		if( 1.0f > RectNowAspect ) {
			rect.x = 0.0f;
			rect.width = 1.0f;

			rect.y = ( 1.0f - RectNowAspect ) / 2.0f;
			rect.height = RectNowAspect;
		} else {
			// A wider screen is pillarboxed. At 2400x1080 the ratio is 1.25, so the width is 0.8
			// and x is 0.1.
			RectNowAspect = 1.0f / RectNowAspect;
			rect.x = ( 1.0f - RectNowAspect ) / 2.0f;
			rect.width = RectNowAspect;

			rect.y = 0.0f;
			rect.height = 1.0f;
		}
		return rect;
	}


	//! カメラの場所を指定する
	public override void SetPosition( Vector3 pos ) {
		foreach (var camera in m_cameraInstance){
			camera.transform.position = pos;
		}
	}
	/// <returns>
	/// カメラの座標を取得
	/// </returns>
	public override Vector3 GetPosition() {
		// The position and rotation getters read the map camera only.
		return m_cameraInstance[0].transform.position;
	}

	/// <returns>
	/// 回転を取得
	/// </returns>
	public override Quaternion GetQuaternion() {
		return m_cameraInstance[0].transform.rotation;
	}

	public override void LookAt( Transform trans ) {
		foreach(var camera in m_cameraInstance){
			camera.transform.LookAt(trans);
		}
	}

	/// <summary>
	/// 行動開始時
	/// </summary>
	/// <param name="chara">Chara.</param>
	public void OnBeginAction( CharacterCtrl chara ){
		var battleData       = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		// Only characters whose origin player matches the battle's player type affect the camera.
		if(battleData.GetPlayerType() != chara.GetOriginPlayerType()) return;

		switch( m_cameraBaseType ) {
		//カメラを移動するのは注目した時
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_SEMI_AUTO:
			// A handle is added at most once, so one removal in OnFinishAction clears it.
			m_target = chara.GetTargetCtrl();
			if (!m_refFocusList.Contains(chara.GetChrHandle()))
				m_refFocusList.Add(chara.GetChrHandle());
			break;
		//カメラを移動するのは行動完了時のみ
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_FOCUS:
			// In the other modes the list is cleared, so focus never blocks SetTarget there.
			m_refFocusList.Clear();
			break;
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_AUTO:
			m_refFocusList.Clear();
			break;
		}
	}
	/// <summary>
	/// 行動終了時
	/// </summary>
	/// <param name="chara">Chara.</param>
	public void OnFinishAction( CharacterCtrl chara ){

		switch( m_cameraBaseType ) {
		//カメラを移動するのは注目した時
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_SEMI_AUTO:
			// Focus ends once the list is empty and the timer has run out.
			m_target = null;
			var index = m_refFocusList.FindIndex(x => x == chara.GetChrHandle());
			if (index != -1)
				m_refFocusList.RemoveAt(index);
			break;
		//カメラを移動するのは行動完了時のみ
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_FOCUS:
			m_refFocusList.Clear();
			break;
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_AUTO:
			m_refFocusList.Clear();
			break;
		}
	}
	/// <summary>
	/// 行動1回が終わったタイミング
	/// </summary>
	/// <param name="chara">Chara.</param>
	public void OnOneAction( CharacterCtrl chara ){
		var battleData       = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		if(battleData.GetPlayerType() != chara.GetOriginPlayerType()) return;

		switch( m_cameraBaseType ) {
		//カメラを移動するのは注目した時
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_SEMI_AUTO:
			m_target = chara.GetTargetCtrl();
			// In semi-auto mode, each single action keeps the acting character focused for 2
			// seconds of timer time.
			m_refFocusTime = 2.0f;
			break;
		//カメラを移動するのは行動完了時のみ
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_FOCUS:
			m_refFocusTime = 0.0f;
			break;
		case GameDefines.CAMERA_BASE_TYPE.CAMERA_TYPE_AUTO:
			m_refFocusTime = 0.0f;
			break;
		}
	}
	/// <summary>
	/// カメラを移動させるリスナー
	/// </summary>
	/// <param name="chara"></param>
	/// <param name="condition"></param>
	private void _OnOccurredCondition(CharacterCtrl chara, ConditionsParam condition){
		//歩いた時はカメラを移動させない
		if (chara != null) {
			var heroStateCtrl = chara.GetActionCtrl().GetStateCtrl() as HeroStateCtrl;
			// A condition raised right after a walk does not move the camera.
			if (heroStateCtrl != null &&ChrUtility.IsWalk(heroStateCtrl.GetPrevActionType()))
				return;
		}

		if (chara != null)
			OnOneAction(chara);
	}

	private bool _IsFocus() {
		bool isFocus = false;
		// Focus is active while any handle is listed or the timer is above zero.
		if (m_refFocusList.Count > 0 || m_refFocusTime > 0.0f) {
			isFocus = true;
		}
		return isFocus;
	}

	}
