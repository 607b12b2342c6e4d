/*
 * Sends damage from every other character of the owner's player type to the owner while the effect
 * is active. BeginSpEffect points each such character's damage transition at the owner's handle.
 * EndSpEffect resets to -1 only those characters that still point at the owner, which leaves any
 * redirection set since then in place.
 */
using System.Collections.Generic;

// 指定した味方キャラクターに全てのダメージを移すエフェクト
public class SpEffect_DamageTransition : SpEffectNode
{
	//
	// public
	//
	public SpEffect_DamageTransition()
	{
	}

	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl chr = GetOwner();
		List<CharacterCtrl> list = chrManager.GetMatchPlayerTypeList( chr.GetPlayerType() );

		foreach( CharacterCtrl matchChr in list )
		{
			// The owner is skipped so it never redirects damage to itself.
			if( matchChr.GetChrHandle() != chr.GetChrHandle() )
			{
				matchChr.SetDamageTransition( chr.GetChrHandle() );
			}
		}

		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	public override void EndSpEffect()
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl chr = GetOwner();
		List<CharacterCtrl> list = chrManager.GetMatchPlayerTypeList( chr.GetPlayerType() );

		foreach( CharacterCtrl matchChr in list )
		{
			// Resets only links that target this owner, so a redirection toward a different
			// character survives.
			if( matchChr.GetChrHandle() != chr.GetChrHandle()
				&& matchChr.GetDamageTransition() == chr.GetChrHandle() )
			{
				matchChr.SetDamageTransition(-1);
			}
		}

		base.EndSpEffect();
	}
}
