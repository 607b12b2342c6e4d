/// <summary>
/// Turns its parameters into a queued summon request rather than spawning directly. It fills an
/// EventNode_SummonEnemy with the triggering character's handle, enemy id value_1, position radius
/// value_2, and generate min and max from value_3 and value_4, then adds it to the battle state
/// manager.
/// </summary>
public class SpEffect_SummonEnemy : SpEffectNode
{
	public SpEffect_SummonEnemy()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();
		SpeffectParam spEffectParam = GetSpEffectParam();
		EventNode_SummonEnemy data = new EventNode_SummonEnemy();

		data.SetChrHandle(triggerChr.GetChrHandle());

		int enemyId = spEffectParam.value_1;
		int radius = spEffectParam.value_2;
		int min = spEffectParam.value_3;
		int max = spEffectParam.value_4;

		data.SetEnemyId(enemyId);
		data.SetPositionRadius(radius);
		data.SetGenerateMin(min);
		data.SetGenerateMax(max);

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
