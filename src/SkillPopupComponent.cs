/*
 * Shows a floating skill name and icon above a world position. StartCutIn loads and instantiates
 * the prefab, passes it the callback, position and special flag, and starts the effect. If
 * loading, instantiation or the component lookup fails, the callback runs at once so the caller is
 * not left waiting. The coroutine fades in while rising, pulses the scale, fades out, runs the
 * callback and raises a delete flag. Update then destroys the object. Update also turns the root
 * toward the active camera every frame. Awake assigns the skill icon atlas and OnDestroy requests
 * its release.
 */
using UnityEngine;
using System.Collections;

public class SkillPopupComponent : BaseMonoBehaviour
{
	#region 定数
	// 呼ばれた時に出る飛び出すやつだったもの
	private const string PATH_SPST_SKILL_POP_UP = "DamageHud/SkillPopup";
	#endregion
	///////////////////////////////////////////////////////////////
	#region SerializeField
	[SerializeField]
	private UILabel			m_skillNameLabel;		// スキル名ラベル
	[SerializeField]
	private GameObject		m_rootObject;			// ルートのオブジェクト
	[SerializeField]
	private UISprite		m_skillTexture;			// スキルアイコン
	[SerializeField]
	private UISprite		m_skillFrameSprite;		//	スキルのフレーム
	#endregion
	///////////////////////////////////////////////////////////////
	private System.Action	m_callback;				// 演出終了後のコールバック
	private IEnumerator		m_coroutine;			// コルーチン
	private bool			m_isDelete;				// 削除フラグ
	private Vector3			m_pos;					// 表示させる位置
	public bool				isSp { get; set; }		// スキル演出ならばtrue スペシャル演出ならfalse

	public static void StartCutIn( System.Action act, ActionSkillParam skillParam, Vector3 pos, bool isSp )
	{
		Object obj = Resources.Load( PATH_SPST_SKILL_POP_UP );
		if ( obj == null )
		{
			if ( act != null )
			{
				act();
			}
			return;
		}

		// The object spawns 0.2 above pos. The coroutine then places the root at m_pos plus the
		// rise, so the visible motion starts from pos itself.
		GameObject instantiateObj = Instantiate( obj, new Vector3( pos.x, pos.y + 0.2f, pos.z ), Quaternion.identity ) as GameObject;

		if ( instantiateObj == null )
		{
			if ( act != null )
			{
				act();
			}
			return;
		}

		SkillPopupComponent cutIn = instantiateObj.GetComponent<SkillPopupComponent>();

		if ( cutIn == null )
		{
			if ( act != null )
			{
				act();
			}
			return;
		}

		cutIn.SetCallback( act );
		cutIn.SetPosition( pos );
		// isSp must be set before StartEffect. StartCoroutine runs the coroutine up to its first
		// yield right away, and that first part already reads isSp.
		cutIn.isSp = isSp;
		cutIn.StartEffect( skillParam );
	}

	public override void Awake()
	{
		base.Awake();
		m_skillTexture.atlas = MahotobiUtility.GetIconAtlas( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable() );	// アトラスを指定してやる
	}

	public override void Update()
	{
		base.Update();
		var camMan = GameManager.GetInstance().GetCameraManager();
		CameraCtrl ctrl = camMan.GetActiveCamera();
		if ( m_rootObject != null && ctrl != null )
		{
			Camera cam = ctrl.GetCamera();
			// Copies the camera's rotation so the popup always faces the viewer.
			m_rootObject.transform.rotation = cam.transform.rotation;
		}

		if ( m_isDelete )
		{
			// Destruction waits for this Update after the coroutine has raised the flag. The flag
			// is then reset.
			Destroy( gameObject );
			m_isDelete = false;
		}
	}

	/// <summary>
	/// 表示させる位置を設定します。
	/// </summary>
	/// <param name="pos">位置</param>
	public void SetPosition( Vector3 pos )
	{
		m_pos = pos;
	}

	/// <summary>
	///  演出終了時のコールバックを設定します。
	/// </summary>
	/// <param name="callback">コールバック</param>
	public void SetCallback( System.Action callback )
	{
		m_callback = callback;
	}

