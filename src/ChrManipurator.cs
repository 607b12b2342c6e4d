/*
 * Serves as the base for whatever drives a character, through virtual hooks for input, targets and
 * thinking whose defaults do nothing or return idle or empty values for subclasses to override. It
 * also stores the selected item slot and the object-use position directly. Its tap helpers act
 * only on the frame a mouse press or first touch begins. They raycast through the battle UI camera
 * and give up if anything other than a character or map collider is hit. They then raycast through
 * the active game camera to find the tapped character or map panel.
 */
using UnityEngine;

public class ChrManipurator
{
//----------------
//クラス定義
	
	//操作
	//自クラスがキャラクタの操作を担当する　PlayerCtrlが入力による操作、NpcCtrlがAIによる操作を受け持つ
//----------------

	private int	m_selectItemSlotIndex;	//アイテムスロットにカーソルのあるアイテムのスロット位置

	/// <summary>
	/// Null until SetObjectUsePos is called; after that it always holds its own two-element copy,
	/// with {-1, -1} meaning no position.
	/// </summary>
	private int[]	m_objectUsePos;	//オブジェクト使用先の座標

//----------------
// 基本
//----------------

	//コンストラクタ
	public ChrManipurator(){
	}

	//デストラクタ
	~ChrManipurator(){
	}

	//初期化
	public virtual void Initialize(CharacterCtrl chrCtrl){
	}

	//毎フレーム
	public virtual void Update(){
	}

	//外部からの操作入力
	public virtual void RequestInput(InputDefines.INPUT_TYPE inputType){
	}

	//現在の入力を返す
	public virtual InputDefines.INPUT_TYPE GetInputType(){
		// Subclasses that do not override this always report idle.
		return InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;
	}

	//入力をセット
	public virtual void SetInputType(InputDefines.INPUT_TYPE inputType){
	}

	//外部からのターゲット座標のセット
	public virtual void SetTargetPos(int[] pos){
	}

	//考えます
	public virtual void Thinking(){
	}

	//現在のスロット位置を取得
	public int GetSlectItemSlotIndex(){
		return m_selectItemSlotIndex;
	}

	///ターゲット座標を取得
	public virtual int[] GetTargetPos(){
		// Returns a fresh {0, 0} array rather than null, so callers can index it without a null
		// check.
		int[] pos = new int[2];
		return pos;
	}

	//外部からのターゲットキャラクターのセット
	public virtual void SetTargetCharacter(CharacterCtrl ctrl){
	}

	//外部からのターゲットキャラクターのハンドルをセットする
	public virtual void SetTargetCharacterHandle(int handle){
	}

	//ターゲットキャラクターを取得
	public virtual CharacterCtrl GetTargetCharacter(){
		return null;
	}

	//ターゲットキャラクターのハンドルを取得
	public virtual int GetTargetCharacterHandle(){
		// -1 is the "no target" handle in this base version.
		return -1;
	}

	//選択をキャンセル
	public virtual void ClearSelect(){
	}

	//アイテムスロットのインデックスを保存
	public void SelectItemSlotIndex(int index){
		m_selectItemSlotIndex = index;
	}

	//タップしたマップ座標を取得する
	public int[] GetTapPanelAddress(){

		return _GetTapPanelAddress();
	}

