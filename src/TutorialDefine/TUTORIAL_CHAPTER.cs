namespace TutorialDefine
{
	/// <summary>
	/// 本チュートリアルのチャプター(ユーザー情報の tutorial_chapter と同じ値)
	/// TutorialWindow runs chapter 1, 2 and 3 as its first, second and third routine.
	/// </summary>
	public enum TUTORIAL_CHAPTER
	{
		BEGIN_BATTLE = 1,	// バトル開始
		BEGIN_GACHA = 2,	// ガチャ開始
		PARTY_MEMBER = 3,	// パーティメンバー編成
	}
}
