/*
 * Spring panel that heals every character found in a square around the panel tile and plays each
 * healed character's buff voice. value_1 is the square's half-width and value_2 is the percent of
 * max HP restored.
 */
using UnityEngine;

/*
 * 治癒の泉パネル
 */
public class PanelNode_RecoverySpring : PanelNode
{
    public PanelNode_RecoverySpring()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        PanelParam panelParam = GetParam();
		if (panelParam == null)
		{
			return false;
		}
		
		// 範囲と回復量を取得
        int range = panelParam.value_1;
        int recoveryRate = panelParam.value_2;
		
		// 自分の位置
        int posX = GetX();
        int posY = GetY();
		
		// 周囲にいるキャラクター群を取得
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        // A range of 1 covers 9 cells including the panel tile; a negative range heals no one.
        for (int i = -range; i <= range; ++i)
        {
            for (int j = -range; j <= range; ++j)
            {
                CharacterCtrl character = chrManager.GetCharacterByPosition(posX + i, posY + j);
                if (character != null)
                {
					ChrStatus chrStatus = character.GetStatus();
	                // E.g. max 200, HP 50, rate 30: 50 + 60 = 110; the result never exceeds max
	                // HP.
	                chrStatus.SetHpValue(Mathf.Min (chrStatus.GetMaxHpValue(), (int)(chrStatus.GetHpValue() + chrStatus.GetMaxHpValue() * recoveryRate * 0.01f)));
					
					// 回復音
					HeroParam hero = paramManager.GetHeroParam(character.GetHeroId());
					soundManager.GenerateVoice(hero.voice_group_id, (int)VOICE_TYPE.BUFF);
                }
            }
        }
        return true;
    }
}
