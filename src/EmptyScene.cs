using System.Collections;

/// <summary>
/// 空のシーン 例外防止用
/// </summary>
public class EmptyScene : SceneCtrl
{
	/// <summary>
	/// 初期化
	/// </summary>
	public override IEnumerator Initialize()
	{
        // Does not call the base, so this scene never changes multi-touch and never reports itself
        // initialized.
        yield return null;
    }

	/// <summary>
	/// シーンが有効化
	/// </summary>
	/// <returns></returns>
	public override bool IsValid()
	{
		return false;
	}
	
	/// <summary>
	/// シーン更新
	/// </summary>
	public override void Update()
	{
	}
	
	/// <summary>
	/// 予期せぬメッセージ通知
	/// </summary>
	/// <param name="name">name</param>
	/// <param name="message">message</param>
	public override void OnSurpriseMessage(string name, string message)
	{
	}

	/// <summary>
	/// Equality by type alone makes every EmptyScene equal; null and other scene types never are.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj != null && this.GetType() == obj.GetType();
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
