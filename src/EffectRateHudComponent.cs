/*
 * Shows a floating multiplier such as x1.50 above a map cell, built from one sprite per character,
 * and removes itself when its position tween finishes. Generate spawns the prefab and stores the
 * rate and type, Start fills the sprites, and Update turns the object to face the active camera
 * each frame.
 */
using UnityEngine;

public class EffectRateHudComponent : MonoBehaviour
{
	public enum EFFECT_TYPE
	{
		ATTACK,
		DEFENSE
	}

	[SerializeField]
	private TweenPosition m_tween;

	[SerializeField]
	private UISprite[] m_spriteList;

	public float rate { get; set; }

	public EFFECT_TYPE effType { get; set; }

	public static EffectRateHudComponent Generate(int mapX, int mapY, float rate, EFFECT_TYPE effType)
	{
		// Map X and Y become world X and Z, at a height of 1.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("DamageHud/RateHud2"), new Vector3(mapX, 1f, mapY), Quaternion.identity);
		if (gameObject != null)
		{
			EffectRateHudComponent component = gameObject.GetComponent<EffectRateHudComponent>();
			component.rate = rate;
			component.effType = effType;
			return component;
		}
		return null;
	}

	private void Start()
	{
		float num = rate;
		// Two decimals are always printed, so 1.5 becomes "1.50" and fills sprites 0 to 4 as x, 1,
		// dot, 5, 0. m_spriteList must hold at least one more entry than the text has characters.
		string text = num.ToString("0.00");
		int num2 = 0;
		int num3 = 0;
		_SetSprite(ref m_spriteList[num2], "x", effType);
		num2++;
		while (text.Length > num3)
		{
			_SetSprite(ref m_spriteList[num2], text[num3].ToString(), effType);
			num2++;
			num3++;
		}
		Vector3 localPosition = m_spriteList[3].transform.localPosition;
		localPosition.y = -90f;
		m_spriteList[3].transform.localPosition = localPosition;
		m_tween.AddOnFinished(delegate
		{
			NGUITools.Destroy(base.gameObject);
		});
	}

	private void Update()
	{
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
		CameraCtrl activeCamera = cameraManager.GetActiveCamera();
		if (activeCamera != null)
		{
			Camera camera = activeCamera.GetCamera();
			base.transform.rotation = camera.transform.rotation;
		}
	}

	private void _SetSprite(ref UISprite sprite, string val, EFFECT_TYPE effType)
	{
		sprite.gameObject.SetActive(true);
		string text = "fonteff_ora_{0}";
		if (effType == EFFECT_TYPE.DEFENSE)
		{
			text = "fonteff_yel_{0}";
		}
		if (".".Contains(val))
		{
			sprite.spriteName = string.Format(text, "dot");
		}
		else
		{
			sprite.spriteName = string.Format(text, val);
		}
	}
}
