/*
 * Spawns the BLACK_ALISA enemy on the enemy side and then ends the surprise; with no character
 * manager it stops before either step.
 */
using System.Collections;

public class SurpriseNode_BlackAlisa : SurpriseNode
{
    public SurpriseNode_BlackAlisa()
    {
    }

    public override IEnumerator BeginSurprise()
    {
        CharacterManager mgr = GameManager.GetInstance().GetCharacterManager();
        if (mgr == null)
        {
            yield break;
        }
        mgr.GenerateEnemy(ENEMY_ID.BLACK_ALISA, CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY);

        base.BeginSurprise();
        EndSurprise();
    }

    public override void UpdateSurprise()
    {
        base.UpdateSurprise();
    }

    public override void EndSurprise()
    {
        base.EndSurprise();
    }
}
