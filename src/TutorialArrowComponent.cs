/*
 * Tutorial pointer arrow. Generate instantiates the prefab, and Initialize sets the child sprite's
 * local position and z rotation. InitializeToMap switches to map mode instead, after which Update
 * turns the arrow toward the active camera every frame.
 */
using UnityEngine;

public class TutorialArrowComponent : MonoBehaviour
{
	/*
	 * @brief	生成
	 */
	public static TutorialArrowComponent Generate()
	{
		GameObject pref = ResourceUtility.InstantiatePrefab("Scene/Tutorial/TutorialArrow");
		TutorialArrowComponent comp = pref.GetComponent<TutorialArrowComponent>();
		return comp;
	}

	/*
	 * @brief	初期化
	 */
	public void Initialize(float x, float y, float rot)
	{
		UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
		sprite.transform.localPosition = new Vector3(x, y, 0.0f);
		sprite.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rot);
	}

	bool m_isInMap = false;

	/*
	 * @brief	マップ画面用初期化
	 */
	public void InitializeToMap()
	{
		m_isInMap = true;

		UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
		sprite.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);

		Vector3 lossScale = this.transform.lossyScale;
		UIRoot uiRoot = GetComponentInParent<UIRoot>();
		// Ratio of the UIRoot scale to the arrow's world scale. For example, root 0.002 and lossy
		// 0.001 give 2, so the 650 offset and the tween sizes, tripled, are doubled to cancel a
		// parent scale of 0.5.
		float curScale = 1.0f / lossScale.x * uiRoot.transform.localScale.x;

		this.transform.localPosition = new Vector3(0.0f, 650.0f * curScale, 0.0f);
		TweenScale tweenScale = this.GetComponent<TweenScale>();
		tweenScale.from = tweenScale.from * curScale * 3.0f;
		tweenScale.to = tweenScale.to * curScale * 3.0f;
	}

	public void Update()
	{
		if (m_isInMap)
		{
			CameraManager camera = GameManager.GetInstance().GetCameraManager();
			CameraCtrl ctrl = camera.GetActiveCamera();
			Camera cam = ctrl.GetCamera();
			Vector3 eulerAngles = cam.transform.rotation.eulerAngles;
			// Copies the camera's x and y rotation and keeps z at 90.
			this.transform.rotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, 90.0f);
		}
	}

	/*
	 * @brief	破棄
	 */
	public void Destroy()
	{
		UnityEngine.GameObject.Destroy(this.gameObject);
	}
}
