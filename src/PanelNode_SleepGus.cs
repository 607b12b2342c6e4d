/*
 * Gas panel that requests the sleep condition on every character found in a square around the
 * panel tile, whose half-width is value_1; the triggering character is not used directly.
 */
using UnityEngine;

/*
 * 眠りガスパネル
 */
public class PanelNode_SleepGus : PanelNode
{
    public PanelNode_SleepGus()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

        PanelParam panelParam = GetParam();
		if (panelParam == null)
		{
	      return false;
		}
        int range = panelParam.value_1;
        int posX = GetX();
        int posY = GetY();

        // A range of 1 checks 9 cells including the panel tile, and a range of 0 checks only the
        // panel tile; a negative range checks none.
        for (int i = -range; i <= range; ++i)
        {
            for (int j = -range; j <= range; ++j)
            {
                CharacterCtrl character = chrManager.GetCharacterByPosition(posX + i, posY + j);
                if (character != null)
                {
                    ChrConditionCtrl chrConditionCtrl = character.GetActionCtrl().GetConditionCtrl();
                    chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP, true);
                }
            }
        }

        return true;
    }
}
