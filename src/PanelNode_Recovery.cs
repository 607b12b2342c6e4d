/*
 * Panel that heals the triggering character by value_1 percent of its max HP, capped at max HP. It
 * also plays the buff voice from the hero's parameter when the character is in the hero group.
 */
using UnityEngine;

/*
 * 回復パネル
 */
public class PanelNode_Recovery : PanelNode
{
    public PanelNode_Recovery()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();

        if (triggerChr == null)
        {
            return false;
        }

        ChrStatus chrStatus = triggerChr.GetStatus();

        PanelParam panelParam = GetParam();
        int recoveryRate = panelParam.value_1;
        // E.g. max 100, HP 90, rate 25: 90 + 25 = 115, which is capped to 100.
        chrStatus.SetHpValue(Mathf.Min(chrStatus.GetMaxHpValue(), (int)(chrStatus.GetHpValue() + chrStatus.GetMaxHpValue() * recoveryRate * 0.01f)));
		
		// 回復音
		if (chrStatus.GetCharacterCtrl().GetGroupType() == DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO)
		{
			HeroParam hero = paramManager.GetHeroParam(chrStatus.GetCharacterCtrl().GetHeroId());
			soundManager.GenerateVoice(hero.voice_group_id, (int)VOICE_TYPE.BUFF);
		}

        return true;
    }
}
