/// <summary>
/// On every update, heals the owner by value_1 percent of max HP, rounded up and capped at max HP.
/// It then shows the HP actually gained as a recovery number and plays effect 100 at the character
/// stored by BeginSpEffect.
/// </summary>
public class SpEffect_Regen : SpEffectNode
{
	CharacterCtrl m_owner;

	private static readonly string NAME = "リジェネ";

	public SpEffect_Regen()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		m_owner = triggerChr;
	}

	public override void UpdateSpEffect()
	{
		int nowHp = GetOwner().GetStatus().GetHpValue();
		int maxHp = GetOwner().GetMaxHp();
		int regenRate = GetSpEffectParam().value_1;
		// For max 150, current 140 and rate 10: CeilToInt(15.0) = 15, and 140 + 15 = 155 is capped
		// to 150.
		int regenValue = UnityEngine.Mathf.Min(maxHp, nowHp + UnityEngine.Mathf.CeilToInt((float)maxHp * regenRate / 100.0f));

		// 回復したHPをキャラに設定
		GetOwner().GetStatus().SetHpValue(regenValue);


		// DamageHudの生成
		DamageDefines.DAMAGE_HUD_INFO info = new DamageDefines.DAMAGE_HUD_INFO();
		info.colorType = DamageDefines.DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_RECOVERY;
		// The shown value is the HP actually gained: 10 in that example, and 0 when HP is already
		// full.
		info.value = regenValue - nowHp;
		info.pos = m_owner.GetMapPosition();

		DamageHudManager.GetInstance().GenerateDamageHud(info);


		// SFXの生成
		SfxDefines.SFX_INIT_PARAM sfxInfo = new SfxDefines.SFX_INIT_PARAM();
		sfxInfo.sfxId = 100;
		sfxInfo.pos = m_owner.GetPosition();

		SfxManager.GetInstance().GenerateSfx(sfxInfo, null, null);

		base.UpdateSpEffect();
	}
}
