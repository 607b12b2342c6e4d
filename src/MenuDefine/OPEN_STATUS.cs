namespace MenuDefine
{
	/// <summary>
	/// ストーリー開放状態(UserHeroStoryParam.status)
	/// A story record starts locked (0) and is opened once bought.
	/// </summary>
	public enum OPEN_STATUS
	{
		STATUS_OPENED = 1,	// 開放済み
	}
}
