/*
 * Gives the owner's hero state controller one passive count per activation, but only while its
 * current action is one of the two BUDY move types. After the first count, m_isDecrease blocks
 * further counts until Begin or OnSpEffect clears it.
 */
using UnityEngine;

public class SpEffect_HopeVoice : SpEffectNode
{
    bool m_isDecrease;

    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        m_isDecrease = false;
    }

    public override void OnSpEffect()
    {
        m_isDecrease = false;
    }

    public void UpdateCount()
    {
        HeroStateCtrl stateCtrl = GetOwner().GetActionCtrl().GetStateCtrl() as HeroStateCtrl;
        CharacterDefine.CHR_ACTION_TYPE currentActionType = stateCtrl.GetActionType();

        // Repeated UpdateCount calls during one move add only one count, because the flag is set
        // right after the first one.
        if (!m_isDecrease && currentActionType.In(CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_1_MOVE, CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_2_MOVE))
        {
            stateCtrl.AddCountByPassive();
            m_isDecrease = true;
        }
    }
}
