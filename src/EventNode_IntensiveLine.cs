/*
 * Shows the intensive-line effect in front of the active camera. Begin requests the effect from an
 * asset bundle when an effect manager and an active camera exist. The load callback parents the
 * effect to the camera, places it, moves it and its children to the Sfx layer, and records its
 * handle. Update ends the event once no effect was possible, or once that handle no longer finds a
 * live effect.
 */
using UnityEngine;

// 集中値バー
public class EventNode_IntensiveLine : EventNode {
	/// <summary>
	/// -1 means the load callback has not run yet, so Update keeps waiting instead of treating the
	/// effect as destroyed.
	/// </summary>
	private int m_handle = -1;

	/// <summary>
	/// Set when no effect could be requested or loaded, so Update ends the event without waiting.
	/// </summary>
	private bool m_noEffect = false;

	public EventNode_IntensiveLine() {
	}
	
	public override void Begin() {
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
		SfxManager sfxManager       = GameManager.GetInstance() != null ? GameManager.GetInstance().GetSfxManager() : null;

		if (sfxManager != null && CameraManager.GetInstance().GetActiveCamera().GetCamera() != null) {
			SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();
			param.generateMode              = SfxDefines.GENERATE_MODE.ASSET_BUNDLE;
			param.sfxId                     = 34500;

			sfxManager.GenerateSfx(param, null, delegate(SfxCtrl ctrl, GameObject go) {
				if (go == null) {
					m_noEffect = true;
					return;
				}
				CameraCtrl cameraCtrl = cameraManager.GetActiveCamera();
				go.transform.SetParent(cameraCtrl.GetCamera().transform);
				// Local z of 5 puts the effect 5 units in front of the camera, facing the same
				// way.
				go.transform.localPosition = new Vector3(0f, 0f, 5f);
				go.transform.localRotation = Quaternion.identity;
				SetLayer(go, LayerMask.NameToLayer("Sfx"), true);

				m_handle = ctrl.GetHandle();
			});
		} else {
			m_noEffect = true;
		}

		base.Begin();
	}
	
	public override void Update() {
		if (m_noEffect || (m_handle != -1 && IsDestroy())) {
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}
	}

	private bool IsDestroy() {
		SfxManager sfxManager = GameManager.GetInstance() != null ? GameManager.GetInstance().GetSfxManager() : null;
		// Without an effect manager this returns false, so the event keeps waiting.
		if (sfxManager != null) {
			if (sfxManager.GetSfxCtrlByHandle(m_handle) == null) {
				return true;
			}
		}
		return false;
	}
	
	private void SetLayer(GameObject gameObject, int layerNo, bool needSetChildrens = true) {
		if (gameObject == null) {
			return;
		}
		gameObject.layer = layerNo;

		if (!needSetChildrens) {
			return;
		}
		
		// Enumerating a Transform visits its direct children, and the recursion reaches every
		// descendant.
		foreach (Transform t in gameObject.transform) { 
			SetLayer(t.gameObject, layerNo, needSetChildrens);
		}
	}
}
