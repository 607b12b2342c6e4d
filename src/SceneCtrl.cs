using System;
using System.Collections;

/// <summary>
/// シーンコントロールインターフェース
/// </summary>
public class SceneCtrl : IDisposable
{
	/// <summary>
	/// 属性
	/// </summary>
	public Attribute attribute
	{
		get;
		set;
	}

	public static readonly EmptyScene EMPTY = new EmptyScene();
	private bool m_initialized;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public virtual IEnumerator Initialize()
	{
        // Each scene sets the global multi-touch setting on init; it is off unless a subclass
        // overrides IsMultiTouch.
        UnityEngine.Input.multiTouchEnabled = IsMultiTouch();
		// Marked initialized before the final yield, so Initialized is true one frame early.
		m_initialized = true;
        yield return null;
    }

	/// <summary>
	/// 初期化されてるか？
	/// </summary>
	/// <returns></returns>
	public bool Initialized()
	{
		return m_initialized;
	}
	
	/// <summary>
	/// シーン更新
	/// </summary>
	public virtual void Update()
	{
	}

	/// <summary>
	/// シーンが有効化
	/// </summary>
	/// <returns></returns>
	public virtual bool IsValid()
	{
		return true;
	}

	/// <summary>
	/// 予期せぬメッセージ通知
	/// </summary>
	/// <param name="name">name</param>
	/// <param name="message">message</param>
	public virtual void OnSurpriseMessage(string name, string message)
	{
	}

	/// <summary>
	/// シーンが空か
	/// </summary>
	/// <param name="sceneCtrl"></param>
	/// <returns></returns>
	public static bool IsEmpty(SceneCtrl sceneCtrl)
	{
		return EMPTY.Equals(sceneCtrl);
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public virtual void Dispose()
	{
	}

	/// <summary>
	/// アクティブ化
	/// </summary>
	public virtual void SetActive(bool isActive)
	{
	}

	/// <summary>
	/// シーンでマルチタップを許可するか
	/// </summary>
	/// <returns></returns>
	public virtual bool IsMultiTouch()
	{
		return false;
	}
}
