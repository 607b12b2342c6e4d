/*
 * On each left-button release, spawns prefab effect 6600 at the cursor through the game's
 * SfxManager, then parents it under this object and copies this object's layer.
 */
using UnityEngine;

public class TapEffect : MonoBehaviour
{
	[SerializeField]
	private Camera m_camera;

	void Update()
	{
		//左クリック入力
		if (Input.GetMouseButtonUp(0))
		{
			// SfxManager取得
			SfxManager sfxManager = GameManager.GetInstance() != null ? GameManager.GetInstance().GetSfxManager() : null;

			if (sfxManager != null && m_camera != null)
			{
				SfxDefines.SFX_INIT_PARAM d;
				d = new SfxDefines.SFX_INIT_PARAM();
				d.generateMode = SfxDefines.GENERATE_MODE.PREFAB;
				// A z of 5 places the cursor point that far in front of the camera.
				Vector3 pos = m_camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5.0f));
				d.pos = pos;
                d.quat = Quaternion.identity;
				d.sfxId = 6600;

				SfxCtrl sfx = sfxManager.GenerateSfx(d, null, null);
				if (sfx != null)
				{
					sfx.SetParent(this.transform);
					sfx.SetLayer(this.gameObject.layer);
				}
			}
		}
	}
}
