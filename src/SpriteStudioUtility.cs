/// <summary>
/// SpriteStudioユーティリティ（SpriteStudio専用ユーティリティクラス）
/// </summary>
public class SpriteStudioUtility
{
	/// <summary>
	/// 生成
	/// </summary>
	/// <returns>そのインスタンス</returns>
	/// <param name="path">Spstから生成したprefabのリソースパス</param>
	/// <param name="destroyOnPlayEnd">再生終了時に破棄するかどうか(主に使い捨てエフェクトとして使う場合にtrue)</param>
	public static UnityEngine.GameObject Generate(string path, bool destroyOnPlayEnd = true)
	{
		// The component lookup below needs a Script_SpriteStudio_PartsRoot on this instance or one
		// of its children.
		var go = ResourceUtility.InstantiatePrefab(path, true);

		var spst = go.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
		if (destroyOnPlayEnd)
		{
			// The handler destroys the whole root object go, not only the child that holds the
			// component.
			spst.FunctionPlayEnd += (spstObj) => { UnityEngine.Object.Destroy(go); return true; };
		}
		
		return go;
	}

	private SpriteStudioUtility() {}
}
