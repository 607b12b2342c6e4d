using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class BattleEventTests
{
	// An event that ends on its second update, counting how the battle drives it.
	private class TwoStepEvent : EventNode
	{
		public int begun;
		public int updated;

		public override void Begin()
		{
			begun++;
			base.Begin();
		}

		public override void Update()
		{
			updated++;
			if (updated == 2)
			{
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			}
		}
	}

	// The battle begins the head event in the frame after it was queued, updates it in the frames
	// after that, and drops it once it reports its end.
	[Fact]
	public void TheBattleBeginsAQueuedEventOnceAndUpdatesItUntilItEnds()
	{
		new GameManager().Initialize(new GameObject("Main"));
		BattleStateManager battle = GameManager.GetInstance().GetBattleStateManager();
		battle.SetBattleState(GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_UPDATE);
		TwoStepEvent node = new TwoStepEvent();
		battle.AddEvent(node);

		battle.Update();
		Assert.Equal(1, node.begun);
		Assert.Equal(0, node.updated);

		battle.Update();
		battle.Update();
		Assert.Equal(1, node.begun);
		Assert.Equal(2, node.updated);
		Assert.Empty(battle.GetEventList());
	}
}
