using System.Collections;
using System;
using UnityEngine;

public class TitleComponent : BaseMonoBehaviour
{
	#region status
	
	private enum TITLE_STATE
	{
		TITLE_STATE_START = 0,
		TITLE_STATE_LOOP,
	}
	#endregion

	[SerializeField] Script_SpriteStudio_PartsRoot m_spriteStudio = null;
	[SerializeField] GameObject m_screenCollision = null;
	[SerializeField] UILabel m_label = null;
	[SerializeField] UILabel m_versionLabel = null;
	//---このオブジェクトが有効の場合はスタートボタンを表示
	[SerializeField] GameObject m_touchToStart = null;

	public Action onClickScreen{ get; set; }

	private bool m_isLoopMode;
	private TITLE_STATE m_state;
	
	/// <summary>
	/// シーンを作成し初期化を行う
	/// </summary>
	public static GameObject CreateScene()
	{
		var prefab = ResourceUtility.InstantiatePrefab("Scene/Title/Title");       
		return prefab;
	}

	public void SetActiveCollider( bool isActive )
	{
		m_screenCollision.SetActive (isActive);
	}
	
	/// <summary>
	/// 終了処理
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		foreach( var material in m_spriteStudio.TableMaterial ){
			Resources.UnloadAsset(material);
		}
	}
	
	/// <summary>
	/// コンポーネント初期化
	/// </summary>
	public void Initialize()
	{
		var collisionPanel = this.gameObject.transform.Find ("CollisionPanel");
		if (collisionPanel != null) {
			ButtonHandler buttonHandler = collisionPanel.gameObject.AddComponent<ButtonHandler> ();
			buttonHandler.SetClickAction (() => {
				OnClickCollisionPanel ();
			});
		}

		m_label.alpha = 0.0f;
		m_versionLabel.alpha = 0;

		//実機用バージョンラベル
		m_versionLabel.text = "Ver 1.1.7";
        
		var coroutineManager = GameManager.GetInstance ().GetCoroutineManager ();
		coroutineManager.StartCoroutine (_UpdateEffect ());

		var guiManager = GameManager.GetInstance ().GetGUIManager ();
		guiManager.CloseTutorialWindow();
	}

	private IEnumerator _UpdateEffect()
	{
		var soundManager = GameManager.GetInstance ().GetSoundManager ();
		m_screenCollision.SetActive(true);

		//アニメスタート
		{
			m_spriteStudio.OffsetFrameStart = 0;
			m_spriteStudio.OffsetFrameEnd = -89;
			m_spriteStudio.AnimationPlay();
			bool ssdEnd = false;
			m_spriteStudio.PlayTimes = 1;
			m_spriteStudio.FunctionPlayEnd = (g) => {
				ssdEnd = true;
				return true;
			};
			while (ssdEnd == false) {
				if (m_state == TITLE_STATE.TITLE_STATE_LOOP) {
					break;
				}
				yield return null;
			}
		}

		{
			bool ssdEnd = false;
			soundManager.GenerateSEFromRowData (190);
			m_spriteStudio.OffsetFrameStart = 70;
			m_spriteStudio.OffsetFrameEnd = -22;
			m_spriteStudio.PlayTimes = 1;
			m_spriteStudio.AnimationPlay();
			m_spriteStudio.FunctionPlayEnd = (g) => {
				ssdEnd = true;
				return true;
			};
			while (ssdEnd == false) {
				if (m_spriteStudio.FrameNoNow > 75) {
					m_label.alpha += Time.deltaTime;
					m_versionLabel.alpha += Time.deltaTime;
				}
				if (m_spriteStudio.FrameNoNow > 110) {
					m_isLoopMode = true;
				}
				yield return null;
			}
		}
		
		m_isLoopMode = true;
		{
			m_label.alpha = 1.0f;
			m_versionLabel.alpha = 1.0f;
			m_spriteStudio.OffsetFrameStart = 128;
			m_spriteStudio.OffsetFrameEnd = 0;
			m_spriteStudio.PlayTimes = 0;
			m_spriteStudio.AnimationPlay();
			bool ssdEnd = false;
			m_spriteStudio.FunctionPlayEnd = (g) => {
				ssdEnd = true;
				return true;
			};
			while (ssdEnd == false) {
				yield return null;
			}
		}

		yield return 0;
	}
	
	/// <summary>
	/// スクリーンがクリックされた
	/// </summary>
	public void OnClickCollisionPanel()
	{
		switch (m_state){
		case TITLE_STATE.TITLE_STATE_START:
			m_state = TITLE_STATE.TITLE_STATE_LOOP;
			break;
		case TITLE_STATE.TITLE_STATE_LOOP:
			if( m_isLoopMode ){
				ActionUtility.Call(onClickScreen);
			}
			break;
		}
	}

	/// <summary>
	/// スタートボタンを表示するか
	/// </summary>
	public void SetActiveTouchToStart( bool active )
	{
		if( m_touchToStart != null )
		{
			m_touchToStart.SetActive( active );
		}
	}
}
