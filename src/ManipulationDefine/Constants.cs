/*
 * Two tables of integer grid offsets: DIRECTION_8 lists the eight cells touching a cell, and
 * DIRECTION_16 lists the sixteen cells exactly two steps away, each pair giving a change on two
 * axes.
 */
using System.Collections.Generic;

namespace ManipulationDefine
{
    /// <summary>
    /// Neither list contains {0, 0}, and their order follows no rotation; readonly fixes only the
    /// references, so entries can still be changed.
    /// </summary>
    static class Constants
    {
        // 周囲にいないか判定する時に使用する、周囲の8方向の定数リスト
        public static readonly List<int[]> DIRECTION_8 = new List<int[]>() 
        {
            new int[] {  0, -1 },
            new int[] {  0,  1 },
            new int[] {  1, -1 },
            new int[] {  1,  0 },
            new int[] {  1,  1 },
            new int[] { -1, -1 },
            new int[] { -1,  0 },
            new int[] { -1,  1 }
        };

        // カットイン用の16方向
        public static readonly List<int[]> DIRECTION_16 = new List<int[]>() 
        {
            new int[] {  0, -2 },
            new int[] {  0,  2 },
            new int[] {  2, -2 },
            new int[] {  2,  0 },
            new int[] {  2,  2 },
            new int[] { -2, -2 },
            new int[] { -2,  0 },
            new int[] { -2,  2 },
            new int[] {  2,  1 },
            new int[] { -2,  1 },
            new int[] {  2, -1 },
            new int[] { -2, -1 },
            new int[] {  1, -2 },
            new int[] { -1, -2 },
            new int[] {  1,  2 },
            new int[] { -1,  2 }
        };

    }
}
