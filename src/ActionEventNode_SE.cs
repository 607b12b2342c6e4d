/**
 * @class ActionEventNode_SE
 * @brief SEを流すイベントノード
 **/

using UnityEngine;

public class ActionEventNode_SE : ActionEventNode
{
	public ActionEventNode_SE()
	{
	}

	/// <summary>
	/// 開始イベント
	/// </summary>
	public override void EventBegin()
	{
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		if (GetInfo().ContainsKey("seId"))
		{
			// Plays the sound effect whose id is parsed from the info's seId when the event
			// begins; without that key only the base begin runs, and the end event adds nothing.
			int seId = int.Parse(GetInfo()["seId"].ToString());
			soundManager.GenerateSE(seId);
		}
		base.EventBegin();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SE;
	}
}
