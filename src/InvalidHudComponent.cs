/*
 * A floating label placed over a map cell; it turns toward the active camera every frame and
 * destroys itself when its tween finishes.
 */
using UnityEngine;

public class InvalidHudComponent : MonoBehaviour {

	[SerializeField]
	private UILabel m_label = null;

	[SerializeField]
	private TweenPosition m_tween = null;

	public static InvalidHudComponent Generate(int mapX, int mapY) {

		// Map x and y become world x and z, at height 1.
		var obj = (GameObject)Instantiate(Resources.Load("DamageHud/InvalidHud"), new Vector3(mapX, 1, mapY), Quaternion.identity);
		if (obj != null) {
			var component = obj.GetComponent<InvalidHudComponent>();
			return component;
		}
		return null;
	}

	public void Start() {

		var message = "無効";
		m_label.text = message;

		// アニメが終わったら削除
		m_tween.AddOnFinished (()=> {
			NGUITools.Destroy (this.gameObject);
		});
	}
    
	public void Update() {

		// カメラに向かせる
		var cameraMngr = GameManager.GetInstance ().GetCameraManager ();

		var camera = cameraMngr.GetActiveCamera ();
		if (camera != null) {
			var c = camera.GetCamera ();
			// Copying the camera's rotation keeps the label facing the screen.
			transform.rotation = c.transform.rotation;
		}
	}
}
