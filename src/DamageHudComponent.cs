/*
 * Creates a floating damage number from a prefab at a map cell and fills its label in Start. It
 * turns the number toward the active camera every frame and destroys itself when its position
 * tween finishes. StartCutIn sets Info right after Instantiate returns, and Unity runs Start
 * later, so Start always sees that Info.
 */
using UnityEngine;

/// <summary>
/// ダメージ数値の表示（プレハブ DamageHud/DamageHud）
/// Tween が終わったら終了。カメラの向きに合わせる
/// </summary>
public class DamageHudComponent : MonoBehaviour {

	[SerializeField]
	private UILabel m_label = null;

	[SerializeField]
	private TweenPosition m_tween = null;

	public DamageDefines.DAMAGE_HUD_INFO Info { get; private set; }

	public bool IsEndAnimation { get; private set; }

	public static DamageHudComponent StartCutIn(DamageDefines.DAMAGE_HUD_INFO info) {

		// マップの X,Y をワールドの X,Z に。同じマスの数値は info.y だけ上にずらす
		var obj = (GameObject)Instantiate(Resources.Load("DamageHud/DamageHud"), new Vector3(info.pos[0], 1 + info.y, info.pos[1]), Quaternion.identity);
		var component = obj.GetComponent<DamageHudComponent>();
		// When the prefab lacks this script, one is added, but its serialized label and tween are
		// then null. Start therefore shows nothing and destroys the object at once.
		if (component == null) {
			component = obj.AddComponent<DamageHudComponent>();
		}
		component.Info = info;
		return component;
	}

	public void Start() {

		if (m_label != null) {
			m_label.text = Info.value.ToString();
			m_label.depth = Info.depth;
		}

		// アニメが終わったら削除
		if (m_tween != null) {
			m_tween.AddOnFinished (()=> {
				IsEndAnimation = true;
				NGUITools.Destroy (this.gameObject);
			});
		} else {
			IsEndAnimation = true;
			Destroy (this.gameObject);
		}
	}

	public void Stop() {
		if (m_tween != null) {
			m_tween.enabled = false;
		}
	}

	public void Play() {
		if (m_tween != null) {
			m_tween.enabled = true;
		}
	}

	public void Update() {

		// カメラに向かせる
		var cameraMngr = GameManager.GetInstance ().GetCameraManager ();

		var camera = cameraMngr.GetActiveCamera ();
		if (camera != null) {
			var c = camera.GetCamera ();
			transform.rotation = c.transform.rotation;
		}
	}
}
