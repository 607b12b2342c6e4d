/*
 * Panel that at once runs the dead action for the triggering character, passing its own handle; it
 * always returns true, even for null.
 */
using UnityEngine;

/*
 * 瞬間死ノード
 */
public class PanelNode_InstanceDeath : PanelNode
{
    public PanelNode_InstanceDeath()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
		if(triggerChr != null)
		{
			// ゲームオーバー
			triggerChr.GetActionCtrl().GetDeadActionCtrl().Dead(triggerChr.GetChrHandle(), true);
		}
		
		return true;
    }
}
