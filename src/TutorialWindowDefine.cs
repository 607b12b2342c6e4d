/// <summary>
/// チュートリアルウィンドウ定義
/// </summary>
public class TutorialWindowDefine
{
	/// <summary>
	/// 機能解放時のチュートリアル(TutorialWindow.SetChapter に渡すチャプター)
	/// </summary>
	public enum ContentType
	{
		CONTENT_TYPE_AUTO_BATTLE = 4,	// オートバトル(_RoutineAutoBattleTutorial)
		CONTENT_TYPE_MULTI_BATTLE = 5,	// マルチバトル(_RoutineNormalBattleTutorial)
	}
}
