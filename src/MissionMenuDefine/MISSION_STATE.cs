namespace MissionMenuDefine
{
	/// <summary>
	/// ミッション状態(UserMissionDetailParam.status)
	/// </summary>
	public enum MISSION_STATE
	{
		MISSION_STATE_ON = 0,		// 挑戦中
		MISSION_STATE_CLEAR = 1,	// クリア(報酬未受け取り)
	}
}
