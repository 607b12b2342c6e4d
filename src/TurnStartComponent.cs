/*
 * Shows the turn-start banner for a player type. StartTurn picks the left and right sprites by
 * colour and restarts the effect coroutine, whose body resets the sprites and clears m_coroutine.
 * IsActive reports whether that field is set. Hide resets the sprites and switches off both
 * TweenAlpha components.
 */
using UnityEngine;
using System.Collections;

public class TurnStartComponent : MonoBehaviour
{
	[SerializeField] UISprite m_spriteLeft = null;
	[SerializeField] UISprite m_spriteRight = null;


	//--------------------------------------------------
	// メンバ変数
	//--------------------------------------------------
	IEnumerator m_coroutine = null;

	/// <summary>
	/// Indexed by the player type cast to int. Values 1 to 4 pick a colour, 0 gives the bare
	/// "left_" and "right_" names, and values outside 0 to 4 throw.
	/// </summary>
	string[] SPRITE_NAME =
	{
		string.Empty,
		"red",
		"yellow",
		"green",
		"purple"
	};


	/// <summary>
	/// 開始
	/// </summary>
	public void StartTurn(CharacterDefine.PLAYER_TYPE playerType)
	{
		m_spriteLeft.spriteName = "left_" + SPRITE_NAME[(int)playerType];
		m_spriteRight.spriteName = "right_" + SPRITE_NAME[(int)playerType];

		// Restarts a running effect: the sprites are reset and the old coroutine is stopped before
		// a new one starts.
		if( m_coroutine != null ) // すでに更新中なら無効化してから再開する
		{
			_InitSprite();
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		m_coroutine = this._UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// 稼働中か
	/// </summary>
	public bool IsActive()
	{
		return ( m_coroutine != null );
	}

	/// <summary>
	/// 演出を更新する
	/// </summary>
	/// <returns></returns>
	IEnumerator _UpdateEffect()
	{
		// StartCoroutine runs this body up to the yield at once, so the sprites are reset and
		// m_coroutine is already null when StartTurn returns.
		_InitSprite();
		m_coroutine = null;
		yield return null;
	}

	/// <summary>
	/// コンポーネント初期化
	/// </summary>
	void _InitSprite()
	{
		// Full alpha with fill 0 is the start state of the banner sprites.
		m_spriteLeft.alpha = 1.0f;
		m_spriteLeft.fillAmount = 0.0f;

		m_spriteRight.alpha  = 1.0f;
		m_spriteRight.fillAmount = 0.0f;
	}

	/// <summary>
	/// TweenAlpha をアクティブにします
	/// </summary>
	/// <param name="active"></param>
	public void SetActiveTween(bool active)
	{
		UIUtilities.UIUtility.SetActiveComponent<TweenAlpha>(gameObject, "SpriteLeft", active);
		UIUtilities.UIUtility.SetActiveComponent<TweenAlpha>(gameObject, "SpriteRight", active);
	}

	/// <summary>
	/// ターンスタートバナーを非表示
	/// </summary>
	public void Hide()
	{
		// アニメーションの値などを初期化する
		_InitSprite();

		SetActiveTween(false);
	}
}
