// ニワトリ
public class SpEffect_Chicken : SpEffectNode
{
	public SpEffect_Chicken()
	{
	}

	/// <summary>
	/// Chooses between chicken parameter entries 100 and 101 by weighted random, swaps the body
	/// texture, adds the chosen chicken_type to the chicken group id, spawns six more special
	/// effects and sets the chicken flag. The base call comes before GetSpEffectCtrl is used.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
		ChrActionProperties prop = GetOwner().GetActionProperties();

		base.BeginSpEffect( triggerChr );

		ChrSpEffectCtrl spEffectCtrl = GetOwner().GetSpEffectCtrl();

		// どのニワトリ種類になるか決める
		ChickenParam redParam = paramMgr.GetChickenParam( 100 );
		ChickenParam yellowParam = paramMgr.GetChickenParam( 101 );
		// Weights are summed, and a roll below red's rate picks red: rates 70 and 30 give a total
		// of 100, a roll of 69 picks red and a roll of 70 picks yellow.
		int allRedChickenRate = redParam.rate + yellowParam.rate;

		// レッドメインの確率
		int sentakuData = FSRandom.Range( 0, allRedChickenRate ); //重み付けをランダムに取得する
		ChickenParam chickenParam;
		if ( sentakuData < redParam.rate )
		{
			chickenParam = redParam; // レッドメインになる
			GetOwner().GetModelCtrl().ChangeBodyTexture( "ChrModel/Enemy/Textures/c3000800" );
		}
		else
		{
			chickenParam = yellowParam; // イエローメインになる
			GetOwner().GetModelCtrl().ChangeBodyTexture( "ChrModel/Enemy/Textures/c3000800_red" );
		}
		
		// SpEffect_ExitChicken reads this group id to select its exit-turn weights.
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_GROUP_ID, chickenParam.chicken_type );
		
		// Each call passes a special effect id and a null trigger to the owner's effect
		// controller.
		spEffectCtrl.GenerateSpEffect( 1500, null ); // 号令を消す
		spEffectCtrl.GenerateSpEffect( 15100, null ); // 捨て身の場合のダメージUP 
		spEffectCtrl.GenerateSpEffect( 15200, null ); // あばれん坊
		spEffectCtrl.GenerateSpEffect( 15300, null ); // こだわり
		spEffectCtrl.GenerateSpEffect( 15400, null ); // はしゃぎ
		spEffectCtrl.GenerateSpEffect( 15500, null ); // なかよし

		prop.FlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_CHICKEN, true );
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