	//タップしたキャラクターを取得する
	protected CharacterCtrl _GetTapCharacter()
	{
		CameraCtrl pCamera = GameManager.GetInstance().GetCameraManager().GetActiveCamera();
		if( pCamera == null ) return null;

		// Touch taps also read Input.mousePosition as the screen point.
		if( Input.GetMouseButtonDown(0)
		 || (Input.touchCount > 0
		  && Input.GetTouch(0).phase == TouchPhase.Began))
		{
			// Construct a ray from the current touch coordinates
			Vector3 vScreenPosition = Input.mousePosition;

			//UIのタップの場合は無視
			BattleUIManager pBattleUIManager = GameManager.GetInstance().GetBattleUIManager();
			UserGUIComponent pUIComponent = pBattleUIManager.GetGUIComponent();
			Camera pUICamera = pUIComponent.GetCamera();
			Ray tapUIRay = pUICamera.ScreenPointToRay( vScreenPosition );

			// Only character and map colliders may lie under the UI ray. Any other hit counts
			// as a UI tap and cancels the tap.
			RaycastHit[] uiHits = Physics.RaycastAll(tapUIRay);
			// A single hit on any other tag, such as a button collider, cancels the tap, even if a
			// character also lies under the ray.
			foreach( RaycastHit uiHit in uiHits ) {
				if (uiHit.collider.gameObject.tag != "ChrHit" && uiHit.collider.gameObject.tag != "Map") {
					return null;
				}
			}


			Camera pUnityCamera = pCamera.GetCamera();
			Ray tapRay = pUnityCamera.ScreenPointToRay( vScreenPosition );

			RaycastHit[] hits = Physics.RaycastAll(tapRay);

			// RaycastAll does not sort hits by distance, so the first ChrHit in the array decides
			// the result. If that collider has no ChrDataComponent, the break means later ChrHit
			// colliders are never checked and null is returned.
			foreach( RaycastHit hit in hits ) {
				if( hit.collider.gameObject != null && hit.collider.gameObject.tag == "ChrHit" ){

					ChrDataComponent chrCmp = hit.collider.gameObject.GetComponent<ChrDataComponent>();
					if( chrCmp != null ){
						CharacterCtrl pChrCtrl = chrCmp.GetOwner();

						return pChrCtrl;
					}
					break;
				}
			}
		}
		return null;
	}

	//タップしたマップ座標を取得する
	protected virtual int[] _GetTapPanelAddress()
	{
		int[] selectPos = null;
		CameraCtrl pCamera = GameManager.GetInstance().GetCameraManager().GetActiveCamera();
		if( pCamera == null ) return selectPos;

		if( Input.GetMouseButtonDown(0)
		 || (Input.touchCount > 0
		  && Input.GetTouch(0).phase == TouchPhase.Began))
		{
			// Construct a ray from the current touch coordinates
			Vector3 vScreenPosition = Input.mousePosition;

			//UIのタップの場合は無視
			BattleUIManager pBattleUIManager = GameManager.GetInstance().GetBattleUIManager();
			UserGUIComponent pUIComponent = pBattleUIManager.GetGUIComponent();
			Camera pUICamera = pUIComponent.GetCamera();
			Ray tapUIRay = pUICamera.ScreenPointToRay( vScreenPosition );

			//UIとマップの両方をタップした場合はUIのタップとなる
		    RaycastHit[] uiHits = Physics.RaycastAll(tapUIRay);
			foreach( RaycastHit hit in uiHits ) {
				if (hit.collider.gameObject.tag != "ChrHit" && hit.collider.gameObject.tag != "Map") {
					//キャラかマップ以外にあたったらUIの判定
					return null;
				}
			}

			Camera pUnityCamera = pCamera.GetCamera();
			Ray tapRay = pUnityCamera.ScreenPointToRay( vScreenPosition );

			RaycastHit[] hits = Physics.RaycastAll(tapRay);

			foreach( RaycastHit hit in hits ) {

				if( hit.collider.gameObject != null && hit.collider.gameObject.tag == "Map" ){

					// The panel address comes from the map object's transform, truncated toward
					// zero: x = 3.7 gives 3, and x = -0.5 gives 0.
					int posX = (int)hit.collider.gameObject.transform.position.x;
					int posZ = (int)hit.collider.gameObject.transform.position.z;

					//選択
					selectPos = new int[2];
					selectPos[0] = posX;
					selectPos[1] = posZ;

					break;
				}
			}
		}
		return selectPos;
	}

	//オブジェクト使用先の座標を返す
	public int[] GetObjectUsePos(){
		// Hands back a copy so callers cannot change the stored position; an unset position reads
		// as {-1, -1}.
		if(m_objectUsePos != null){
			return new int[]{m_objectUsePos[0], m_objectUsePos[1]};
		}
		return new int[]{-1, -1};
	}

	//オブジェクト使用先の座標を保持する
	public virtual void SetObjectUsePos(int[] pos){
		// Null is stored as the {-1, -1} sentinel; otherwise pos must have at least two elements,
		// and only the first two are copied.
		if(pos == null){
			m_objectUsePos = new int[]{-1, -1};
		}else{
			m_objectUsePos = new int[]{pos[0], pos[1]};
		}
	}

	//終了処理
	public virtual void Destroy(){
	}
	
}
