/*
 * Eight directions whose values are angles in degrees, counterclockwise from right: right is 0, up
 * is 90, up-left is 135 and down is -90.
 */
using UnityEngine;
using MainMenuDefine;

namespace ManipurateDefine
{
	// 方向
    public enum DIRECTION
    {
        DIRECTION_UP        =    90,
        DIRECTION_DOWN      =   -90,
        DIRECTION_LEFT      =   180,
        DIRECTION_RIGHT     =     0,
		DIRECTION_UP_LEFT   =   135,
		DIRECTION_UP_RIGHT  =    45,
		DIRECTION_DOWN_LEFT =  -135,
		DIRECTION_DOWN_RIGHT=   -45,
    }
}
