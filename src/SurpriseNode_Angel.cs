/*
 * Spawns the Angel enemy under a randomly chosen player party. Players 1 to 4 with at least one
 * party character are collected, one of them is picked at random, and the enemy side is used if no
 * party has characters. If the character manager is missing, the coroutine stops before spawning
 * or ending the surprise.
 */
using System.Collections;
using System.Collections.Generic;

public class SurpriseNode_Angel : SurpriseNode
{
    public SurpriseNode_Angel()
    {
    }

    public override IEnumerator BeginSurprise()
    {
        CharacterManager mgr = GameManager.GetInstance().GetCharacterManager();
        if (mgr == null)
        {
            yield break;
        }

        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

        List<CharacterDefine.PLAYER_TYPE> playerList = new List<CharacterDefine.PLAYER_TYPE>();

        CharacterDefine.PLAYER_TYPE resPlayerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY;

        for (int index = 0; index < 4; ++index)
        {
            // index + 1 turns the loop's 0 to 3 into the enum values 1 to 4, so PLAYER_TYPE value
            // 0 is never checked.
            CharacterDefine.PLAYER_TYPE playerType = (CharacterDefine.PLAYER_TYPE)(index + 1);
            List<CharacterCtrl> ctrlList = chrManager.GetPartyCharacters(playerType);
            if (ctrlList.Count > 0)
            {
                playerList.Add(playerType);
            }
        }

        if (playerList.Count > 0)
        {
            resPlayerType = playerList[FSRandom.Range(0, playerList.Count)];
        }

        mgr.GenerateEnemy(ENEMY_ID.ANGEL, resPlayerType);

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
