/*
 * Waits for added effects to finish. Each effect removes itself from the list when it ends, and
 * Update ends the node once the list is empty, even on the first frame if none were added.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventNode_SfxGeneration : EventNode
{
	List<SfxCtrl> m_alliveSfxList = new List<SfxCtrl>();

	public void AddSfx(SfxCtrl sfx)
	{
		if(sfx == null)
		{
			return;
		}
		m_alliveSfxList.Add(sfx);
		sfx.SetOnEndAction((SfxCtrl x) =>
			{
				m_alliveSfxList.Remove(x);
			}
		);
	}

	public override void Begin()
	{
		base.Begin();
	}

	public override void Update()
	{
		if(m_alliveSfxList.Count == 0)
		{
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}
		base.Update();
	}
}