	/// <summary>
	/// 演出を開始させます。
	/// </summary>
	public void StartEffect( ActionSkillParam skillParam )
	{
		// Stops any earlier run so that two coroutines never drive the same widgets at once.
		if ( m_coroutine != null )
		{
			StopCoroutine( m_coroutine );
			m_coroutine = null;
		}

		m_coroutine = _UpdateEffect( skillParam );
		StartCoroutine( m_coroutine );
	}

	private IEnumerator _UpdateEffect( ActionSkillParam skillParam )
	{
		m_skillNameLabel.text = skillParam.name;
		MahotobiUtility.SetupActionSkillTexture( m_skillTexture, skillParam.icon_id );
		if ( isSp == true )
		{
			// A special popup replaces the sprite that SetupActionSkillTexture chose with a fixed
			// special sprite.
			m_skillTexture.spriteName = "sk_special";
		}

		// 徐々にフェードと上に上がっていく演出
		float duration = 0.2f;
		// val goes from 0 to 1 over duration seconds. At 60 fps each frame adds about 0.0167 / 0.2
		// ≈ 0.083, so the phase takes about 12 frames. Mathf.Lerp clamps any overshoot above 1.
		// During this phase alpha goes from 0.5 to 1 and the root rises one unit.
		float val = ( duration <= 0 ) ? 1 : 0;
		while ( val < 1 )
		{
			val += Time.deltaTime / duration;
			float alpha = Mathf.Lerp( 0.5f, 1, val );
			m_skillNameLabel.alpha = alpha;
			m_skillFrameSprite.alpha = alpha;
			m_skillTexture.alpha = alpha;

			float yPos = Mathf.Lerp( 0, 1, val );
			m_rootObject.transform.position = m_pos + Vector3.up * yPos;
			if ( val >= 1 )
			{
				break;
			}
			yield return null;
		}
		m_skillNameLabel.alpha = 1;

		// 拡縮
		for ( int i = 0 ; i < 1 ; i++ )
		{
			// The loop runs exactly once. It grows the scale from 1.3 to 1.5 over 0.2 s, and the
			// next block shrinks it back to 1.3.
			duration = 0.2f;
			val = ( duration <= 0 ) ? 1 : 0;
			while ( val < 1 )
			{
				val += Time.deltaTime / duration;
				float scale = Mathf.Lerp( 1.3f, 1.5f, val );
				m_rootObject.transform.localScale = Vector3.one * scale;

				if ( val >= 1 )
				{
					break;
				}
				yield return null;
			}

			duration = 0.2f;
			val = ( duration <= 0 ) ? 1 : 0;
			while ( val < 1 )
			{
				val += Time.deltaTime / duration;
				float scale = Mathf.Lerp( 1.5f, 1.3f, val );
				m_rootObject.transform.localScale = Vector3.one * scale;

				if ( val >= 1 )
				{
					break;
				}
				yield return null;
			}
		}

		// 徐々に透過させる
		// フェードアウト演出
		duration = 0.3f;
		// Fades every widget from 1 to 0 over 0.3 s.
		val = ( duration <= 0 ) ? 1 : 0;
		while ( val < 1 )
		{
			val += Time.deltaTime / duration;
			float alpha = Mathf.Lerp( 1, 0, val );
			m_skillNameLabel.alpha = alpha;
			m_skillFrameSprite.alpha = alpha;
			m_skillTexture.alpha = alpha;

			if ( val >= 1 )
			{
				break;
			}
			yield return null;
		}

		// 終了時のコールバックを呼び出し
		if ( m_callback != null )
		{
			// The callback runs before the delete flag is raised, so the object still exists while
			// the callback executes.
			m_callback();
		}
		m_isDelete = true;
		m_coroutine = null;

		yield return null;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Releases the skill icon atlas that Awake requested.
		MahotobiUtility.RequestIconAtlasDestroy( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable() );
		ResourceManager.GetInstance().UnLoad();
	}
}
