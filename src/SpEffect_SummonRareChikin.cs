/// <summary>
/// Queues a summon event for enemy id 200, tied to the triggering character's handle, when the
/// effect begins. Unlike the general summon effect, it sets no radius or generate counts.
/// </summary>
public class SpEffect_SummonRareChikin : SpEffectNode
{
	public SpEffect_SummonRareChikin()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();
		EventNode_SummonEnemy data = new EventNode_SummonEnemy();

		// レアチキンのEnemyDBのIDを設定
		data.SetEnemyId(200);
		data.SetChrHandle(triggerChr.GetChrHandle());

		battleStateManager.AddEvent(data);

		base.BeginSpEffect(triggerChr);
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	public override void EndSpEffect()
	{
		base.EndSpEffect();
	}
}
