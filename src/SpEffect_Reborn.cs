/// <summary>
/// Revives the owner near the HERO_TYPE_PLAYER hero of the owner's player type. It first looks for
/// a free map panel within one cell of that hero and widens the search to two cells only if none is
/// found. Only when a panel is found does it revive the owner at a rate of 1.0, place it on that
/// panel in world and map coordinates, and then run the base BeginSpEffect. If both searches find
/// nothing, the owner is left unchanged and only the base call runs.
/// </summary>
public class SpEffect_Reborn : SpEffectNode
{
    public SpEffect_Reborn()
    {
    }

    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl owner = GetOwner();
        HeroCtrl hero = characterManager.GetHero(owner.GetPlayerType(), CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
        int[] mapPosition = hero.GetMapPosition();
        int[] positionOffset = null;

        positionOffset = _GetRequestPosition(mapPosition[0], mapPosition[1], 1);

        // Range 1 scans a 3x3 square and range 2 a 5x5 square, so the wider scan runs only when
        // every cell next to the hero is blocked or off the map.
        if (positionOffset == null)
        {
            positionOffset = _GetRequestPosition(mapPosition[0], mapPosition[1], 2);
        }

        if (positionOffset != null)
        {
            owner.Reborn(1.0f, true);
            // The panel's x becomes world X and its y becomes world Z, with Y fixed at 0, so the
            // world position matches the map cell.
            owner.SetPosition(new UnityEngine.Vector3(positionOffset[0], 0.0f, positionOffset[1]));
            owner.SetMapPosition(positionOffset);
        }

        base.BeginSpEffect(triggerChr);
    }

    /// <summary>
    /// Scans every cell from (x-range, y-range) to (x+range, y+range), centre included, and keeps
    /// each one that has a map panel and no character on it. It returns one kept cell at random, or
    /// null when none qualify. For example, x=4, y=7 and range 1 checks the nine cells from (3,6)
    /// to (5,8).
    /// </summary>
    int[] _GetRequestPosition(int x, int y, int range)
    {
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        System.Collections.Generic.List<int[]> valueList = new System.Collections.Generic.List<int[]>();

        for (int dx = -range; dx <= range; ++dx)
        {
            for (int dy = -range; dy <= range; ++dy)
            {
                if (activeMap.GetMapPanel(x + dx, y + dy) != null && characterManager.GetCharacterByPosition(x + dx, y + dy) == null)
                {
                    valueList.Add(new int[] { x + dx, y + dy });
                }
            }
        }

        if (valueList.Count > 0)
        {
            return valueList[(FSRandom.Range(0, valueList.Count))];
        }
        else
        {
            return null;
        }
    }

    public override void UpdateSpEffect()
    {
        base.UpdateSpEffect();
    }

    public override void EndSpEffect()
    {
        base.EndSpEffect();
    }
}
