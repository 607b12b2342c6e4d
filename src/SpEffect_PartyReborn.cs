/*
 * Revives one dead member of the owner's party when the effect begins. It searches the list that
 * includes dead characters and calls Reborn with 0.5f and true. It also holds a helper that picks
 * a random free map panel around a point.
 */
using System.Collections.Generic;

public class SpEffect_PartyReborn : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_PartyReborn()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();
        CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
        // The dead-or-alive list is needed here, because the plain party list is not guaranteed to
        // contain dead members.
        List<CharacterCtrl> charaList = charaManager.GetPartyCharactersDeadOrAlive(owner.GetPlayerType());

        foreach (CharacterCtrl chara in charaList)
        {
            if (chara.IsDead())
            {
                chara.Reborn(0.5f, true);
                // The break stops after the first dead character in list order, so at most one
                // member is revived per activation.
                break;
            }
        }
        //親
        base.BeginSpEffect(triggerChr);

    }

    //--------------------------------------------------------------//
    private int[] _GetRequestPosition(int x, int y, int range)
    {
        // Scans the square from (x - range, y - range) to (x + range, y + range) and keeps panels
        // that exist on the active map and hold no character. A range of 1 checks 9 cells,
        // including the centre.
        CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
        DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        List<int[]> goodPosList = new List<int[]>();

        for (int i = -range; i <= range; ++i)
        {
            for (int j = -range; j <= range; ++j)
            {
                if (dungeonMap.GetMapPanel(x + i, y + j) != null &&
                   charaMgr.GetCharacterByPosition(x + i, y + j) == null)
                {
                    goodPosList.Add(new int[2] { x + i, y + j });
                }
            }
        }

        if (goodPosList.Count > 0)
        {
            // A random pick among the free cells. Null is returned when none exist, so callers
            // must handle null.
            return goodPosList[FSRandom.Range(0, goodPosList.Count)];
        }
        else
        {
            return null;
        }
    }

    //--------------------------------------------------------------//
    public override void UpdateSpEffect()
    {
        //親
        base.UpdateSpEffect();

    }
};
