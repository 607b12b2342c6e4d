/*
 * Treasure item categories numbered from 1, with no member at 6.
 */
using UnityEngine;

namespace TreasureItemRateDefine
{
    public enum TREASURE_ITEM_TYPE
    {
        ITEM = 1,
        WEAPON,
        ARMOR,
        GEM,
		MONEY,
		RECIPE = 7,		// レシピ
    }
}
