/*
 * Wraps one damage HUD GameObject. Update turns that object to the active camera's rotation on
 * each call. Destroy releases it with Object.Destroy and clears the reference, so a second call
 * does nothing. IsRequestDelete exposes a flag for callers to poll. Initialize calls
 * _CreateHudObject, which returns without creating anything.
 */
using UnityEngine;
using System.Collections;

public class DamageHudCtrl
{
	// Member
	//--------------------------------------------------
	private GameObject m_hudObject  = null;
	private float	   m_time = 0f;
	private bool	   m_isRequestDelete = false;
	
	// Method
	//--------------------------------------------------
	public DamageHudCtrl()
	{
	}
	
	// 初期化
	public void Initialize( DamageDefines.DAMAGE_HUD_INFO info )
	{
		_CreateHudObject();
	}
	
	// 更新
	public void Update()
	{
		CameraManager CameraMng = GameManager.GetInstance().GetCameraManager();
		CameraCtrl Camera = CameraMng.GetActiveCamera();
		
		// カメラの向きにあわせて回転をつける
		if( m_hudObject != null && Camera != null )
		{
			// Copying the camera's rotation keeps the HUD facing the same way as the view; nothing
			// is rotated when either the object or the camera is null.
			UnityEngine.Camera Cam = Camera.GetCamera();
			m_hudObject.transform.rotation = Cam.transform.rotation;
		}
	}
	
	// 破棄
	public void Destroy()
	{
		if ( m_hudObject != null )
		{
			Object.Destroy( m_hudObject );
			m_hudObject = null;
		}
	}
	
	// 削除リクエストフラグ取得
	public bool IsRequestDelete()
	{
		return m_isRequestDelete;
	}
	
	// Hud生成
	private void _CreateHudObject()
	{
		return;
	}
	
	// ダメージを更新
	private IEnumerator _UpdateDamage()
	{
		// The delete flag is set on the first step of the coroutine, before its single yield, and
		// IsRequestDelete reports it.
		m_isRequestDelete = true;
		
		yield return 0;
	}
}
